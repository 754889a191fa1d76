/*
 * Holds one PDV record: its number, name, path, validity date, licence flag and reminder flags. It
 * checks candidate values against the other records of the Servidor given to the constructor. Each
 * validator builds an InfoResult and runs each later check only while Sucesso is still true.
 * SetValidade clears the reminder state whenever the date actually changes.
 */
using System;
using System.Linq;

namespace Garlavel
{
    public class PDV
    {
        /// <summary>
        /// The uniqueness and path checks read this instance, so it must be set before any
        /// validator is used.
        /// </summary>
        Servidor fServidor;

        public PDV(Servidor servidor)
        {
            this.fServidor = servidor;
        }

        public int ID { get; set; }
        public int Numero { get; set; }
        public string Nome { get; set; }
        public string Caminho { get; set; }

        public DateTime Validade { get; set; }
        public DateTime? Sincronizacao { get; set; }
        public Boolean Aviso60 { get; set; }
        public Boolean Aviso30 { get; set; }
        public Boolean Aviso20 { get; set; }
        public Boolean Aviso10 { get; set; }
        public DateTime? AvisoDia { get; set; }
        public Boolean Licenciado { get; set; }

        public String Descricao 
        {
            get
            {
                // An unlicensed record named "Caixa" shows as "Caixa [SEM LICENÇA] ", with a
                // trailing space.
                if (Licenciado)
                    return Nome;
                else
                    return $"{Nome} [SEM LICENÇA] ";
            }
        }

        /// <summary>
        /// Atualiza a validade do PDV.
        /// Caso a mesma seja alterada, as configurações de avisos são zeradas.
        /// </summary>
        /// <param name="validade">Nova data de validade</param>
        public void SetValidade(DateTime validade)
        {
            // Setting the same date again leaves the Aviso flags and AvisoDia as they are.
            if (validade != this.Validade)
            {
                this.Aviso60 = false;
                this.Aviso30 = false;
                this.Aviso20 = false;
                this.Aviso10 = false;
                this.AvisoDia = null;
            }

            this.Validade = validade;
        }

        public InfoResult NumeroValido(int numero)
        {
            InfoResult ret = new InfoResult();

            if (numero <= 0)
                ret.SetMensagem("Número menor ou igual a Zero.");

            if (ret.Sucesso)
            {
                // Leaving out this.ID lets a record keep its own number when edited. Any other
                // record with the same number fails the check.
                if (fServidor.PDVs.Where(item => item.Numero == numero && item.ID != this.ID).Select(item => 1).Count() > 0)
                    ret.SetMensagem("Número já informado para outro PDV.");
            }

            return ret;
        }

        public InfoResult NomeValido(String nome)
        {
            InfoResult ret = new InfoResult();

            if (String.IsNullOrEmpty(nome))
                ret.SetMensagem("Nome não informado.");

            if (ret.Sucesso)
            {
                // The name compare ignores case, so "caixa" clashes with an existing "CAIXA".
                if (fServidor.PDVs.Where(item => String.Compare(item.Nome, nome, true) == 0 && item.ID != this.ID).Select(item => 1).Count() > 0)
                    ret.SetMensagem("Nome já informado para outro PDV.");
            }

            return ret;
        }

        public InfoResult CaminhoValido(String caminho, int numero)
        {
            InfoResult ret = new InfoResult();

            if (String.IsNullOrEmpty(caminho))
                ret.SetMensagem("Caminho não informado.");

            // Whether the path exists is asked of fServidor.ExisteCaminho, and only for a
            // non-empty path.
            if (ret.Sucesso && !fServidor.ExisteCaminho(caminho))
                ret.SetMensagem("O Caminho informado é inválido ou não está acessível!");

            return ret;
        }

        public InfoResult ValidadeInformada()
        {
            return ValidadeInformada(this.Validade);
        }
        public InfoResult ValidadeInformada(DateTime validade)
        {
            InfoResult ret = new InfoResult();
            
            // Zero ticks is the default DateTime, meaning the date was never set.
            if (ret.Sucesso && validade.Ticks == 0)
                ret.SetMensagem("Validade não informada.");
            // This compares with Now, including the time of day, so a validity of today at
            // midnight fails once the day has started.
            if (ret.Sucesso && validade < System.DateTime.Now)
                ret.SetMensagem("A validade não pode ser anterior a data atual.");

            return ret;
        }

        public override string ToString()
        {
            // The "00" format pads to two digits: number 5 gives "PDV 05 (Nome)", while 123 stays
            // "PDV 123 (Nome)".
            return $"PDV {this.Numero.ToString("00")} ({this.Nome})";
        }
    }
}
