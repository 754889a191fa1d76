using System;
using System.IO;

namespace Garlavel
{
    /// <summary>
    /// Copia a pasta de Xmls do servidor para o caminho de backup a cada BackupGerarACadaXHoras.
    /// </summary>
    public class ProcessoBackupDisco : Processo
    {
        public ProcessoBackupDisco(Servidor servidor)
            : base(servidor)
        {
            this.UsarLogs = true;
            this.UsarAvisos = true;
        }

        protected override void OnConfigurar()
        {
            this.Nome = "Backup dos Xmls em disco.";
            // Hours in milliseconds; without backup control the process stays off.
            if (this.Servidor.BackupControlar && this.Servidor.BackupGerarACadaXHoras > 0)
                this.OnConfigurar(this.Servidor.BackupGerarACadaXHoras * 60 * 60 * 1000);
            else
                this.OnConfigurar(0);
        }

        /// <summary>
        /// Copia só o que falta ou mudou de tamanho. Sem caminho, o backup fica na pasta do sistema.
        /// </summary>
        protected override void OnProcessar()
        {
            string origem = this.Servidor.GetCaminhoServidorLocalXml();
            string destino = string.IsNullOrEmpty(this.Servidor.BackupCaminho) ? this.Servidor.GetCaminhoServidorLocal() : this.Servidor.BackupCaminho;
            string erro = null;
            try
            {
                if (!Directory.Exists(destino))
                    throw new DirectoryNotFoundException("O caminho não existe.");
                if (Directory.Exists(origem))
                {
                    foreach (string arquivo in Directory.GetFiles(origem, "*", SearchOption.AllDirectories))
                    {
                        string copia = Path.Combine(destino, arquivo.Substring(origem.Length).TrimStart(Path.DirectorySeparatorChar));
                        if (File.Exists(copia) && new FileInfo(copia).Length == new FileInfo(arquivo).Length)
                            continue;
                        Directory.CreateDirectory(Path.GetDirectoryName(copia));
                        File.Copy(arquivo, copia, true);
                    }
                }
            }
            catch (Exception ex)
            {
                erro = string.Format("Erro ao realizar o backup dos Xmls em {0}: {1}", destino, ex.Message);
            }
            this.Concluir(Avisos.BackupFalharDisco, erro, string.Format("Backup dos Xmls realizado em {0}.", destino));
        }
    }
}
