/*
 * Table definition made of one integer key and fifteen strings, each carrying its own numeric
 * DbTamanho argument. It is the only table here whose key property name differs from the name
 * passed to DbChaveSimples.
 */
using System;

namespace Garlavel
{
    public class Tabela_Sped_Contabilista : DbTabelaDef
    {
        /// <summary>
        /// The key property is Codigo, but DbChaveSimples is given "ID_Contab". No other key
        /// attribute in these classes takes an argument.
        /// </summary>
        [DbChaveSimples ("ID_Contab")]
        public Int32 Codigo { get; set; }
        [DbTamanho (50)]
        public String Nome { get; set; }
        [DbTamanho(50)]
        public String Endereco_Logradouro { get; set; }
        [DbTamanho(10)]
        public String Endereco_Numero { get; set; }
        [DbTamanho(20)]
        public String Endereco_Complemento { get; set; }
        [DbTamanho(30)]
        public String Bairro { get; set; }
        [DbTamanho(30)]
        public String Cidade { get; set; }
        [DbTamanho(7)]
        public String Codigo_Cidade { get; set; }
        [DbTamanho(9)]
        public String Cep { get; set; }
        [DbTamanho(2)]
        public String Uf { get; set; }
        [DbTamanho(14)]
        public String Telefone { get; set; }
        [DbTamanho(14)]
        public String Fax { get; set; }
        [DbTamanho(200)]
        public String EMAIL { get; set; }
        [DbTamanho(14)]
        public String Cpf { get; set; }
        [DbTamanho(18)]
        public String Cnpj { get; set; }
        [DbTamanho(15)]
        public String CRC { get; set; }
    }
}
