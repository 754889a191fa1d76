/*
 * Table definition keyed by ID, holding a number, a name, a path, a Validade date and four
 * threshold Booleans (60, 30, 20, 10).
 */
using System;

namespace Garlavel
{
    public class Tabela_CFe_PDV : DbTabelaDef
    {
        [DbChaveSimples]
        public Int32 ID { get; set; }
        public Int32 Numero { get; set; }
        [DbTamanho (100)]
        public String Nome { get; set; }
        [DbTamanho(200)]
        public String Caminho { get; set; }
        public DateTime Validade { get; set; }
        
        /// <summary>
        /// Sincronizacao and AvisoDia are the only nullable DateTimes, so a row may lack them while
        /// Validade is always present.
        /// </summary>
        public DateTime? Sincronizacao { get; set; }
        
        public Boolean Aviso60 { get; set; }
        public Boolean Aviso30 { get; set; }
        public Boolean Aviso20 { get; set; }
        public Boolean Aviso10 { get; set; }
        public DateTime? AvisoDia { get; set; }
    }
}
