/*
 * Table definition holding a flat set of settings, and the only table class here that overrides
 * Unico. It has no DbChaveSimples property. Most properties are grouped by prefix. The
 * Sincronizar, Transmissao, Backup and FtpBackup groups each repeat the same failure-notice
 * pattern, and a few groups hold connection settings for direct sending and FTP.
 */
using System;

namespace Garlavel
{
    public class Tabela_CFe_Config : DbTabelaDef
    {
        public Boolean IniciarComWindows { get; set; }
        public Boolean NaoGerarLog { get; set; }
        public Boolean GerarLogCFe { get; set; }

        public Boolean TrabalharServico { get; set; }
        public Int32 TrabalharServicoPadrao { get; set; }

        /// <summary>
        /// Sincronizar starts with an interval in minutes, then the shared notice pattern. The
        /// pattern is an enable flag, a try count, three channel flags (Tela, Email, Mensagem), and
        /// a recipient string for the Email and Mensagem channels only.
        /// </summary>
        public Int32 SincronizarIntervaloXMinutos { get; set; }
        public Boolean SincronizarAvisoFalhar { get; set; }
        public Int32 SincronizarAvisoFalharTentativas { get; set; }
        public Boolean SincronizarAvisoFalharTela { get; set; }
        public Boolean SincronizarAvisoFalharEmail { get; set; }
        public Boolean SincronizarAvisoFalharMensagem { get; set; }
        /// <summary>
        /// Every recipient string in this class uses DbTamanho without an argument, unlike the
        /// fields that pass a number.
        /// </summary>
        [DbTamanho]
        public String SincronizarAvisoFalharEmailDestinatarios { get; set; }
        [DbTamanho]
        public String SincronizarAvisoFalharMensagemDestinatarios { get; set; }

        public Int32 FuncionarioMensagem { get; set; }

        /// <summary>
        /// UsarEnvioPadrao and UsarEnvioDireto are two separate Booleans. The EnvioDireto
        /// properties after them hold a host, a port, an authentication flag, a user and a
        /// password.
        /// </summary>
        public Boolean UsarEnvioPadrao { get; set; }
        public Boolean UsarEnvioDireto { get; set; }
        [DbTamanho(80)]
        public String EnvioDiretoHost { get; set; }
        public Int32 EnvioDiretoPort { get; set; }
        public Boolean EnvioDiretoAutenticacao { get; set; }
        [DbTamanho(50)]
        public String EnvioDiretoUsuario { get; set; }
        [DbTamanho(20)]
        public String EnvioDiretoSenha { get; set; }

        /// <summary>
        /// Transmissao keeps two counts: TransmissaoLimiteTentativas and the notice-pattern
        /// TransmissaoAvisoFalharTentativas.
        /// </summary>
        public Int32 TransmissaoIntervaloXMinutos { get; set; }
        public Int32 TransmissaoLimiteTentativas { get; set; }
        public Boolean TransmissaoAvisoFalhar { get; set; }
        public Int32 TransmissaoAvisoFalharTentativas { get; set; }
        public Boolean TransmissaoAvisoFalharTela { get; set; }
        public Boolean TransmissaoAvisoFalharEmail { get; set; }
        public Boolean TransmissaoAvisoFalharMensagem { get; set; }
        [DbTamanho]
        public String TransmissaoAvisoFalharEmailDestinatarios { get; set; }
        [DbTamanho]
        public String TransmissaoAvisoFalharMensagemDestinatarios { get; set; }

        /// <summary>
        /// There is one Boolean per threshold (60, 30, 20, 10, 5) rather than a number, so a new
        /// threshold needs a new property.
        /// </summary>
        public Boolean CertificadoAvisoValidade { get; set; }
        public Boolean CertificadoAvisoValidade60 { get; set; }
        public Boolean CertificadoAvisoValidade30 { get; set; }
        public Boolean CertificadoAvisoValidade20 { get; set; }
        public Boolean CertificadoAvisoValidade10 { get; set; }
        public Boolean CertificadoAvisoValidade5 { get; set; }
        public Boolean CertificadoAvisoValidadeTela { get; set; }
        public Boolean CertificadoAvisoValidadeEmail { get; set; }
        public Boolean CertificadoAvisoValidadeMensagem { get; set; }
        [DbTamanho]
        public String CertificadoAvisoValidadeEmailDestinatarios { get; set; }
        [DbTamanho]
        public String CertificadoAvisoValidadeMensagemDestinatarios { get; set; }

        /// <summary>
        /// This group follows the channel pattern but has no try count.
        /// </summary>
        public Boolean TransmissaoAvisoErro { get; set; }
        public Boolean TransmissaoAvisoErroTela { get; set; }
        public Boolean TransmissaoAvisoErroEmail { get; set; }
        public Boolean TransmissaoAvisoErroMensagem { get; set; }
        [DbTamanho]
        public String TransmissaoAvisoErroEmailDestinatarios { get; set; }
        [DbTamanho]
        public String TransmissaoAvisoErroMensagemDestinatarios { get; set; }

        /// <summary>
        /// Backup groups use an interval in hours (GerarACadaXHoras), while Sincronizar and
        /// Transmissao use minutes.
        /// </summary>
        public Boolean BackupControlar { get; set; }
        [DbTamanho(200)]
        public String BackupCaminho { get; set; }
        public Int32 BackupGerarACadaXHoras { get; set; }
        public Boolean BackupAvisoFalhar { get; set; }
        public Int32 BackupAvisoFalharTentativas { get; set; }
        public Boolean BackupAvisoFalharTela { get; set; }
        public Boolean BackupAvisoFalharEmail { get; set; }
        public Boolean BackupAvisoFalharMensagem { get; set; }
        [DbTamanho]
        public String BackupAvisoFalharEmailDestinatarios { get; set; }
        [DbTamanho]
        public String BackupAvisoFalharMensagemDestinatarios { get; set; }

        /// <summary>
        /// Shared FTP connection settings, kept apart from the FtpBackup group that follows.
        /// FtpModoPassivo, at the end, also sits outside that group.
        /// </summary>
        [DbTamanho(200)]
        public String FtpHost { get; set; }
        [DbTamanho(30)]
        public String FtpUsuario { get; set; }
        [DbTamanho(30)]
        public String FtpSenha { get; set; }
        public Int32 FtpPort { get; set; }

        public Boolean FtpBackupControlar { get; set; }
        [DbTamanho(200)]
        public String FtpBackupCaminho { get; set; }
        public Int32 FtpBackupGerarACadaXHoras { get; set; }
        public Boolean FtpBackupAvisoFalhar { get; set; }
        public Int32 FtpBackupAvisoFalharTentativas { get; set; }
        public Boolean FtpBackupAvisoFalharTela { get; set; }
        public Boolean FtpBackupAvisoFalharEmail { get; set; }
        public Boolean FtpBackupAvisoFalharMensagem { get; set; }
        [DbTamanho]
        public String FtpBackupAvisoFalharEmailDestinatarios { get; set; }
        [DbTamanho]
        public String FtpBackupAvisoFalharMensagemDestinatarios { get; set; }

        public Boolean FtpModoPassivo { get; set; }

        /// <summary>
        /// Returns true unconditionally. No other table class here overrides Unico.
        /// </summary>
        public override Boolean Unico () { return true; }
    }
}
