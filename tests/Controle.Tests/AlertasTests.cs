/*
 * Tests the alerts of Servidor, reached through its IServicos view: the on-screen list and how it
 * is saved and reloaded, e-mail sent straight to an SMTP server, internal messages, the default
 * (MAPI) e-mail path, and the log. xUnit builds a new instance for each test, so each test starts
 * from the constructor's state: Licenca(1), one Tabela_CFe_PDV row whose Caminho is the test
 * folder, one Nota, and a Servidor that has run Carregar and Atualizar. Each test turns on an
 * alert kind and one of its channels (Tela, Email or Mensagem), calls OnAvisar, and then checks
 * what that channel produced.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Garlavel;
using Xunit;

namespace Controle.Tests
{
    public class AlertasTests : Base
    {
        private readonly Servidor fServidor;
        private IServicos Servicos { get { return fServidor; } }

        public AlertasTests()
        {
            Licenca(1);
            new Tabela_CFe_PDV() { Numero = 1, Nome = "Caixa 1", Caminho = Pasta }.Gravar(new DbSql());
            Nota(1, 1, "2026-12-10 09:00:00");
            fServidor = new Servidor();
            fServidor.Carregar();
            fServidor.Atualizar();
        }

        [Fact]
        public void Tela_OsAlertasGravadosVoltamNoCarregarEOsLimposNao()
        {
            fServidor.TransmissaoAvisoErro = fServidor.TransmissaoAvisoErroTela = true;
            fServidor.SincronizarAvisoFalhar = fServidor.SincronizarAvisoFalharTela = true;
            fServidor.CertificadoAvisoValidade = fServidor.CertificadoAvisoValidadeTela = true;
            Servicos.OnAvisar(Avisos.TransmissaoErro, "Rejeição do cupom", 1);
            Servicos.OnAvisar(Avisos.SincronizarFalhar, "PDV fora do ar");
            Servicos.OnAvisar(Avisos.CertificadoValidade10, "Faltam 9 dias");
            // This is a second alert of the same kind, and the expected result keeps only this
            // later one, "Faltam 8 dias".
            Servicos.OnAvisar(Avisos.CertificadoValidade10, "Faltam 8 dias");

            fServidor.GravarAlertas();
            // This alert is cleared after saving, yet the reloaded Servidor does not have it. So
            // OnLimpar's removal reaches what Carregar reads without another GravarAlertas.
            Servicos.OnLimpar(Avisos.SincronizarFalhar);
            Servidor outro = new Servidor();
            outro.Carregar();

            // Link is 0 for the alert raised without a third argument to OnAvisar.
            Assert.Equal(new[] { "1 TransmissaoErro Rejeição do cupom", "0 CertificadoValidade10 Faltam 8 dias" },
                outro.Alertas.Select(alerta => alerta.Link + " " + alerta.Aviso + " " + alerta.Mensagem).ToArray());
        }

        [Fact]
        public void Email_EnvioDiretoChegaAoServidorSmtp()
        {
            string pasta = PastaNova();
            string caixa = Path.Combine(pasta, "caixa");
            // Makes a one-day self-signed certificate for localhost, saved as cert.pem and
            // chave.pem in the new folder.
            Process.Start("openssl", string.Format("req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=localhost -keyout {0}/chave.pem -out {0}/cert.pem", pasta)).WaitForExit();
            int porta = Porta();
            Process smtp = Python(string.Format("{0} {1} {2}/cert.pem {2}/chave.pem {3} controle@loja.example segredo", Path.Combine(Pasta, "smtp.py"), porta, pasta, caixa), porta);
            // Accepts the self-signed certificate the local server presents. It is reset in
            // finally so later tests don't keep it.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificado, cadeia, erros) => true;
            try
            {
                fServidor.UsarEnvioDireto = true;
                fServidor.EnvioDiretoHost = "127.0.0.1";
                fServidor.EnvioDiretoPort = porta;
                fServidor.EnvioDiretoUsuario = "controle@loja.example";
                fServidor.EnvioDiretoSenha = "segredo";
                fServidor.EnvioDiretoAutenticacao = true;
                fServidor.TransmissaoAvisoErro = fServidor.TransmissaoAvisoErroEmail = true;
                fServidor.TransmissaoAvisoErroEmailDestinatarios = "gerente@loja.example; contador@escritorio.example";

                Servicos.OnAvisar(Avisos.TransmissaoErro, "Cupom 1001 rejeitado", 1);

                // Single needs exactly one delivered file in caixa/new, and it is read right after
                // OnAvisar, so the send has to be finished by then.
                string mensagem = File.ReadAllText(Directory.GetFiles(Path.Combine(caixa, "new")).Single());
                Assert.Contains("gerente@loja.example", mensagem);
                Assert.Contains("contador@escritorio.example", mensagem);
                Assert.Contains("Cupom 1001 rejeitado", mensagem);
            }
            finally
            {
                ServicePointManager.ServerCertificateValidationCallback = null;
                smtp.Kill();
            }
        }

        [Fact]
        public void Mensagem_InternaSaiDoFuncionarioConfigurado()
        {
            fServidor.FuncionarioMensagem = 5;
            fServidor.SincronizarAvisoFalhar = fServidor.SincronizarAvisoFalharMensagem = true;
            // This comma-separated list gives one Tabela_Mensagem row for each employee, 3 and 7,
            // and each row has FuncionarioOrigem 5.
            fServidor.SincronizarAvisoFalharMensagemDestinatarios = "3,7";

            Servicos.OnAvisar(Avisos.SincronizarFalhar, "PDV fora do ar");

            DataTable mensagens = new DbSql().Fill("SELECT Funcionario, FuncionarioOrigem, Mensagem FROM Tabela_Mensagem ORDER BY Funcionario");
            Assert.Equal(new[] { "3 5 PDV fora do ar", "7 5 PDV fora do ar" },
                mensagens.AsEnumerable().Select(row => string.Join(" ", row.ItemArray)).ToArray());
        }

        [Fact]
        public void EnvioPadrao_OErroDoMapiVoltaSemDerrubarOAviso()
        {
            fServidor.UsarEnvioPadrao = true;
            fServidor.CertificadoAvisoValidade = fServidor.CertificadoAvisoValidadeEmail = fServidor.CertificadoAvisoValidadeTela = true;
            fServidor.CertificadoAvisoValidadeEmailDestinatarios = "gerente@loja.example";

            Servicos.OnAvisar(Avisos.CertificadoValidade10, "Faltam 9 dias");

            Assert.Equal(Avisos.CertificadoValidade10, fServidor.Alertas.Single().Aviso);
            // Invoke would wrap a thrown exception in TargetInvocationException, so this checks
            // that enviarEmail returns the error as its result instead of throwing.
            object erro = typeof(Servidor).GetMethod("enviarEmail", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(fServidor, new object[] { "gerente@loja.example", "Teste", "Teste" });
            Assert.IsAssignableFrom<Exception>(erro);
        }

        [Fact]
        public void Log_GeraOEventoEGravaOArquivoSalvoComNaoGerarLog()
        {
            List<string> linhas = new List<string>();
            fServidor.LogGerou += (sender, e) => linhas.Add(e.Mensagem);
            fServidor.BackupCaminho = PastaNova();
            string arquivo = Path.Combine(Pasta, "LOGs", string.Format("ControleLog{0:dd-MM-yyyy}.log", DateTime.Now));

            Rodar(Processo<ProcessoBackupDisco>(fServidor));
            Assert.Contains("Backup dos Xmls realizado", linhas.Single());
            Assert.Contains(linhas.Single(), File.ReadAllText(arquivo));

            fServidor.NaoGerarLog = true;
            Rodar(Processo<ProcessoBackupDisco>(fServidor));
            // With NaoGerarLog set, the event still fires and gives a second line, but the day's
            // file keeps its one non-empty line.
            Assert.Equal(2, linhas.Count);
            Assert.Equal(1, File.ReadAllLines(arquivo).Count(linha => linha.Length > 0));
        }
    }
}
