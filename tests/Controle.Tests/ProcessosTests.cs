/*
 * Tests `Servidor`'s background processes, each driven by explicit `Rodar` calls: syncing PDV XML
 * files to the server folder, disk and FTP backups of that folder, and certificate expiry
 * warnings. The constructor calls `Licenca(2)` and registers PDV 1 with a fresh folder and a
 * validity a year ahead. It then builds and loads the `Servidor` that each test configures through
 * properties before running a process. Results are read from `fServidor.Alertas`, the database and
 * the file system, and retry counters from `Tabela_CFe_Tentativa`.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Garlavel;
using Xunit;

namespace Controle.Tests
{
    public class ProcessosTests : Base
    {
        private readonly Servidor fServidor;
        /// <summary>
        /// Fresh folder used as PDV 1's path, so each test instance has its own.
        /// </summary>
        private readonly string fPdv = PastaNova();

        public ProcessosTests()
        {
            Licenca(2);
            new Tabela_CFe_PDV() { Numero = 1, Nome = "Caixa 1", Caminho = fPdv, Validade = DateTime.Today.AddYears(1) }.Gravar(new DbSql());
            fServidor = new Servidor();
            fServidor.Carregar();
        }

        /// <summary>
        /// Current retry counter stored for one warning type; the enum value is concatenated into
        /// the SQL.
        /// </summary>
        private int Tentativas(Avisos aviso)
        {
            return new DbSql().ExecuteScalarInt("SELECT Tentativas FROM Tabela_CFe_Tentativa WHERE Aviso = " + (int)aviso, null);
        }

        /// <summary>
        /// Writes a dummy XML into `raiz/PDVnn/yyyy-MM` and returns its full path. The file name is
        /// the key `Chave` builds from PDV, number and `yyMM` month, plus the suffix; for example
        /// PDV 1 gives the folder `PDV01`.
        /// </summary>
        private static string Xml(string raiz, int pdv, DateTime mes, int numero, string sufixo = "-CFe.XML")
        {
            string pasta = Path.Combine(raiz, string.Format("PDV{0:00}", pdv), mes.ToString("yyyy-MM"));
            Directory.CreateDirectory(pasta);
            string arquivo = Path.Combine(pasta, Chave(pdv, numero, mes.ToString("yyMM")) + sufixo);
            File.WriteAllText(arquivo, "<CFe/>");
            return arquivo;
        }

        [Fact]
        public void Sincronizar_CopiaOsXmlsDoMesEDoAnteriorUmaVezEAvisaDoPDVInacessivel()
        {
            string origem = Path.Combine(fPdv, "XML", "CFe");
            DateTime mes = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            Xml(origem, 1, mes, 1);
            Xml(origem, 1, mes, 2, "-CFe_Cont.XML");
            Xml(origem, 1, mes.AddMonths(-1), 3);
            // Files in the current and the previous month are expected to be copied, including the
            // `-CFe_Cont` variant, but not this one two months back, giving three in total.
            Xml(origem, 1, mes.AddMonths(-2), 4);
            // Caixa 2 points at a path expected to be unreachable, which should raise the sync
            // warning.
            new Tabela_CFe_PDV() { Numero = 2, Nome = "Caixa 2", Caminho = "/proc/1/caixa2" }.Gravar(new DbSql());
            // Both warning flags must be on for the failure to reach `Alertas`.
            fServidor.SincronizarAvisoFalhar = fServidor.SincronizarAvisoFalharTela = true;
            ProcessoSincronizar processo = Processo<ProcessoSincronizar>(fServidor);
            ICopiaArquivos copia = processo;
            List<bool> copiados = new List<bool>();
            int total = -1;
            // `ArquivosCopiaInicio` reports the total before copying, and `ArquivoCopiou` reports
            // one result per file.
            copia.ArquivosCopiaInicio += (sender, e) => total = e.Total;
            copia.ArquivoCopiou += (sender, e) => copiados.Add(e.Copiado);

            Rodar(processo);

            Assert.Equal(3, total);
            Assert.Equal(new[] { true, true, true }, copiados.ToArray());
            string destino = fServidor.GetCaminhoServidorLocalXml();
            Assert.Equal(3, Directory.GetFiles(destino, "*.XML", SearchOption.AllDirectories).Length);
            // The destination keeps the `PDV01/yyyy-MM` layout of the source.
            Assert.True(File.Exists(Path.Combine(destino, "PDV01", mes.ToString("yyyy-MM"), Chave(1, 2, mes.ToString("yyMM")) + "-CFe_Cont.XML")));
            Assert.Equal(Avisos.SincronizarFalhar, fServidor.Alertas.Single().Aviso);
            Assert.Contains("Caixa 2", fServidor.Alertas.Single().Mensagem);
            Tabela_CFe_PDV pdv = new Tabela_CFe_PDV();
            pdv.Carregar(new DbSql(), "Numero = 1");
            // A successful pass stamps `Sincronizacao` on PDV 1.
            Assert.True(pdv.Sincronizacao.HasValue);

            copiados.Clear();
            Rodar(processo);
            // The second pass still reports all three files but copies none, since they are
            // already in place.
            Assert.Equal(new[] { false, false, false }, copiados.ToArray());

            // Caixa 2 reachable again, with no XML yet: the pass clears the warning.
            Tabela_CFe_PDV caixa2 = new Tabela_CFe_PDV();
            caixa2.Carregar(new DbSql(), "Numero = 2");
            caixa2.Caminho = PastaNova();
            // The new folder is saved so the next pass reads the changed path.
            caixa2.Gravar(new DbSql());
            Rodar(processo);
            Assert.Empty(fServidor.Alertas);
        }

        [Fact]
        public void BackupDisco_CopiaOsXmlsEAvisaSoDepoisDasTentativas()
        {
            string backup = PastaNova();
            fServidor.BackupControlar = true;
            // Backs up every 2 hours to a fresh folder and warns only after 2 failed attempts.
            fServidor.BackupGerarACadaXHoras = 2;
            fServidor.BackupCaminho = backup;
            fServidor.BackupAvisoFalhar = fServidor.BackupAvisoFalharTela = true;
            fServidor.BackupAvisoFalharTentativas = 2;
            string xml = Xml(fServidor.GetCaminhoServidorLocalXml(), 1, DateTime.Today, 1);
            ProcessoBackupDisco processo = Processo<ProcessoBackupDisco>(fServidor);
            // `Configurar` then `Start` must enable the timer; it is stopped again so only the
            // explicit `Rodar` calls run the backup.
            processo.Configurar();
            processo.Start();
            Assert.True(processo.TimerEnabled);
            processo.Stop();

            Rodar(processo);
            // The copy keeps the path relative to the server XML folder; the +1 skips the
            // separator after that folder.
            Assert.True(File.Exists(Path.Combine(backup, xml.Substring(fServidor.GetCaminhoServidorLocalXml().Length + 1))));

            fServidor.BackupCaminho = Path.Combine(backup, "nao-existe");
            Rodar(processo);
            Assert.Empty(fServidor.Alertas);
            // A missing target counts one attempt and raises nothing yet.
            Assert.Equal(1, Tentativas(Avisos.BackupFalharDisco));
            fServidor.BackupCaminho = backup;
            Rodar(processo);
            fServidor.BackupCaminho = Path.Combine(backup, "nao-existe");
            Rodar(processo);
            // The success in between reset the counter, so this single failure still raises
            // nothing.
            Assert.Empty(fServidor.Alertas);
            Rodar(processo);
            Assert.Equal(Avisos.BackupFalharDisco, fServidor.Alertas.Single().Aviso);
            // The second consecutive failure reaches the threshold of 2, raises the alert and sets
            // the counter back to 0.
            Assert.Equal(0, Tentativas(Avisos.BackupFalharDisco));
        }

        [Fact]
        public void BackupFtp_EnviaOsXmlsEAvisaDoLoginRecusado()
        {
            string ftp = PastaNova();
            int porta = Porta();
            // Starts a local FTP server with `pyftpdlib` on a free port, with write access,
            // serving the `ftp` folder to the user and password configured below.
            Process servidorFtp = Python(string.Format("-m pyftpdlib -i 127.0.0.1 -p {0} -w -d {1} -u loja -P segredo", porta, ftp), porta);
            try
            {
                fServidor.FtpHost = "127.0.0.1:" + porta;
                fServidor.FtpUsuario = "loja";
                fServidor.FtpSenha = "segredo";
                fServidor.FtpBackupCaminho = "backup/xml";
                fServidor.FtpModoPassivo = true;
                fServidor.FtpBackupAvisoFalhar = fServidor.FtpBackupAvisoFalharTela = true;
                fServidor.FtpBackupAvisoFalharTentativas = 1;
                fServidor.Gravar();
                // The FTP settings are written and loaded back before the process uses them.
                fServidor.Carregar();
                string xml = Xml(fServidor.GetCaminhoServidorLocalXml(), 1, DateTime.Today, 1);
                ProcessoBackupFtp processo = Processo<ProcessoBackupFtp>(fServidor);

                Rodar(processo);
                // Two runs must leave exactly one file on the server, so an already-sent file is
                // not sent twice.
                Rodar(processo);

                Assert.Empty(fServidor.Alertas);
                // The remote path is the FTP base path plus `PDV01/yyyy-MM`.
                Assert.Equal(new[] { Path.Combine(ftp, "backup", "xml", "PDV01", DateTime.Today.ToString("yyyy-MM"), Path.GetFileName(xml)) },
                    Directory.GetFiles(ftp, "*", SearchOption.AllDirectories));

                fServidor.FtpSenha = "errada";
                Rodar(processo);
                // With the threshold at 1, one refused login already raises `BackupFalharFtp`.
                Assert.Equal(Avisos.BackupFalharFtp, fServidor.Alertas.Single().Aviso);
            }
            finally
            {
                // `Kill` runs in `finally` so the FTP server stops even when an assertion fails.
                servidorFtp.Kill();
            }
        }

        [Fact]
        public void Certificados_UmAvisoPorFaixaUmPorDiaAosCincoDiasELimpaQuandoNaoHa()
        {
            fServidor.CertificadoAvisoValidade = fServidor.CertificadoAvisoValidadeTela = true;
            fServidor.CertificadoAvisoValidade60 = fServidor.CertificadoAvisoValidade30 = fServidor.CertificadoAvisoValidade20 = true;
            fServidor.CertificadoAvisoValidade10 = fServidor.CertificadoAvisoValidade5 = true;
            PDV pdv = fServidor.PDVs.Single();
            // At 25 days only the 30-day alert is expected, and both the 30 and 60 flags are
            // stored, so the wider band does not fire later.
            pdv.SetValidade(DateTime.Today.AddDays(25));
            ProcessoCertificados processo = Processo<ProcessoCertificados>(fServidor);
            Tabela_CFe_PDV tabela = new Tabela_CFe_PDV();

            Rodar(processo);
            Assert.Equal(Avisos.CertificadoValidade30, fServidor.Alertas.Single().Aviso);
            Assert.Contains("Faltam 25 dias", fServidor.Alertas.Single().Mensagem);
            tabela.Carregar(new DbSql(), "Numero = 1");
            Assert.Equal(new[] { true, true }, new[] { tabela.Aviso30, tabela.Aviso60 });

            Rodar(processo);
            // A second run with the same validity raises nothing new.
            Assert.Empty(fServidor.Alertas);

            pdv.SetValidade(DateTime.Today.AddDays(4));
            // With the wider bands already marked, 4 days left falls in the 5-day band.
            pdv.Aviso60 = pdv.Aviso30 = pdv.Aviso20 = pdv.Aviso10 = true;
            Rodar(processo);
            Assert.Equal(Avisos.CertificadoValidade5, fServidor.Alertas.Single().Aviso);
            tabela.Carregar(new DbSql(), "Numero = 1");
            // Inside the 5-day band `AvisoDia` records the day warned, so a second run on the same
            // day stays silent.
            Assert.Equal(DateTime.Today, tabela.AvisoDia);
            Rodar(processo);
            Assert.Empty(fServidor.Alertas);
        }
    }
}
