/*
 * Holds cupom rows in one shared DataTable keyed by Link, created the first time Table is read.
 * The static attempt limit is kept in a field and copied into the rows already present whenever it
 * is set. Expression columns then derive the remaining attempts and a status label from that
 * limit, the attempt count and the error flag.
 */
using System;
using System.Data;

namespace Garlavel
{
    public class TableCupoms : DataTable
    {
        public static int TransmissaoLimiteTentativas
        {
            get { return fTransmissaoLimiteTentativas; }
            set
            {
                fTransmissaoLimiteTentativas = value;
                // Only rows already in the table get the new value; rows added later need
                // LimiteTentativas set when they are created.
                foreach (DataRow row in TableCupoms.Table.Rows)
                {
                    row["LimiteTentativas"] = value;
                }
            }
        }

        private static int fTransmissaoLimiteTentativas = 0;

        private static TableCupoms fTable = null;
        public static TableCupoms Table
        {
            get
            {
                if (fTable == null)
                {
                    fTable = new TableCupoms();
                }
                return fTable;
            }
        }


        private TableCupoms() : base("Cupoms")
        {
            DataColumn pk = this.Columns.Add("Link", typeof(int));
            Columns.Add("Numero", typeof(int));
            Columns.Add("Maquina", typeof(int));
            Columns.Add("Emissao", typeof(DateTime));
            Columns.Add("Cliente", typeof(string));
            Columns.Add("Autorizado", typeof(bool));
            Columns.Add("Tentativa", typeof(int));
            Columns.Add("TentativaLimite", typeof(int));
            Columns.Add("LimiteTentativas", typeof(int));
            Columns.Add("Erro", typeof(bool));
            Columns.Add("Mensagem", typeof(string));
            Columns.Add("TentativasRealizadas", typeof(string), "TentativaLimite");
            // Remaining attempts never drop below zero: a limit of 5 with 3 attempts gives 2, and
            // with 7 attempts gives 0.
            Columns.Add("TentativasRestantes", typeof(string), "IIF(LimiteTentativas - TentativaLimite >= 0, LimiteTentativas - TentativaLimite, 0)");
            // Erro is checked first. Otherwise a row with attempts made and some left is
            // Processando, a row with none left is Limite de Tentativas, and any other row is
            // Pendente. With a limit of 0 and no attempts, remaining is 0, so the row shows Limite
            // de Tentativas.
            Columns.Add("Status", typeof(string), "IIF(Erro, 'Erro', IIF(TentativaLimite > 0 AND TentativasRestantes > 0, 'Processando', IIF(TentativasRestantes <= 0, 'Limite de Tentativas', 'Pendente')))");
            Columns.Add("Ultima", typeof(DateTime));
            Columns.Add("Primeira", typeof(DateTime));

            // With Link as the primary key, adding a second row with the same Link throws a
            // ConstraintException.
            this.PrimaryKey = new DataColumn[] { pk };
        }
    }
}
