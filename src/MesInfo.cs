/*
 * Counts the XML files in a folder on demand and builds a four-character code from the folder's
 * name.
 */
using System.IO;

namespace Garlavel
{
    public class MesInfo
    {
        public PDV PDV { get; set; }
        public string Pasta { get; set; }
        /// <summary>
        /// Stays null until Fill runs.
        /// </summary>
        public int? Arquivos{ get; set; }

        public void Fill()
        {
            Arquivos = Directory.GetFiles(Pasta, "*.XML").Length;
        }

        public string GetAnoMes()
        {
            string r = Path.GetFileName(Pasta);
            // For folder "2023-05", characters 2–3 and 5–6 give "2305"; names under seven
            // characters throw.
            r = r.Substring(2, 2) + r.Substring(5, 2);
            return r;
        }
    }
}
