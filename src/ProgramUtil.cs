/*
 * Keeps a Windows Forms process's library DLLs in a DLLs subfolder and loads them from there.
 * OrganizaDLLs moves *.dll files out of the base directory, and AssemblyResolve hooks a handler
 * that tries AlternativePath, then AssemblyZip.Load, then that folder. The handler ends the
 * process when a file in the folder is missing or fails to load, and the shared AppCarregar flag
 * switches it on and off. Around this sit helpers for single-instance start-up, version text, a
 * caspol trust grant, a Debugar.dll marker check, per-program log files and an administrator
 * check.
 */
using System.Reflection;
using System;
using System.Linq;
namespace Garlavel
{
    public class ProgramUtil
    {
        static string fAlternativePath;

        /// <summary>
        /// Gate for LocalAssemblyResolve: AssemblyResolve sets it, and a failed load from the DLLs
        /// folder clears it, after which resolve requests return null at once.
        /// </summary>
        public static bool AppCarregar { get; set; }

        /// <summary>
        /// Searched first, but only when it is non-empty, exists and holds the requested file.
        /// </summary>
        public static string AlternativePath
        {
            get { return fAlternativePath; }
            set { fAlternativePath = value; }
        }

        /// <summary>
        /// Moves each *.dll in the base directory into a DLLs subfolder, replacing any same-named
        /// file there. If the folder cannot be created, nothing moves. Each move has its own try,
        /// so a file that cannot be moved stays where it is and the rest still go. Afterwards
        /// LocalAssemblyResolve looks for them in that folder.
        /// </summary>
        public static void OrganizaDLLs()
        {
            string[] arquivos = System.IO.Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, @"*.dll");
            string dlls = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DLLs");
            try
            {
                if (!System.IO.Directory.Exists(dlls))
                    System.IO.Directory.CreateDirectory(dlls);
            }
            catch (Exception)
            {
                dlls = null;
            }
            if (dlls != null)
                foreach (var arquivo in arquivos)
                {
                    string arquivoSubDll = System.IO.Path.Combine(dlls, System.IO.Path.GetFileName(arquivo));
                    try
                    {
                        if (System.IO.File.Exists(arquivoSubDll))
                            System.IO.File.Delete(arquivoSubDll);
                        System.IO.File.Move(arquivo, arquivoSubDll);
                    }
                    catch (Exception) { }
                }
        }

        public static string GetVersaoAtual()
        {
            Version v = Assembly.GetExecutingAssembly().GetName().Version;
            return String.Format("{0}.{1:00}.{2:000}", v.Major, v.Minor, v.Build);
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// If another process has the same name and a different Id, restores its main window (1 is
        /// SW_SHOWNORMAL), brings it to the front and kills the current process; otherwise it
        /// returns normally. Process names ending in ".vshost" skip the check.
        /// </summary>
        public static void FinalizarSeEstiverRodando()
        {
            System.Diagnostics.Process atual = System.Diagnostics.Process.GetCurrentProcess();
            if (!atual.ProcessName.ToLower().EndsWith(".vshost"))
            {
                System.Diagnostics.Process[] apps = System.Diagnostics.Process.GetProcessesByName(atual.ProcessName);
                System.Diagnostics.Process outraInstancia = apps.Where(item => item.Id != atual.Id).FirstOrDefault();
                if (outraInstancia != null)
                {
                    ShowWindow(outraInstancia.MainWindowHandle, 1);
                    SetForegroundWindow(outraInstancia.MainWindowHandle);
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
        }

        /// <summary>
        /// Must run before any type from the moved DLLs is needed, since the event fires only after
        /// the runtime's own probing fails; each call adds another subscription.
        /// </summary>
        public static void AssemblyResolve(AppDomain domain)
        {
            AppCarregar = true;
            domain.AssemblyResolve += new ResolveEventHandler((sender, e) =>
            {
                return LocalAssemblyResolve(e);
            });
        }

        /// <summary>
        /// Returning null leaves the failure to the runtime, which is what happens for names ending
        /// in "resources" or containing "xmlserializers".
        /// </summary>
        static Assembly LocalAssemblyResolve(System.ResolveEventArgs args)
        {
            if (!AppCarregar)
                return null;
            // Only the simple name is kept, so a request for "Foo, Culture=neutral" is looked for
            // as "Foo.dll".
            var fileName = new AssemblyName(args.Name).Name;
            if (fileName == "dao")
                fileName = "Interop." + fileName;
            if (fileName.EndsWith("resources"))
                return null;

            if (fileName.ToLower().Contains("xmlserializers"))
                return null;
            fileName += ".dll";
            Assembly assembly = null;
            if (!String.IsNullOrEmpty(AlternativePath) && System.IO.Directory.Exists(AlternativePath) && System.IO.File.Exists(System.IO.Path.Combine(AlternativePath ,fileName)))
            {
                string fullPath = System.IO.Path.Combine(AlternativePath, fileName);
                try
                {
                    // A failure here is shown in a message box and leaves assembly null, so the
                    // DLLs folder is still tried.
                    assembly = Assembly.LoadFrom(fullPath, AppDomain.CurrentDomain.Evidence);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(
                        String.Format("Erro: {0}\n{1}", fullPath, ex.ToString())
                        , "Controle CF-e", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
            else
                assembly = Garlavel.AssemblyZip.Load(fileName);
            if (assembly == null)
            {
                string path = null;
                // With base "C:\App\DLLs\", GetDirectoryName only strips the trailing separator,
                // so the last segment "DLLs" matches and the file is taken from the base itself;
                // with "C:\App\" it comes from "C:\App\Dlls".
                if (System.IO.Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory) != null
                        && System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory)).ToUpper() == "DLLS")
                    path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
                else
                {
                    path = System.IO.Path.Combine("Dlls", fileName);
                    path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);

                }
                if (System.IO.File.Exists(path))
                {
                    try
                    {
                        assembly = Assembly.LoadFrom(path);
                    }
                    catch (Exception)
                    {
                        // A file that fails to load, like a missing one below, clears AppCarregar
                        // and ends the process.
                        path = new System.IO.FileInfo(path).FullName;
                        AppCarregar = false;
                        Kill();
                    }
                }
                else
                {
                    path = new System.IO.FileInfo(path).FullName;
                    AppCarregar = false;
                    Kill();
                }
            }
            if (assembly == null)
                System.Windows.Forms.MessageBox.Show(fileName);
            return assembly;
        }
        /// <summary>
        /// Ends the current process at once.
        /// </summary>
        public static void Kill()
        {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Checks for caspol.exe in the running runtime's directory.
        /// </summary>
        public static bool CasPolExists
        {
            get
            {
                return System.IO.File.Exists(CasPolLocation);
            }
        }

        /// <summary>
        /// Cache for CurrentLocation, filled on its first read.
        /// </summary>
        static string fCurrentLocation = null;
        public static string CasPolLocation
        {
            get
            {
                return System.IO.Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "caspol.exe");
            }
        }

        /// <summary>
        /// Runs caspol to grant FullTrust, under LocalIntranet_Zone, to everything under
        /// CurrentLocation, with its prompt turned off and its window minimized. It then waits for
        /// caspol to exit plus another 500 ms.
        /// </summary>
        public static void SetAppOnIntranet()
        {
            System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
            processStartInfo.FileName = System.IO.Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "caspol.exe").Replace("\\\\caspol.exe", "\\caspol.exe");
            processStartInfo.Arguments = string.Format("-polchgprompt off -m -ag LocalIntranet_Zone -url \"file://{0}\\*\" FullTrust", CurrentLocation);
            processStartInfo.UseShellExecute = true;
            processStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized;
            System.Diagnostics.Process setDLLPermissions = System.Diagnostics.Process.Start(processStartInfo);
            setDLLPermissions.WaitForExit();
            System.Threading.Thread.Sleep(500);
        }

        /// <summary>
        /// Fixed by whichever assembly reads it first; later callers get that cached directory.
        /// </summary>
        public static string CurrentLocation
        {
            get
            {
                if (fCurrentLocation == null)
                    fCurrentLocation = System.IO.Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
                return fCurrentLocation;
            }
        }

        /// <summary>
        /// fVerificar marks that the one-time Debugar.dll lookup has run; fDebugar keeps its
        /// result.
        /// </summary>
        static bool fVerificar = false;
        static bool fDebugar = false;
        /// <summary>
        /// True when Debugar.dll is in the DLLs folder, located as in LocalAssemblyResolve; Log
        /// then shows its folder in a message box on every call.
        /// </summary>
        public static bool Debugar
        {
            get
            {
                if (!fVerificar)
                {
                    string app = AppDomain.CurrentDomain.BaseDirectory;
                    if (System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(app)).ToUpper() != "DLLS")
                        app = System.IO.Path.Combine(app, "Dlls");
                    app = System.IO.Path.Combine(app, "Debugar.dll");
                    if (System.IO.File.Exists(app)) fDebugar = true;
                    fVerificar = true;
                }
                return fDebugar;
            }
        }

        public static void Log(string texto)
        {
            // Names the log after the assembly that contains ProgramUtil, not the caller, so every
            // caller of this overload shares one file.
            Log(System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location), texto);
        }

        public static void Log(string programa, string texto)
        {
            // Each entry is the time as dd/MM/yyyy HH:mm:ss, a tab and the text. It is appended
            // after a line break, so a new file starts with an empty line.
            string linha = string.Format("{0:dd/MM/yyyy HH:mm:ss}\t{1}", DateTime.Now, texto);
            // The LOGs folder sits beside the DLLs folder: when the base directory is DLLs, its
            // parent is used.
            try
            {
                // pegar a pasta base
                string pasta = AppDomain.CurrentDomain.BaseDirectory;

                // remover o backslash do final
                if (pasta.EndsWith("\\"))
                {
                    pasta = pasta.Substring(0, pasta.Length - 1);
                }

                // se for a pasta DLLs. subir um nivel
                if (new System.IO.DirectoryInfo(pasta).Name.ToUpper() == "DLLS")
                    pasta = System.IO.Path.GetDirectoryName(pasta);
                // formar o caminho da pasta log
                pasta = System.IO.Path.Combine(pasta, "LOGs");

                if (Debugar) System.Windows.Forms.MessageBox.Show(pasta);
                // garantir a existencia da pasta
                if (!System.IO.Directory.Exists(pasta)) System.IO.Directory.CreateDirectory(pasta);
                // nome do arquivo de log do programa
                pasta = System.IO.Path.Combine(pasta, string.Format("Log_{0}.log", programa));
                // anexar a linha do log
                System.IO.File.AppendAllText(pasta, Environment.NewLine + linha);
            }
            catch (Exception e)
            {
                // Any failure is shown in a message box rather than thrown.
                System.Windows.Forms.MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Under User Account Control, a non-elevated process is not in the Administrators role, so
        /// this returns false.
        /// </summary>
        public static bool IsAdministrator()
        {
            var identity = System.Security.Principal.WindowsIdentity.GetCurrent();
            var principal = new System.Security.Principal.WindowsPrincipal(identity);

            return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }

    }
}
