/*
 * Mirrors the local Xml folder tree to an FTP server on a timer. For the root and for each
 * subfolder, it makes sure the matching remote folder exists, lists the names already there and
 * uploads only the local files whose names are missing. A file already present by name is not sent
 * again, even if it has changed. fPastas records the remote folders handled in the current pass so
 * each level is requested once, and it is cleared at the start of each pass. The first failure
 * ends the pass and reaches Concluir as the error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace Garlavel
{
    /// <summary>
    /// Envia a pasta de Xmls do servidor para FtpHost/FtpBackupCaminho a cada
    /// FtpBackupGerarACadaXHoras.
    /// </summary>
    public class ProcessoBackupFtp : Processo
    {
        private HashSet<string> fPastas = new HashSet<string>();

        public ProcessoBackupFtp(Servidor servidor)
            : base(servidor)
        {
            this.UsarLogs = true;
            this.UsarAvisos = true;
        }

        protected override void OnConfigurar()
        {
            this.Nome = "Backup dos Xmls em FTP.";
            // Hours become milliseconds, so 24 hours gives 86,400,000 ms. The process stays off
            // unless FTP backup is enabled with a positive period.
            if (this.Servidor.FtpBackupControlar && this.Servidor.FtpBackupGerarACadaXHoras > 0)
                this.OnConfigurar(this.Servidor.FtpBackupGerarACadaXHoras * 60 * 60 * 1000);
            else
                this.OnConfigurar(0);
        }

        /// <summary>
        /// Cria as pastas que faltam e envia os arquivos que a pasta remota ainda não tem.
        /// </summary>
        protected override void OnProcessar()
        {
            string origem = this.Servidor.GetCaminhoServidorLocalXml();
            string host = this.Servidor.FtpHost ?? string.Empty;
            if (!host.Contains("://"))
                host = "ftp://" + host;
            string caminho = this.Servidor.FtpBackupCaminho ?? string.Empty;
            // destino only names the target in the log messages; the upload URLs are built from
            // host and caminho.
            string destino = host.TrimEnd('/') + "/" + caminho.Trim('/');
            fPastas.Clear();
            string erro = null;
            try
            {
                if (Directory.Exists(origem))
                {
                    // The root comes first, then each subfolder at any depth.
                    foreach (string pasta in new[] { origem }.Concat(Directory.GetDirectories(origem, "*", SearchOption.AllDirectories)))
                    {
                        // The relative part gets forward slashes. For origem C:\Xml and pasta
                        // C:\Xml\a\b this yields /a/b, so caminho bk gives bk//a/b, and criarPasta
                        // drops the empty segment to work through the levels bk, a and b.
                        string remota = criarPasta(host, caminho + "/" + pasta.Substring(origem.Length).Replace(Path.DirectorySeparatorChar, '/'));
                        // One listing per folder.
                        string[] existentes = listar(remota);
                        foreach (string arquivo in Directory.GetFiles(pasta))
                        {
                            // Names are compared case-sensitively, so a remote name that differs
                            // only in case does not count as present and the file is uploaded
                            // again.
                            if (!existentes.Contains(Path.GetFileName(arquivo)))
                                enviar(arquivo, remota + "/" + Path.GetFileName(arquivo));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                erro = string.Format("Erro ao realizar o backup dos Xmls em {0}: {1}", destino, ex.Message);
            }
            this.Concluir(Avisos.BackupFalharFtp, erro, string.Format("Backup dos Xmls realizado em {0}.", destino));
        }

        /// <summary>
        /// Each request carries the configured user, password and passive mode.
        /// </summary>
        private FtpWebRequest pedido(string url, string metodo)
        {
            FtpWebRequest pedido = (FtpWebRequest)WebRequest.Create(url);
            pedido.Method = metodo;
            pedido.Credentials = new NetworkCredential(this.Servidor.FtpUsuario, this.Servidor.FtpSenha);
            pedido.UsePassive = this.Servidor.FtpModoPassivo;
            return pedido;
        }

        /// <summary>
        /// Cria cada nível do caminho; um nível que já existe responde 550 e segue.
        /// </summary>
        private string criarPasta(string host, string caminho)
        {
            string url = host.TrimEnd('/');
            foreach (string nivel in caminho.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                url += "/" + nivel;
                // A level already handled in this pass is neither created nor requested again.
                if (!fPastas.Add(url))
                    continue;
                try
                {
                    pedido(url, WebRequestMethods.Ftp.MakeDirectory).GetResponse().Close();
                }
                catch (WebException ex)
                {
                    FtpWebResponse resposta = ex.Response as FtpWebResponse;
                    // Only status 550 counts as an existing folder; a missing response or any
                    // other status is rethrown and ends the pass.
                    if (resposta == null || resposta.StatusCode != FtpStatusCode.ActionNotTakenFileUnavailable)
                        throw;
                }
            }
            // With an empty path this is just the host without its trailing slash.
            return url;
        }

        private string[] listar(string url)
        {
            // The name listing gives one entry per line; Path.GetFileName keeps only the last
            // segment in case the server prefixes entries with the folder path.
            using (WebResponse resposta = pedido(url, WebRequestMethods.Ftp.ListDirectory).GetResponse())
            using (StreamReader leitor = new StreamReader(resposta.GetResponseStream()))
            {
                return leitor.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(item => Path.GetFileName(item)).ToArray();
            }
        }

        private void enviar(string arquivo, string url)
        {
            FtpWebRequest envio = pedido(url, WebRequestMethods.Ftp.UploadFile);
            // The whole file is read into memory and written in one go, and the upload is only
            // completed once the response is fetched.
            byte[] dados = File.ReadAllBytes(arquivo);
            using (Stream stream = envio.GetRequestStream())
                stream.Write(dados, 0, dados.Length);
            envio.GetResponse().Close();
        }
    }
}
