using System;
using System.Windows.Forms;

namespace Garlavel
{
    public static class Program
    {
        /// <summary>
        /// A licença deste computador.
        /// </summary>
        public static LicencaUtil2 Lic;

        public static string VersaoAtual
        {
            get { return ProgramUtil.GetVersaoAtual(); }
        }

        /// <summary>
        /// Sem licença liberada o programa não abre. Com ela, atualiza as tabelas do CF-e e abre a
        /// janela principal.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Lic = new LicencaUtil2() { Programa = "CFE" };
            Lic.LerLicenca(true);
            if (!Lic.Liberado)
                return;

            using (DbSql sql = new DbSql())
                new DbCFe(sql).Atualizar();
            Application.Run(new FormMain());
        }
    }
}
