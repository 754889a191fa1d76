using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Garlavel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Controle.Tests
{
    /// <summary>
    /// Each test starts on a new Garlavel.mdb made from the shipped schema, with the CF-e tables
    /// created by the program's own updater.
    /// </summary>
    public abstract class Base
    {
        protected static readonly string Pasta = AppDomain.CurrentDomain.BaseDirectory;

        protected Base()
        {
            Environment.CurrentDirectory = Pasta;
            TemaUtil.Configurar(null);
            TemaUtil.SetTema(typeof(TemaOffice2003));
            TableCupoms.Table.Rows.Clear();
            foreach (string arquivo in Directory.GetFiles(Path.Combine(Pasta, "DLLs")).Where(item => !item.EndsWith(".dll")))
                File.Delete(arquivo);
            foreach (string pasta in new[] { "XML", "LOGs" }.Select(item => Path.Combine(Pasta, item)).Where(Directory.Exists))
                Directory.Delete(pasta, true);
            File.Delete(Path.Combine(Pasta, "Garlavel.mdb"));
            Script(new DbSql(), "Garlavel.sql");
            new DbCFe(new DbSql()).Atualizar();
        }

        protected static void Script(DbSql db, string arquivo)
        {
            string texto = string.Join("\n", File.ReadAllLines(Path.Combine(Pasta, "Dados", arquivo)).Where(linha => !linha.StartsWith("--")));
            foreach (string sql in texto.Split(';').Where(item => item.Trim().Length > 0))
                db.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// One tick of the process's timer.
        /// </summary>
        protected static void Rodar(Processo processo)
        {
            typeof(Processo).GetMethod("fTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(processo, new object[] { null, EventArgs.Empty });
        }

        protected static T Processo<T>(Servidor servidor) where T : Processo
        {
            return servidor.Processos.OfType<T>().Single();
        }

        /// <summary>
        /// Runs the message loop until the condition holds (or 30 s pass).
        /// </summary>
        protected static bool Esperar(Func<bool> condicao)
        {
            Stopwatch relogio = Stopwatch.StartNew();
            while (!condicao() && relogio.Elapsed.TotalSeconds < 30)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condicao();
        }

        /// <summary>
        /// Authorizer stand-in processes running now.
        /// </summary>
        protected static int Autorizadores()
        {
            return Directory.GetDirectories("/proc").Count(pasta =>
            {
                try { return File.ReadAllText(Path.Combine(pasta, "cmdline")).Contains("GarlavelCFe.dll"); }
                catch (Exception) { return false; }
            });
        }

        /// <summary>
        /// A licence for this many PDVs, set as Program.Main would leave it.
        /// </summary>
        protected static void Licenca(int pdvs)
        {
            Program.Lic = new LicencaUtil2() { PDVs = pdvs, Programa = "CFE", Nome = "LOJA TESTE", NumeroSerie = "123-45678", Maquina = "01", NSU = "HD01" };
        }

        /// <summary>
        /// An NFC-e access key: the month at 2-5 and the PDV (series) at 22-24.
        /// </summary>
        protected static string Chave(int pdv, int numero, string anoMes = "2612")
        {
            return string.Format("43{0}1234567800019565{1:000}{2:000000000}9123456780", anoMes, pdv, numero);
        }

        /// <summary>
        /// A contingency XML of the receipt in the server's XML folder.
        /// </summary>
        protected static void XmlNoServidor(string chave, int pdv)
        {
            string pasta = Path.Combine(Pasta, "XML", "CFe", string.Format("PDV{0:00}", pdv), "20" + chave.Substring(2, 2) + "-" + chave.Substring(4, 2));
            Directory.CreateDirectory(pasta);
            File.WriteAllText(Path.Combine(pasta, chave + "-CFe_Cont.XML"), "<CFe/>");
        }

        /// <summary>
        /// A free TCP port on this machine.
        /// </summary>
        protected static int Porta()
        {
            System.Net.Sockets.TcpListener escuta = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            escuta.Start();
            int porta = ((System.Net.IPEndPoint)escuta.LocalEndpoint).Port;
            escuta.Stop();
            return porta;
        }

        /// <summary>
        /// Starts one of Debian's Python servers and waits until it listens on the port.
        /// </summary>
        protected static Process Python(string argumentos, int porta)
        {
            Process servidor = Process.Start(new ProcessStartInfo("/usr/bin/python3", argumentos) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            servidor.ErrorDataReceived += (sender, e) => { };
            servidor.BeginErrorReadLine();
            servidor.BeginOutputReadLine();
            Esperar(() =>
            {
                try { new System.Net.Sockets.TcpClient("127.0.0.1", porta).Close(); return true; }
                catch (System.Net.Sockets.SocketException) { return false; }
            });
            return servidor;
        }

        protected static string PastaNova()
        {
            string pasta = Path.Combine(Path.GetTempPath(), "controle-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            return pasta;
        }

        /// <summary>
        /// The CEP catalogue (CEPs.mdb) made from the shipped script.
        /// </summary>
        protected static void Ceps()
        {
            File.Delete(Path.Combine(Pasta, "CEPs.mdb"));
            Script(new DbSql("CEPs.mdb"), "CEPs.sql");
        }

        protected static T Controle<T>(Control pai, string nome) where T : Control
        {
            return (T)pai.Controls.Find(nome, true).Single();
        }

        /// <summary>
        /// Raises a key press on the control as the keyboard would.
        /// </summary>
        protected static void Tecla(Control controle, Keys tecla)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controle, new object[] { new KeyEventArgs(tecla) });
        }

        /// <summary>
        /// While it lives, answers the windows the program opens modally: each message box with the
        /// button of Resposta (its text kept in Mensagens), each other form with the action given
        /// for its type, once.
        /// </summary>
        protected sealed class Janelas : IDisposable
        {
            private readonly Timer fTimer = new Timer() { Interval = 50 };
            private readonly HashSet<Form> fVistas = new HashSet<Form>();
            private readonly Dictionary<Type, Action<Form>> fAcoes = new Dictionary<Type, Action<Form>>();
            public readonly List<string> Mensagens = new List<string>();
            public readonly List<Type> Vistas = new List<Type>();
            public DialogResult Resposta = DialogResult.OK;

            public Janelas()
            {
                fTimer.Tick += tick;
                fTimer.Start();
            }

            public Janelas Quando<T>(Action<T> acao) where T : Form
            {
                fAcoes[typeof(T)] = form => acao((T)form);
                return this;
            }

            private void tick(object sender, EventArgs e)
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(item => item.Visible && !fVistas.Contains(item)).ToArray())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        fVistas.Add(form);
                        Mensagens.Add((string)campo(form, "msgbox_text"));
                        Button[] botoes = ((Button[])campo(form, "buttons")).Where(botao => botao != null).ToArray();
                        (botoes.FirstOrDefault(botao => botao.DialogResult == Resposta) ?? botoes.First()).PerformClick();
                    }
                    else if (fAcoes.ContainsKey(form.GetType()))
                    {
                        fVistas.Add(form);
                        Vistas.Add(form.GetType());
                        fAcoes[form.GetType()](form);
                    }
                }
            }

            private static object campo(Form form, string nome)
            {
                return form.GetType().GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            }

            public void Dispose()
            {
                fTimer.Dispose();
            }
        }

        protected static void Sql(string sql)
        {
            new DbSql().ExecuteNonQuery(sql);
        }

        /// <summary>
        /// A receipt of the ERP: NFC-e (Tipo_Impressao 6) of unit 1, in contingency (StatusNFe 9)
        /// unless said otherwise.
        /// </summary>
        protected static void Nota(int link, int maquina, string dia, int status = 9, string chave = null, int cliente = 0)
        {
            Sql(string.Format("INSERT INTO Tabela_Nota1 (Link, Numero, Dia, Num_maquina, Cliente, Tipo_Impressao, StatusNFe, Unidade_Negocio, ChaveNFe) VALUES ({0}, {1}, '{2}', {3}, {4}, 6, {5}, 1, {6})",
                link, 1000 + link, dia, maquina, cliente, status, chave == null ? "NULL" : "'" + chave + "'"));
        }
    }
}
