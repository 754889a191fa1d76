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
    }
}
