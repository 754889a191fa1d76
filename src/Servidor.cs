using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Garlavel
{
    /// <summary>
    /// Classe para analisar se o projeto está rodando na máquina servidor.
    /// </summary>
    public class Servidor : IServicos
    {

        #region Constantes

        #region Servico CFe

        /// <summary>
        /// Nome da DLL que processa o Xml e envia para o webservice
        /// </summary>
        public const string GARLAVEL_CFE_DLL = "GarlavelCFe.dll";

        /// <summary>
        /// Caminho local dos XML's no servidor
        /// </summary>
        public static readonly string CAMINHO_LOCAL_XMLs = Path.Combine("XML", "CFe");

        /// <summary>
        /// Filtro para achar XML's de vendas autorizados
        /// </summary>
        public const string FILTRO_XMLS_AUTORIZADOS = "-CFe.XML";

        /// <summary>
        /// Filtro para achar XML's de vendas em contingência
        /// </summary>
        public const string FILTRO_XMLS_CONTINGENCIA = "-CFe_Cont.XML";

        /// <summary>
        /// Caminho onde vão os PDVs que emitem Nfce
        /// </summary>
        public const string CAMINHO_NFCe_PDV = "PDV{0:00}";

        /// <summary>
        /// Arquivo de debug da DLL CFe
        /// </summary>
        private const string ARQUIVO_DEBUGAR = "Debugar_CFe.dll";

        /// <summary>
        /// Arquivo que contém a nota que será enviada pelo CFe.
        /// </summary>
        internal const string ARQUIVO_NOTA = "NOTA.CFE";

        /// <summary>
        /// Arquivo de escrita utilizado para enviar a nota para o CFe.
        /// </summary>
        internal const string ARQUIVO_NOTA_TEMP = "NOTA.TMP";

        /// <summary>
        /// Arquivo para terminar servico
        /// </summary>
        internal const string ARQUIVO_TERMINAR = "TERMINAR.CFE";

        /// <summary>
        /// Arquivo de contingência Garlavel CFe
        /// </summary>
        private const string ARQUIVO_CONTINGENCIA = "CONTINGENCIA.CFE";

        #endregion

        #endregion

        #region Variaveis

        /// <summary>
        /// Variavel que indica se o CFe está debundando.
        /// </summary>
        private bool fCFe_Debugar;

        /// <summary>
        /// Variavel que indica se o servico está rodando
        /// </summary>
        private bool fServicoIniciado;

        private List<PDV> fPDVs;
        private List<PDV> fLicenciados;
        private TableCupoms fCupoms;

        private List<CmdBase> fComandos = new List<CmdBase>();
        private List<Processo> fProcessos = new List<Processo>();
        private List<Alerta> fAlertas = new List<Alerta>();

        private bool fIniciarComWindows;
        private bool fNaoGerarLog;
        private bool fGerarLogCFe;

        private bool fTrabalharServico;
        private int fTrabalharServicoPadrao;
        private int fSincronizarIntervaloXMinutos;
        private bool fSincronizarAvisoFalhar;
        private int fSincronizarAvisoFalharTentativas;
        private bool fSincronizarAvisoFalharTela;
        private bool fSincronizarAvisoFalharEmail;
        private string fSincronizarAvisoFalharEmailDestinatarios;
        private bool fSincronizarAvisoFalharMensagem;
        private string fSincronizarAvisoFalharMensagemDestinatarios;
        private int fFuncionarioMensagem;

        private bool fUsarEnvioPadrao;
        private bool fUsarEnvioDireto;
        private string fEnvioDiretoHost;
        private int fEnvioDiretoPort;
        private bool fEnvioDiretoAutenticacao;
        private string fEnvioDiretoUsuario;
        private string fEnvioDiretoSenha;

        private int fTransmissaoIntervaloXMinutos;
        private int fTransmissaoLimiteTentativas;
        private bool fTransmissaoAvisoFalhar;
        private int fTransmissaoAvisoFalharTentativas;
        private bool fTransmissaoAvisoFalharTela;
        private bool fTransmissaoAvisoFalharEmail;
        private string fTransmissaoAvisoFalharEmailDestinatarios;
        private bool fTransmissaoAvisoFalharMensagem;
        private string fTransmissaoAvisoFalharMensagemDestinatarios;
        private bool fTransmissaoAvisoErro;
        private bool fTransmissaoAvisoErroTela;
        private bool fTransmissaoAvisoErroEmail;
        private string fTransmissaoAvisoErroEmailDestinatarios;
        private bool fTransmissaoAvisoErroMensagem;
        private string fTransmissaoAvisoErroMensagemDestinatarios;

        private bool fBackupControlar;
        private string fBackupCaminho;
        private int fBackupGerarACadaXHoras;
        private bool fBackupAvisoFalhar;
        private int fBackupAvisoFalharTentativas;
        private bool fBackupAvisoFalharTela;
        private bool fBackupAvisoFalharEmail;
        private string fBackupAvisoFalharEmailDestinatarios;
        private bool fBackupAvisoFalharMensagem;
        private string fBackupAvisoFalharMensagemDestinatarios;

        private string fFtpHost;
        private string fFtpUsuario;
        private string fFtpSenha;

        private bool fFtpBackupControlar;
        private string fFtpBackupCaminho;
        private int fFtpBackupGerarACadaXHoras;
        private bool fFtpBackupAvisoFalhar;
        private int fFtpBackupAvisoFalharTentativas;
        private bool fFtpBackupAvisoFalharTela;
        private bool fFtpBackupAvisoFalharEmail;
        private string fFtpBackupAvisoFalharEmailDestinatarios;
        private bool fFtpBackupAvisoFalharMensagem;
        private string fFtpBackupAvisoFalharMensagemDestinatarios;
        private bool fFtpModoPassivo = true;

        private bool fCertificadoAvisoValidade;

        private bool fCertificadoAvisoValidade60;
        private bool fCertificadoAvisoValidade30;
        private bool fCertificadoAvisoValidade20;
        private bool fCertificadoAvisoValidade10;
        private bool fCertificadoAvisoValidade5;

        private bool fCertificadoAvisoValidadeTela;
        private bool fCertificadoAvisoValidadeEmail;
        private bool fCertificadoAvisoValidadeMensagem;
        private string fCertificadoAvisoValidadeEmailDestinatarios;
        private string fCertificadoAvisoValidadeMensagemDestinatarios;

        #endregion

        #region Construtor

        /// <summary>
        /// Construtor, inicializa as variaveis.
        /// </summary>
        public Servidor()
        {
            // Processes are added before their events are wired, and the contingency list is
            // loaded last. Configuration from the database only arrives later through Carregar.
            fPDVs = new List<PDV>();

            IniciarComWindows = false;
            NaoGerarLog = false;
            SincronizarIntervaloXMinutos = 5;

            // The default of 15 is overwritten a few lines below by 1, so a new server starts with
            // a 1-minute transmission interval.
            TransmissaoIntervaloXMinutos = 15;
            TransmissaoLimiteTentativas = 20;
            
            FuncionarioMensagem = 0;

            TransmissaoIntervaloXMinutos = 1;

            BackupControlar = false;
            BackupCaminho = "";
            BackupGerarACadaXHoras = 0;
            // The order here is the order in which Iniciar configures and starts the processes,
            // and Transmitir and IniciarServicoCFe look up the ProcessoTransmitir instance in this
            // list.
            Processos.Add(new ProcessoBackupDisco(this));
            Processos.Add(new ProcessoBackupFtp(this));
            Processos.Add(new ProcessoTransmitir(this));
            Processos.Add(new ProcessoSincronizar(this));
            Processos.Add(new ProcessoCertificados(this));

            foreach (Processo proc in this.Processos)
            {
                proc.Iniciou += new EventHandler<ProcessoEventArgs>(processo_Iniciou);
                proc.Terminou += new EventHandler<ProcessoEventArgs>(processo_Terminou);
            }

            (this as IServicos).OnAtualizarCupoms();
        }

        /// <summary>
        /// Lista de PDVs que estão carregados e não necessariamente vinculados ao servidor.
        /// </summary>
        public List<PDV> PDVs
        {
            get
            {
                // Lazily recreated so callers never receive null. Adicionar, IndexOf and
                // GetFromIndex use the field directly, after the constructor has set it.
                if (fPDVs == null)
                {
                    fPDVs = new List<PDV>();
                }
                return fPDVs;
            }
        }

        /// <summary>
        /// Lista de PDVs que estão vinculados a este servidor.
        /// </summary>
        public List<PDV> Licenciados
        {
            get
            {
                if (fLicenciados == null)
                {
                    fLicenciados = new List<PDV>();
                }
                return fLicenciados;
            }
        }

        /// <summary>
        /// Retorna a tabela que contém os cupons da contingência.
        /// </summary>
        public TableCupoms Cupoms
        {
            get
            {
                if (fCupoms == null)
                {
                    // The first access binds to the shared TableCupoms.Table and pushes the
                    // current retry limit into it. Later limit changes reach it through the
                    // TransmissaoLimiteTentativas setter.
                    fCupoms = TableCupoms.Table;
                    TableCupoms.TransmissaoLimiteTentativas = TransmissaoLimiteTentativas;
                }
                return fCupoms;
            }
        }

        /// <summary>
        /// Lista de comandos que estão sendo e que serão processados pelo servidor.
        /// </summary>
        public List<CmdBase> Comandos
        {
            get { return fComandos; }
        }

        /// <summary>
        /// Lista de processos que podem ser executados pelo servidor.
        /// </summary>
        public List<Processo> Processos
        {
            get { return fProcessos; }
        }

        /// <summary>
        /// Lista de avisos do servidor.
        /// </summary>
        public List<Alerta> Alertas
        {
            get { return fAlertas; }
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Evento Disparado no momento que um processo inicia.
        /// </summary>
        public event EventHandler<ProcessoEventArgs> ProcessoIniciou;

        /// <summary>
        /// Evento Disparado no momento que um processo termina.
        /// </summary>
        public event EventHandler<ProcessoEventArgs> ProcessoTerminou;

        /// <summary>
        /// Evento disparado no momento que um LOG é gerado pelo componente.
        /// </summary>
        public event EventHandler<LogEventArgs> LogGerou;

        /// <summary>
        /// Evento disparado no momento que os cupons vão ser atualizados.
        /// </summary>
        public event EventHandler CupomsAtualizarAntes;

        /// <summary>
        /// Evento disparado no momento que os cupons foram atualizados.
        /// </summary>
        public event EventHandler CupomsAtualizarDepois;

        /// <summary>
        /// Evento disparado no momento que o status do servico mudar.
        /// </summary>
        public event EventHandler StatusAtualizou;

        /// <summary>
        /// Evento disparado no momento que um comando de status é processado.
        /// </summary>
        public event EventHandler ComandoStatus;

        /// <summary>
        /// Evento disparado no momento que os alertas forem atualizados.
        /// </summary>
        public event EventHandler AlertasAtualizou;

        /// <summary>
        /// Evento disparo quando os computadores (PDVs) são atualizados.
        /// </summary>
        public event EventHandler ComputadoresAtualizou;

        #endregion

        #region Propriedades

        /// <summary>
        /// Propriedade indica se o servidor deve terminar de processar os processos caso o navegador feche.
        /// </summary>
        public bool EncerrarAposParar;

        #region Propriedades Enviar Email

        /// <summary>
        /// Propriedade para determinar se o servidor pega a configuração padrão ou configura via aplicação.
        /// </summary>
        public bool UsarEnvioPadrao
        {
            get { return fUsarEnvioPadrao; }
            // Like every configuration setter, it stores the value and then runs
            // VerificarModificacoes, which only raises ModificouAtributo while change tracking is
            // on.
            set
            {
                fUsarEnvioPadrao = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade para determinar se o servidor usa o envio direto via protocolo SMTP.
        /// </summary>
        public bool UsarEnvioDireto
        {
            get { return fUsarEnvioDireto; }
            set
            {
                fUsarEnvioDireto = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade para host para envio direto do email via protocolo SMTP.
        /// </summary>
        public string EnvioDiretoHost
        {
            get { return fEnvioDiretoHost; }
            set
            {
                fEnvioDiretoHost = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade para porta para envio direto do email via protocolo SMTP.
        /// </summary>
        public int EnvioDiretoPort
        {
            get { return fEnvioDiretoPort; }
            set
            {
                fEnvioDiretoPort = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade para determinar autenticação para envio direto do email via protocolo SMTP.
        /// </summary>
        public bool EnvioDiretoAutenticacao
        {
            get { return fEnvioDiretoAutenticacao; }
            set
            {
                fEnvioDiretoAutenticacao = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade para usuario no envio direto do email via protocolo SMTP.
        /// </summary>
        public string EnvioDiretoUsuario
        {
            get { return fEnvioDiretoUsuario; }
            set
            {
                fEnvioDiretoUsuario = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade para senha no envio direto do email via protocolo SMTP
        /// </summary>
        public string EnvioDiretoSenha
        {
            get { return fEnvioDiretoSenha; }
            set
            {
                fEnvioDiretoSenha = value;
                VerificarModificacoes();
            }
        }

        #endregion

        #region Propriedades App

        /// <summary>
        /// Propriedade que indica se os dados do sistema devem ser iniciado com o sistema do Windows.
        /// </summary>
        public bool IniciarComWindows
        {
            get { return fIniciarComWindows; }
            set
            {
                fIniciarComWindows = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade para determinar se o aplicativo vai ficar gerando LOGs.
        /// </summary>
        public bool NaoGerarLog
        {
            get { return fNaoGerarLog; }
            set
            {
                fNaoGerarLog = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade para indicar se o aplicativo deve gerar LogCfe.
        /// </summary>
        public bool GerarLogCFe
        {
            get { return fGerarLogCFe; }
            set
            {
                fGerarLogCFe = value;
                VerificarModificacoes();
            }
        }

        #endregion

        #region Propriedades Explorar Servico

        /// <summary>
        /// Propriedade que indica se o componente de extração de Xml da pasta do PDV via serviço está ativo.
        /// </summary>
        public bool TrabalharServico
        {
            get { return fTrabalharServico; }
            set
            {
                fTrabalharServico = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica que se o servidor Dler a cada X minutos se tem Xmls de PDV.
        /// </summary>
        public int TrabalharServicoPadrao
        {
            get { return fTrabalharServicoPadrao; }
            set
            {
                fTrabalharServicoPadrao = value;
                VerificarModificacoes();
            }
        }

        #endregion

        #region Propriedades Sincronizar

        /// <summary>
        /// Propriedade que indica que se o servidor a cada X minutos vai sincronizar as pastas dos PDVS.
        /// </summary>
        public int SincronizarIntervaloXMinutos
        {
            get { return fSincronizarIntervaloXMinutos; }
            set
            {
                fSincronizarIntervaloXMinutos = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica que ao falhar a sincronização X vezes, deve fazer algo.
        /// </summary>
        public bool SincronizarAvisoFalhar
        {
            get { return fSincronizarAvisoFalhar; }
            set
            {
                fSincronizarAvisoFalhar = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que diz quantas vezes o sincronização pode falhar antes de dar aviso.
        /// </summary>
        public int SincronizarAvisoFalharTentativas
        {
            get { return fSincronizarAvisoFalharTentativas; }
            set
            {
                fSincronizarAvisoFalharTentativas = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha de backup deve exibir na tela do sistema.
        /// </summary>
        public bool SincronizarAvisoFalharTela
        {
            get { return fSincronizarAvisoFalharTela; }
            set
            {
                fSincronizarAvisoFalharTela = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha deve enviar Email ao pessoal configurado.
        /// </summary>
        public bool SincronizarAvisoFalharEmail
        {
            get { return fSincronizarAvisoFalharEmail; }
            set
            {
                fSincronizarAvisoFalharEmail = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que diz os email que vão receber o email contendo o erro. (email sepadado por ; ou ,)
        /// </summary>
        public string SincronizarAvisoFalharEmailDestinatarios
        {
            get { return fSincronizarAvisoFalharEmailDestinatarios; }
            set
            {
                fSincronizarAvisoFalharEmailDestinatarios = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha deve enviar mensagem para funcionarios que não confessaram.
        /// </summary>
        public bool SincronizarAvisoFalharMensagem
        {
            get { return fSincronizarAvisoFalharMensagem; }
            set
            {
                fSincronizarAvisoFalharMensagem = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que diz os funcionários (IDs) que vão receber a mensagem contendo o erro. (id sepadado por ; ou ,)
        /// </summary>
        public string SincronizarAvisoFalharMensagemDestinatarios
        {
            get { return fSincronizarAvisoFalharMensagemDestinatarios; }
            set
            {
                fSincronizarAvisoFalharMensagemDestinatarios = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica o código do funcionário está que está enviando alerta.
        /// </summary>
        public int FuncionarioMensagem
        {
            get { return fFuncionarioMensagem; }
            set
            {
                fFuncionarioMensagem = value;
                VerificarModificacoes();
            }
        }

        #endregion

        #region Propriedades Transmitir

        /// <summary>
        /// Propriedade que indica que se o servidor a cada X minutos vai transmitir os xmls para o órgão público.
        /// </summary>
        public int TransmissaoIntervaloXMinutos
        {
            get { return fTransmissaoIntervaloXMinutos; }
            set
            {
                fTransmissaoIntervaloXMinutos = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica para o servidor o número máximo de tentativas que um Xml deve ser retransmitido.
        /// </summary>
        public int TransmissaoLimiteTentativas
        {
            get { return fTransmissaoLimiteTentativas; }
            set
            {
                fTransmissaoLimiteTentativas = value;
                // The limit is also copied to the static TableCupoms setting, so every cupom table
                // sees the new value at once.
                TableCupoms.TransmissaoLimiteTentativas = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica que ao falhar a transmissão X vezes, deve fazer algo.
        /// </summary>
        public bool TransmissaoAvisoFalhar
        {
            get { return fTransmissaoAvisoFalhar; }
            set
            {
                fTransmissaoAvisoFalhar = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que diz quantas vezes o servidor pode Falhar ao transmitir antes de dar aviso.
        /// </summary>
        public int TransmissaoAvisoFalharTentativas
        {
            get { return fTransmissaoAvisoFalharTentativas; }
            set
            {
                fTransmissaoAvisoFalharTentativas = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha de transmissão deve exibir na tela do sistema.
        /// </summary>
        public bool TransmissaoAvisoFalharTela
        {
            get { return fTransmissaoAvisoFalharTela; }
            set
            {
                fTransmissaoAvisoFalharTela = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha devo enviar Email ao pessoal configurado.
        /// </summary>
        public bool TransmissaoAvisoFalharEmail
        {
            get { return fTransmissaoAvisoFalharEmail; }
            set
            {
                fTransmissaoAvisoFalharEmail = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que diz os email que vão receber o email contendo o erro. (Emails sepados por ; ou ,)
        /// </summary>
        public string TransmissaoAvisoFalharEmailDestinatarios
        {
            get { return fTransmissaoAvisoFalharEmailDestinatarios; }
            set
            {
                fTransmissaoAvisoFalharEmailDestinatarios = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha devo enviar mensagem para funcionarios que não confessaram.
        /// </summary>
        public bool TransmissaoAvisoFalharMensagem
        {
            get { return fTransmissaoAvisoFalharMensagem; }
            set
            {
                fTransmissaoAvisoFalharMensagem = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que diz os funcionários (IDs) que vão receber a mensagem contendo o erro. (id sepadado por ; ou ,)
        /// </summary>
        public string TransmissaoAvisoFalharMensagemDestinatarios
        {
            get { return fTransmissaoAvisoFalharMensagemDestinatarios; }
            set
            {
                fTransmissaoAvisoFalharMensagemDestinatarios = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se erros de notas transmitidas devem ser avisados.
        /// </summary>
        public bool TransmissaoAvisoErro
        {
            get { return fTransmissaoAvisoErro; }
            set
            {
                fTransmissaoAvisoErro = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha de avisar erros de nota transmitida
        /// deve exibir na tela do sistema.
        /// </summary>
        public bool TransmissaoAvisoErroTela
        {
            get { return fTransmissaoAvisoErroTela; }
            set
            {
                fTransmissaoAvisoErroTela = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha ao avisar é para enviar o email aos destinatários.
        /// </summary>
        public bool TransmissaoAvisoErroEmail
        {
            get { return fTransmissaoAvisoErroEmail; }
            set
            {
                fTransmissaoAvisoErroEmail = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica qual o emails que devemos enviar a mensagem de 
        /// erro de nota transmitida.
        /// </summary>
        public string TransmissaoAvisoErroEmailDestinatarios
        {
            get { return fTransmissaoAvisoErroEmailDestinatarios; }
            set
            {
                fTransmissaoAvisoErroEmailDestinatarios = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha ao avisar de a mensagem deve ser enviada ao funcionario.
        /// </summary>
        public bool TransmissaoAvisoErroMensagem
        {
            get { return fTransmissaoAvisoErroMensagem; }
            set
            {
                fTransmissaoAvisoErroMensagem = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica qual os funcionários que devemos enviar a mensagem de 
        /// erro de nota transmitida.
        /// </summary>
        public string TransmissaoAvisoErroMensagemDestinatarios
        {
            get { return fTransmissaoAvisoErroMensagemDestinatarios; }
            set
            {
                fTransmissaoAvisoErroMensagemDestinatarios = value;
                VerificarModificacoes();
            }
        }

        #endregion

        #region Propriedades Backup

        /// <summary>
        /// Propriedade que indica que se o servidor a cada X minutos vai gerar backups das vendas.
        /// </summary>
        public bool BackupControlar
        {
            get { return fBackupControlar; }
            set
            {
                fBackupControlar = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que armazena o caminho que será salvos os Xmls gerados. ('Se vazio' é na pasta do sistema).
        /// </summary>
        public string BackupCaminho
        {
            get { return fBackupCaminho; }
            set
            {
                fBackupCaminho = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica que se o servidor a cada X horas vai gerar backups das vendas (Disco).
        /// </summary>
        public int BackupGerarACadaXHoras
        {
            get { return fBackupGerarACadaXHoras; }
            set
            {
                fBackupGerarACadaXHoras = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica que ao falhar o backup X vezes, deve fazer algo.
        /// </summary>
        public bool BackupAvisoFalhar
        {
            get { return fBackupAvisoFalhar; }
            set
            {
                fBackupAvisoFalhar = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que diz quantas vezes o backup Disco pode falhar, antes de dar aviso.
        /// </summary>
        public int BackupAvisoFalharTentativas
        {
            get { return fBackupAvisoFalharTentativas; }
            set
            {
                fBackupAvisoFalharTentativas = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha do backup devo exibir na tela do sistema.
        /// </summary>
        public bool BackupAvisoFalharTela
        {
            get { return fBackupAvisoFalharTela; }
            set
            {
                fBackupAvisoFalharTela = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha devo enviar Email ao pessoal configurado.
        /// </summary>
        public bool BackupAvisoFalharEmail
        {
            get { return fBackupAvisoFalharEmail; }
            set
            {
                fBackupAvisoFalharEmail = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que diz os email que vão receber o email contendo o erro. (emails sepados por ; ou ,)
        /// </summary>
        public string BackupAvisoFalharEmailDestinatarios
        {
            get { return fBackupAvisoFalharEmailDestinatarios; }
            set
            {
                fBackupAvisoFalharEmailDestinatarios = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha devo enviar mensagem para funcionarios que não confessaram.
        /// </summary>
        public bool BackupAvisoFalharMensagem
        {
            get { return fBackupAvisoFalharMensagem; }
            set
            {
                fBackupAvisoFalharMensagem = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que diz os funcionários (IDs) que vão receber a mensagem contendo o erro. (id sepadado por ; ou ,)
        /// </summary>
        public string BackupAvisoFalharMensagemDestinatarios
        {
            get { return fBackupAvisoFalharMensagemDestinatarios; }
            set
            {
                fBackupAvisoFalharMensagemDestinatarios = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade onde vamos gravar o host do FTP.
        /// </summary>
        public string FtpHost
        {
            get { return fFtpHost; }
            set
            {
                fFtpHost = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade onde armazenamos o usuário do FTP.
        /// </summary>
        public string FtpUsuario
        {
            get { return fFtpUsuario; }
            set
            {
                fFtpUsuario = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade onde armazenamos a senha do FTP.
        /// </summary>
        public string FtpSenha
        {
            get { return fFtpSenha; }
            set
            {
                fFtpSenha = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica que se o servidor a cada X minutos vai gerar backups das vendas.
        /// </summary>
        public bool FtpBackupControlar
        {
            get { return fFtpBackupControlar; }
            set
            {
                fFtpBackupControlar = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que armazena o caminho que será salvos os Xmls gerados. ('Se vazio' é na pasta do sistema).
        /// </summary>
        public string FtpBackupCaminho
        {
            get { return fFtpBackupCaminho; }
            set
            {
                fFtpBackupCaminho = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica que se o servidor a cada X horas vai gerar backups das vendas (FTP).
        /// </summary>
        public int FtpBackupGerarACadaXHoras
        {
            get { return fFtpBackupGerarACadaXHoras; }
            set
            {
                fFtpBackupGerarACadaXHoras = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica que ao falhar o backup X vezes, deve fazer algo.
        /// </summary>
        public bool FtpBackupAvisoFalhar
        {
            get { return fFtpBackupAvisoFalhar; }
            set
            {
                fFtpBackupAvisoFalhar = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que diz quantas vezes o backup FTP pode falhar, antes de dar aviso.
        /// </summary>
        public int FtpBackupAvisoFalharTentativas
        {
            get { return fFtpBackupAvisoFalharTentativas; }
            set
            {
                fFtpBackupAvisoFalharTentativas = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha do backup FTP deve exibir na tela do sistema.
        /// </summary>
        public bool FtpBackupAvisoFalharTela
        {
            get { return fFtpBackupAvisoFalharTela; }
            set
            {
                fFtpBackupAvisoFalharTela = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha deve enviar Email ao pessoal configurado.
        /// </summary>
        public bool FtpBackupAvisoFalharEmail
        {
            get { return fFtpBackupAvisoFalharEmail; }
            set
            {
                fFtpBackupAvisoFalharEmail = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que diz os email que vão receber o email contendo o erro. (email sepados por ; ou ,)
        /// </summary>
        public string FtpBackupAvisoFalharEmailDestinatarios
        {
            get { return fFtpBackupAvisoFalharEmailDestinatarios; }
            set
            {
                fFtpBackupAvisoFalharEmailDestinatarios = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se na falha deve enviar mensagem para funcionarios que não confessaram.
        /// </summary>
        public bool FtpBackupAvisoFalharMensagem
        {
            get { return fFtpBackupAvisoFalharMensagem; }
            set
            {
                fFtpBackupAvisoFalharMensagem = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que diz os funcionários (IDs) que vão receber a mensagem contendo o erro. (id sepadado por ; ou ,)
        /// </summary>
        public string FtpBackupAvisoFalharMensagemDestinatarios
        {
            get { return fFtpBackupAvisoFalharMensagemDestinatarios; }
            set
            {
                fFtpBackupAvisoFalharMensagemDestinatarios = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// MODO PASSIVO DO FTP
        /// </summary>
        public bool FtpModoPassivo
        {
            get { return fFtpModoPassivo; }
            set
            {
                fFtpModoPassivo = value;
                VerificarModificacoes();
            }
        }

        #endregion

        #region Propriedades Certificado

        /// <summary>
        /// Propriedade que indica que se deve controlar certificados vencendo.
        /// </summary>
        public bool CertificadoAvisoValidade
        {
            get { return fCertificadoAvisoValidade; }
            set
            {
                fCertificadoAvisoValidade = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se os 60 dias antes de vencer faz o aviso
        /// </summary>
        public bool CertificadoAvisoValidade60
        {
            get { return fCertificadoAvisoValidade60; }
            set
            {
                fCertificadoAvisoValidade60 = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se os 30 dias antes de vencer faz o aviso
        /// </summary>
        public bool CertificadoAvisoValidade30
        {
            get { return fCertificadoAvisoValidade30; }
            set
            {
                fCertificadoAvisoValidade30 = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se os 20 dias antes de vencer faz o aviso
        /// </summary>
        public bool CertificadoAvisoValidade20
        {
            get { return fCertificadoAvisoValidade20; }
            set
            {
                fCertificadoAvisoValidade20 = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se os 10 dias antes de vencer faz o aviso
        /// </summary>
        public bool CertificadoAvisoValidade10
        {
            get { return fCertificadoAvisoValidade10; }
            set
            {
                fCertificadoAvisoValidade10 = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se os 5 dias antes de vencer faz o aviso
        /// </summary>
        public bool CertificadoAvisoValidade5
        {
            get { return fCertificadoAvisoValidade5; }
            set
            {
                fCertificadoAvisoValidade5 = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se o aviso deve aparecer no sistema.
        /// </summary>
        public bool CertificadoAvisoValidadeTela
        {
            get { return fCertificadoAvisoValidadeTela; }
            set
            {
                fCertificadoAvisoValidadeTela = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se o sistema irá enviar email.
        /// </summary>
        public bool CertificadoAvisoValidadeEmail
        {
            get { return fCertificadoAvisoValidadeEmail; }
            set
            {
                fCertificadoAvisoValidadeEmail = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica se o sistema irá enviar mensagem interna aos responsáveis.
        /// </summary>
        public bool CertificadoAvisoValidadeMensagem
        {
            get { return fCertificadoAvisoValidadeMensagem; }
            set
            {
                fCertificadoAvisoValidadeMensagem = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica os emails e quem deverá receber o alerta de vencimento de certificado.
        /// </summary>
        public string CertificadoAvisoValidadeEmailDestinatarios
        {
            get { return fCertificadoAvisoValidadeEmailDestinatarios; }
            set
            {
                fCertificadoAvisoValidadeEmailDestinatarios = value;
                VerificarModificacoes();
            }
        }

        /// <summary>
        /// Propriedade que indica as mensagens internas e os responsáveis que vão receber o alerta de vencimento de certificado.
        /// </summary>
        public string CertificadoAvisoValidadeMensagemDestinatarios
        {
            get { return fCertificadoAvisoValidadeMensagemDestinatarios; }
            set
            {
                fCertificadoAvisoValidadeMensagemDestinatarios = value;
                VerificarModificacoes();
            }
        }

        #endregion

        #endregion

        #region Eventos Internos

        private Tabela_CFe_Config fConfig;

        /// <summary>
        /// Compares each Tabela_CFe_Config property that this class also has, by value. The result
        /// is true when any pair differs.
        /// </summary>
        public bool PossuiModificacoes()
        {
            bool res = true;
            foreach (PropertyInfo pi in fConfig.Infos)
            {
                // Properties that exist only on the configuration table are skipped.
                PropertyInfo innerPi = GetType().GetProperty(pi.Name);
                if (innerPi != null)
                {
                    res = res && object.Equals(pi.GetValue(fConfig, null), innerPi.GetValue(this, null));
                    if (!res)
                        break;
                }
            }
            return !res;
        }

        public event EventHandler ModificouAtributo;
        public void OnModificou()
        {
            if (ModificouAtributo != null)
                ModificouAtributo(this, EventArgs.Empty);
        }

        private bool fControlarModificacoes;
        /// <summary>
        /// Does nothing unless ControlarModificacoes(true) was called, so the bulk copy in Carregar
        /// fires no events while tracking is off.
        /// </summary>
        private void VerificarModificacoes()
        {
            if (fControlarModificacoes)
                if (PossuiModificacoes())
                    OnModificou();
        }
        private void ControlarModificacoes(bool status)
        {
            fControlarModificacoes = status;
        }

        #endregion

        #region Propriedades Internas

        /// <summary>
        /// Variavel que guarda o último estado que o status que foi valido para o servidor.
        /// </summary>
        private Processamento fStatus;

        /// <summary>
        /// Propriedade que exibe o status atual do servico.
        /// </summary>
        public Processamento Status
        {
            get { return fStatus; }
        }

        /// <summary>
        /// Propriedade que diz se algum processo do servidor está sendo processada.
        /// </summary>
        public bool Processando
        {
            // The server counts as busy while any process is running or any command is still
            // queued.
            get { return getProcessando() || this.Comandos.Count > 0; }
        }

        #endregion

        #region Funções Internas

        /// <summary>
        /// Inicia os processos paralelos do servidor.
        /// </summary>
        public void Iniciar()
        {
            // Without a licensed PDV nothing starts and no status event is raised.
            if (this.Licenciados.Count() == 0)
                return;

            (this as IServicos).OnAtualizarCupoms();

            foreach (Processo processo in this.Processos)
            {
                // Each process rereads its settings before its timer starts, so configuration
                // saved since the last start takes effect.
                processo.Configurar();
                processo.Start();
            }
            // Reports Iniciado only if at least one process actually enabled its timer. Otherwise
            // the status stays as it was.
            if (this.getTimerEnabled())
                (this as IServicos).OnStatus(Processamento.Iniciado);
        }

        /// <summary>
        /// Para a execução do servidor.
        /// </summary>
        public void Parar()
        {
            foreach (Processo processo in this.Processos)
                processo.Stop();
            // Stopping a timer does not interrupt work already running. The status stays Parando
            // until OnParada sees nothing left and moves it to Parado.
            if (this.Processando)
                (this as IServicos).OnStatus(Processamento.Parando);
            else
                (this as IServicos).OnStatus(Processamento.Parado);
        }

        /// <summary>
        /// A manual transmission of one receipt. The status is set to Parado before the call and to
        /// Parando after it, and OnParada later settles Parado once nothing is running.
        /// </summary>
        public void Transmitir(int link)
        {
            ProcessoTransmitir processo = this.Processos.Where(item => item.GetType().Equals(typeof(ProcessoTransmitir))).Select(item => item as ProcessoTransmitir).FirstOrDefault();
            if (processo != null)
            {
                (this as IServicos).OnStatus(Processamento.Parado);
                processo.Transmitir(link);
                (this as IServicos).OnStatus(Processamento.Parando);
            }
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Evento disparado ao iniciar um dos processos.
        /// </summary>
        /// <param name="sender">Objeto que disparou o evento.</param>
        /// <param name="e">Argumento do evento.</param>
        private void processo_Iniciou(object sender, ProcessoEventArgs e)
        {
            if (ProcessoIniciou != null)
            {
                ProcessoIniciou(this, e);
            }
        }

        /// <summary>
        /// Evento disparado ao terminar um dos processos.
        /// </summary>
        /// <param name="sender">Objeto que disparou o evento.</param>
        /// <param name="e">Argumento do evento.</param>
        private void processo_Terminou(object sender, ProcessoEventArgs e)
        {
            if (ProcessoTerminou != null)
            {
                ProcessoTerminou(this, e);
            }
        }

        #endregion

        #region Retorna o Status

        /// <summary>
        /// Retorna se algum dos processos do servidor está habilitado.
        /// </summary>
        private bool getTimerEnabled()
        {
            foreach (Processo item in this.Processos)
                if (item.TimerEnabled)
                    return true;
            return false;
        }

        /// <summary>
        /// Retorna se algum dos processos do servidor está sendo processado.
        /// </summary>
        private bool getProcessando()
        {
            foreach (Processo item in this.Processos)
                if (item.Processando)
                    return true;
            return false;
        }

        #endregion

        #region // PDV Métodos

        /// <summary>
        /// Retorna um PDV pré configurado com a validade.
        /// </summary>
        public PDV Novo()
        {
            PDV pdv = new PDV(this);
            // Licensed PDVs are ordered by Validade descending, so a new PDV inherits the latest
            // expiry date. With no licensed PDVs, dt is null and the default is kept.
            DateTime? dt = this.Licenciados.OrderByDescending(item => item.Validade).Select(item => item.Validade).FirstOrDefault();
            if (dt.HasValue)
                pdv.Validade = dt.Value;
            return pdv;
        }

        /// <summary>
        /// Retorna um PDV inicializado com os valores.
        /// </summary>
        public PDV Novo(int id, int numero, string nome, string caminho)
        {
            return new PDV(this){ ID = id, Numero = numero, Nome = nome, Caminho = caminho };
        }

        /// <summary>
        /// Adiciona um PDV na lista.
        /// </summary>
        public void Adicionar(PDV pdv)
        {
            fPDVs.Add(pdv);
        }

        /// <summary>
        /// The position is 1-based and 0 means null. A PDV not in the list also yields 0, because
        /// IndexOf gives -1 and adding 1 makes 0. So 0 is ambiguous between "none" and "not found".
        /// </summary>
        public int IndexOf(PDV pdv)
        {
            if (pdv == null)
                return 0;
            return fPDVs.IndexOf(pdv) + 1;
        }

        /// <summary>
        /// Takes a 0-based index, unlike IndexOf. An out-of-range index returns null instead of
        /// throwing.
        /// </summary>
        public PDV GetFromIndex(int index)
        {
            if (index < 0 || index > fPDVs.Count - 1)
                return null;
            return fPDVs[index];
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Grava um log de todos os eventos ocorridos no servidor.
        /// </summary>
        /// <param name="texto">Texto do log.</param>
        internal void GravaLog(string texto)
        {
            // Every log line goes to LogGerou listeners first, stamped as dd/MM/yyyy HH:mm:ss, a
            // tab, then the text.
            string mensagem = string.Format("{0:dd/MM/yyyy HH:mm:ss}\t{1}", DateTime.Now, texto);
            if (LogGerou != null)
            {
                LogGerou(this, new LogEventArgs(mensagem));
            }

            // The file is written unless NaoGerarLog is set. One file per day goes into the LOGs
            // folder under the application base.
            if (!this.NaoGerarLog)
            {
                try
                {
                    string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LOGs");
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);
                    path = Path.Combine(path, string.Format("ControleLog{0:dd-MM-yyyy}.log", DateTime.Now));
                    File.AppendAllText(path, Environment.NewLine + mensagem);
                }
                catch (Exception ex) { MessageBox.Show(ex.ToString()); }
            }
        }

        /// <summary>
        /// Retorna o caminho local que está o servidor / caminho dos xmls
        /// </summary>
        public string GetCaminhoServidorLocalXml()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Servidor.CAMINHO_LOCAL_XMLs);
        }

        public string GetCaminhoServidorLocal()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// Only checks the ReadOnly attribute of the folder, not the access rights. A path that
        /// cannot be read, or does not exist, gives false.
        /// </summary>
        public bool CaminhoTemPermissaoGravar(string caminho)
        {
            bool res = true;
            try
            {
                FileAttributes attribs = new DirectoryInfo(caminho).Attributes;
                res = ((attribs & FileAttributes.ReadOnly) != FileAttributes.ReadOnly);
            }
            catch (Exception)
            {
                res = false;
            }
            return res;
        }

        void IServicos.OnCarregarPDVs()
        {
            CarregarPDVs();
        }

        /// <summary>
        /// Removes every alert of that kind for that receipt, saves the list, and then refreshes
        /// the screen.
        /// </summary>
        void IServicos.OnLimpar(Avisos aviso, int link)
        {
            Alerta[] alertas = this.Alertas.Where(item => item.Aviso == aviso && item.Link == link).ToArray();
            foreach (Alerta alerta in alertas)
                this.Alertas.Remove(alerta);

            GravarAlertas();

            if (AlertasAtualizou != null)
                AlertasAtualizou(this, EventArgs.Empty);
        }

        void IServicos.OnStatus(Processamento status)
        {
            this.fStatus = status;
            if (StatusAtualizou != null)
                StatusAtualizou(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reentry guard. An update raised from inside CupomsAtualizarAntes, CupomsAtualizarDepois
        /// or the database calls returns at once instead of recursing. The flag is reset however
        /// the update ends, an exception included.
        /// </summary>
        private bool atualizarCupomsStatus = false;
        void IServicos.OnAtualizarCupoms()
        {
            if (atualizarCupomsStatus)
                return;

            atualizarCupomsStatus = true;

            try
            {
                if (CupomsAtualizarAntes != null)
                    CupomsAtualizarAntes(this, EventArgs.Empty);

                // With no licensed PDVs the machine list is empty, and ListaCupomsEmContingencia then
                // filters on machine 0.
                int[] maquinas = this.Licenciados.Select(item => item.Numero).ToArray();
                DataTable tb = this.ListaCupomsEmContingencia(null, maquinas);

                // A null table or one without columns means the query did not run, so the current list
                // and alerts are kept untouched.
                if (tb == null || tb.Columns.Count == 0)
                    return;

                if (tb.Rows.Count == 0)
                {
                    this.Cupoms.Rows.Clear();
                    this.Cupoms.AcceptChanges();
                }
                else
                {
                    #region // Deleta as notas transmitidas

                    // First drops rows already marked authorized, then rows whose Link is no longer
                    // pending, and then adds only the new Links. This keeps the row objects bound to
                    // the screen and their local state for receipts that are still pending.
                    DataRow[] deletar = this.Cupoms.Select(@"ISNULL(Autorizado, False)");
                    foreach (DataRow item in deletar)
                        this.Cupoms.Rows.Remove(item);
                    this.Cupoms.AcceptChanges();

                    #endregion

                    #region // Deleta as existentes
                    deletar = this.Cupoms.Select();
                    foreach (DataRow item in deletar)
                    {
                        if (tb.Select(string.Format("Link = {0}", item["Link"])).Length == 0)
                            this.Cupoms.Rows.Remove(item);
                    }
                    this.Cupoms.AcceptChanges();
                    #endregion

                    foreach (DataRow item in tb.Rows)
                    {
                        if (!this.Cupoms.Rows.Contains(item["Link"]))
                        {
                            DataRow row = this.Cupoms.NewRow();
                            row["Link"] = item["Link"];
                            row["Numero"] = item["Numero"];
                            row["Maquina"] = item["Maquina"];
                            row["Emissao"] = item["Emissao"];
                            row["Cliente"] = item["Cliente"];
                            row["Mensagem"] = item["Mensagem"];
                            // A missing Tabela_CFe_Nota row (left join) gives a null Erro, stored as
                            // false.
                            row["Erro"] = item.Field<bool?>("Erro") ?? false;
                            row["Tentativa"] = item["Tentativa"];
                            row["TentativaLimite"] = item.IsNull("TentativaLimite") ? 0 : item["TentativaLimite"];
                            row["LimiteTentativas"] = this.TransmissaoLimiteTentativas;
                            row["Ultima"] = item["Ultima"];
                            row["Autorizado"] = false;
                            this.Cupoms.Rows.Add(row);
                            this.Cupoms.AcceptChanges();
                        }
                    }
                }

                // Runs on every successful query, even one with no rows. In that case links is empty,
                // DELETE_RegistrosSemVinculos returns without deleting, but every alert with a Link
                // above 0 is still dropped from memory.
                deletaNaoVinculados(tb.AsEnumerable().Select(item => Convert.ToInt32(item["Link"])).ToArray());
                this.Cupoms.AcceptChanges();

                if (CupomsAtualizarDepois != null)
                    CupomsAtualizarDepois(this, EventArgs.Empty);
            }
            finally
            {
                atualizarCupomsStatus = false;
            }
        }

        private void deletaNaoVinculados(int[] links)
        {
            // Alerts with Link 0 belong to no receipt (backup, sync, certificate) and are always
            // kept.
            Alerta[] deletar = this.Alertas.Where(item => item.Link > 0 && !links.Contains(item.Link)).ToArray();
            foreach (Alerta alerta in deletar)
                this.Alertas.Remove(alerta);

            new DbCFeSql().DELETE_RegistrosSemVinculos(links);
        }

        void IServicos.OnComandoStatus()
        {
            if (this.ComandoStatus != null)
                this.ComandoStatus(this, EventArgs.Empty);
        }

        void IServicos.OnParada()
        {
            if (!this.Processando && this.Status == Processamento.Parando)
                (this as IServicos).OnStatus(Processamento.Parado);
        }

        /// <summary>
        /// Backup failures are counted per kind and Link in Tabela_CFe_Tentativa. Only when the
        /// count reaches the configured limit does it alert, and the counter is then reset to 0.
        /// For example, with a limit of 3, calls 1 and 2 stay silent, call 3 alerts, and call 4
        /// starts over at 1. Transmission, sync and certificate notices alert on every call. The
        /// screen, e-mail and internal message channels each need the general flag of their kind
        /// plus their own flag.
        /// </summary>
        void IServicos.OnAvisar(Avisos aviso, string mensagem, int link)
        {
            bool clearTentativa = false;
            string titulo = null;
            if (aviso == Avisos.BackupFalharDisco)
            {
                int tentativa = this.getTentativa(aviso, link) + 1;
                // A limit of 0 or 1 makes every failure alert.
                if (tentativa >= this.BackupAvisoFalharTentativas)
                {
                    tentativa = 0;
                    clearTentativa = true;
                }
                (this as IServicos).OnSetTentativa(aviso, link, tentativa);

                if (clearTentativa)
                {
                    titulo = string.Format("Erro após {0} tentativas de realizar os backup (Em disco) dos Xmls no caminho {1}", this.BackupAvisoFalharTentativas, this.BackupCaminho);

                    if (this.BackupAvisoFalhar && this.BackupAvisoFalharTela)
                        this.avisar_Tela(aviso, mensagem);
                    if (this.BackupAvisoFalhar && this.BackupAvisoFalharEmail)
                        this.avisar_Email(aviso, titulo, mensagem, this.BackupAvisoFalharEmailDestinatarios);
                    if (this.BackupAvisoFalhar && this.BackupAvisoFalharMensagem)
                        this.avisar_Mensagem(aviso, mensagem, this.BackupAvisoFalharMensagemDestinatarios);
                }
            }
            else if (aviso == Avisos.BackupFalharFtp)
            {
                int tentativa = this.getTentativa(aviso, link) + 1;
                if (tentativa >= this.FtpBackupAvisoFalharTentativas)
                {
                    tentativa = 0;
                    clearTentativa = true;
                }
                (this as IServicos).OnSetTentativa(aviso, link, tentativa);

                if (clearTentativa)
                {
                    titulo = string.Format("Erro após {0} tentativas de realizar os backup (FTP)  dos Xmls no caminho {1}", this.FtpBackupAvisoFalharTentativas, this.FtpBackupCaminho);

                    if (this.FtpBackupAvisoFalhar && this.FtpBackupAvisoFalharTela)
                        this.avisar_Tela(aviso, mensagem);
                    if (this.FtpBackupAvisoFalhar && this.FtpBackupAvisoFalharEmail)
                        this.avisar_Email(aviso, titulo, mensagem, this.FtpBackupAvisoFalharEmailDestinatarios);
                    if (this.FtpBackupAvisoFalhar && this.FtpBackupAvisoFalharMensagem)
                        this.avisar_Mensagem(aviso, mensagem, this.FtpBackupAvisoFalharMensagemDestinatarios);
                }
            }
            else if (aviso == Avisos.TransmissaoFalhar)
            {
                titulo = "Falha na transmissão de Cupom emitido em contingência.";
                if (this.TransmissaoAvisoFalhar && this.TransmissaoAvisoFalharTela)
                    this.avisar_Tela(aviso, mensagem, link);
                if (this.TransmissaoAvisoFalhar && this.TransmissaoAvisoFalharEmail)
                    this.avisar_Email(aviso, titulo, mensagem, this.TransmissaoAvisoFalharEmailDestinatarios);
                if (this.TransmissaoAvisoFalhar && this.TransmissaoAvisoFalharMensagem)
                    this.avisar_Mensagem(aviso, mensagem, this.TransmissaoAvisoFalharMensagemDestinatarios);
            }
            else if (aviso == Avisos.TransmissaoErro)
            {
                titulo = "Erro na transmissão de Cupom emitido em contingência.";
                if (this.TransmissaoAvisoErro && this.TransmissaoAvisoErroTela)
                    this.avisar_Tela(aviso, mensagem, link);
                if (this.TransmissaoAvisoErro && this.TransmissaoAvisoErroEmail)
                    this.avisar_Email(aviso, titulo, mensagem, this.TransmissaoAvisoErroEmailDestinatarios);
                if (this.TransmissaoAvisoErro && this.TransmissaoAvisoErroMensagem)
                    this.avisar_Mensagem(aviso, mensagem, this.TransmissaoAvisoErroMensagemDestinatarios);
            }
            else if (aviso == Avisos.SincronizarFalhar)
            {
                titulo = string.Format("Erro após {0} tentativas de realizar a sincronização dos Xmls dos PDVs para o Servidor", this.SincronizarAvisoFalharTentativas);

                if (this.SincronizarAvisoFalhar && this.SincronizarAvisoFalharTela)
                    this.avisar_Tela(aviso, mensagem);
                if (this.SincronizarAvisoFalhar && this.SincronizarAvisoFalharEmail)
                    this.avisar_Email(aviso, titulo, mensagem, this.SincronizarAvisoFalharEmailDestinatarios);
                if (this.SincronizarAvisoFalhar && this.SincronizarAvisoFalharMensagem)
                    this.avisar_Mensagem(aviso, mensagem, this.SincronizarAvisoFalharMensagemDestinatarios);
            }
            else if (aviso == Avisos.CertificadoValidade60 || aviso == Avisos.CertificadoValidade30 || aviso == Avisos.CertificadoValidade20 || aviso == Avisos.CertificadoValidade10 || aviso == Avisos.CertificadoValidade5)
            {
                titulo = "Vencimento de certificado";
                if (this.CertificadoAvisoValidade && this.CertificadoAvisoValidadeTela)
                    this.avisar_Tela(aviso, mensagem);
                if (this.CertificadoAvisoValidade && this.CertificadoAvisoValidadeEmail)
                    this.avisar_Email(aviso, titulo, mensagem, this.CertificadoAvisoValidadeEmailDestinatarios);
                if (this.CertificadoAvisoValidade && this.CertificadoAvisoValidadeMensagem)
                    this.avisar_Mensagem(aviso, mensagem, this.CertificadoAvisoValidadeMensagemDestinatarios);
            }
        }

        void IServicos.OnComputadoresAtualizou()
        {
            if (this.ComputadoresAtualizou != null)
                this.ComputadoresAtualizou(this, EventArgs.Empty);
        }

        /// <summary>
        /// Recipients are employee IDs separated by ;, , or spaces; empty entries are skipped.
        /// Convert.ToInt32 throws on a non-numeric entry.
        /// </summary>
        private void avisar_Mensagem(Avisos aviso, string mensagem, string destinatarios)
        {
            DbCFeSql sql = new DbCFeSql();
            int remetente = this.FuncionarioMensagem;
            string[] ids = (destinatarios ?? string.Empty).Split(new char[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            sql.INSERT_Mensagem(remetente, ids.Select(item => Convert.ToInt32(item)).ToArray(), mensagem);
        }

        /// <summary>
        /// Direct SMTP wins when both modes are set. With neither set, no e-mail goes out. The
        /// exception each sender returns is discarded here.
        /// </summary>
        private void avisar_Email(Avisos aviso, string assunto, string mensagem, string destinatarios)
        {
            if (UsarEnvioDireto)
                EnviarEmail(EnvioDiretoHost, EnvioDiretoUsuario, EnvioDiretoPort, EnvioDiretoSenha, EnvioDiretoAutenticacao, destinatarios, assunto, mensagem);
            else if (UsarEnvioPadrao)
                enviarEmail(destinatarios, assunto, mensagem);
        }

        private void avisar_Tela(Avisos aviso, string mensagem, int link = 0)
        {
            // One screen alert per kind and Link. A repeat only updates the text and time, so the
            // list does not grow with each failure.
            Alerta retorno = this.Alertas.Where(item => item.Aviso == aviso && item.Link == link).FirstOrDefault();
            if (retorno != null)
            {
                retorno.Data = DateTime.Now;
                retorno.Mensagem = mensagem;
            }
            else
            {
                this.Alertas.Add(new Alerta()
                {
                    Aviso = aviso,
                    Mensagem = mensagem,
                    Link = link,
                    Data = DateTime.Now
                });
            }

            if (AlertasAtualizou != null)
                AlertasAtualizou(this, EventArgs.Empty);
        }

        /// <summary>
        /// Creates the folder when it is missing, so true means it exists now. Refresh is needed
        /// because DirectoryInfo caches Exists.
        /// </summary>
        public bool ExisteCaminho(string caminho)
        {
            bool res = true;
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(caminho);
                if (!dirInfo.Exists)
                    dirInfo.Create();
                dirInfo.Refresh();
                res = dirInfo.Exists;
            }
            catch (Exception)
            {
                res = false;
            }
            return res;
        }

        /// <summary>
        /// Overwrites the destination. Success and failure are both logged from finally, and on
        /// failure erro holds the exception message.
        /// </summary>
        public bool CopiarArquivo(string arquivoOrigem, string arquivoDestino, out string erro)
        {
            bool res = true;
            erro = null;
            try
            {
                File.Copy(arquivoOrigem, arquivoDestino, true);
                res = true;
            }
            catch (Exception ex)
            {
                erro = ex.Message;
                res = false;
            }
            finally
            {
                string msgTexto;
                if (!res)
                    msgTexto = "Não foi possível copiar o arquivo {0} para {1}.";
                else
                    msgTexto = "Arquivo copiado de {0} para {1} com sucesso!";
                msgTexto = String.Format(msgTexto, arquivoOrigem, arquivoDestino);
                this.GravaLog(msgTexto);
            }
            return res;
        }

        /// <summary>
        /// Deletes the database row before removing the PDV from memory. The licensed list is not
        /// touched here.
        /// </summary>
        public void Excluir(PDV pdv)
        {
            using (DbSql sql = new DbSql())
            {
                sql.Excluir("Tabela_CFe_PDV", "ID", pdv.ID);
            }
            fPDVs.Remove(pdv);
        }

        /// <summary>
        /// Copies the PDV into a table row and saves it, then writes back the ID, so a new PDV gets
        /// the key it was saved with.
        /// </summary>
        public void Gravar(PDV pdv)
        {
            using (DbSql sql = new DbSql())
            {
                Tabela_CFe_PDV tabela = new Tabela_CFe_PDV();
                sql.CopiarValores(pdv, tabela);
                tabela.Gravar(sql);
                pdv.ID = tabela.ID;
            }
        }

        public void Carregar()
        {
            Carregar(true);
        }

        private void CarregarPDVs()
        {
            this.PDVs.Clear();
            this.Licenciados.Clear();
            using (DbSql sql = new DbSql())
            {
                foreach (Tabela_CFe_PDV tabela in DbTabelaDef.CarregarTodos<Tabela_CFe_PDV>(sql, "Numero"))
                {
                    PDV pdv = Novo();
                    sql.CopiarValores(tabela, pdv);
                    Adicionar(pdv);
                }
            }
            // The license caps how many PDVs may work. The lowest Numero values win, so which PDVs
            // are licensed depends on their numbers, not on the order they were loaded.
            this.Licenciados.AddRange(this.PDVs.OrderBy(item => item.Numero).Take(Program.Lic.PDVs).ToArray());
            foreach (PDV item in this.PDVs)
                item.Licenciado = this.Licenciados.Contains(item);
            (this as IServicos).OnComputadoresAtualizou();
        }

        public void Carregar(bool pdvs = true)
        {
            using (DbSql sql = new DbSql())
            {
                if (fConfig == null)
                    fConfig = new Tabela_CFe_Config();

                // Loads the first configuration row into this object. When there is none, it saves
                // a default row, but this object keeps its constructor values.
                if (fConfig.CarregaPrimeiro(sql))
                {
                    sql.CopiarValores(fConfig, this);
                }
                else
                {
                    fConfig.IniciarComWindows = false;
                    fConfig.NaoGerarLog = false;
                    fConfig.SincronizarIntervaloXMinutos = 1;
                    fConfig.Gravar(sql);
                }

                // The password is held decrypted in memory and only encrypted while Gravar writes
                // it.
                if (!string.IsNullOrEmpty(FtpSenha))
                    FtpSenha = CriptografiaUtil.Descriptografar(FtpSenha);

                // Alerts are reloaded from the database, and any in-memory alert not yet saved is
                // lost.
                this.Alertas.Clear();                
                foreach (Tabela_CFe_Alerta item in DbTabelaDef.CarregarTodos<Tabela_CFe_Alerta>(sql, ""))
                {
                    this.Alertas.Add(new Alerta() 
                    {
                        ID = item.ID,
                        Aviso = (Avisos)item.Aviso,
                        Mensagem = item.Mensagem,
                        Link = item.Link,
                        Data = item.Data
                    });
                }

                if (pdvs)
                    CarregarPDVs();
            }
        }

        /// <summary>
        /// Encrypts the FTP password only for the copy into the configuration row and then decrypts
        /// it again. If saving throws, the in-memory value stays encrypted, and a later Gravar
        /// would encrypt it a second time.
        /// </summary>
        public void Gravar(bool incluirPDVs = true)
        {
            if (!string.IsNullOrEmpty(FtpSenha))
                FtpSenha = CriptografiaUtil.Criptografar(FtpSenha);

            using (DbSql sql = new DbSql())
            {
                if (fConfig == null)
                    fConfig = new Tabela_CFe_Config();
                sql.CopiarValores(this, fConfig);
                fConfig.Gravar(sql);
            }

            // Adds or removes the "Controle CF-e" value under the current user's Run key, so
            // Windows starts the executable at logon. Registry errors are ignored.
            if (IniciarComWindows)
            {
                try
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                    key.SetValue("Controle CF-e", Application.ExecutablePath);
                }
                catch (Exception) { }
            }
            else
            {
                try
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                    if (key.GetValue("Controle CF-e") != null)
                        key.DeleteValue("Controle CF-e");
                }
                catch (Exception) { }
            }

            using (DbSql sql = new DbSql())
            {
                Tabela_CFe_PDV tabela;
                foreach (PDV item in this.PDVs)
                {
                    tabela = new Tabela_CFe_PDV();
                    sql.CopiarValores(item, tabela);
                    tabela.Gravar(sql);
                }
            }

            if (!string.IsNullOrEmpty(FtpSenha))
                FtpSenha = CriptografiaUtil.Descriptografar(FtpSenha);
        }

        public void Atualizar()
        {
            (this as IServicos).OnAtualizarCupoms();
            if (this.AlertasAtualizou != null)
                this.AlertasAtualizou(this, EventArgs.Empty);
        }

        public void GravarAlertas()
        {
            using (DbSql sql = new DbSql())
            {
                // Alerts of receipts no longer in the contingency list are dropped, and their
                // Tabela_CFe_Nota rows deleted, before saving. Saved alerts no longer in the list
                // (cleared) leave the table. The remaining alerts are saved one by one, and each
                // takes the ID the table gave it.
                deletaNaoVinculados(this.Cupoms.AsEnumerable().Select(item => Convert.ToInt32(item["Link"])).ToArray());
                foreach (Tabela_CFe_Alerta salvo in DbTabelaDef.CarregarTodos<Tabela_CFe_Alerta>(sql, ""))
                {
                    if (!this.Alertas.Any(item => item.ID == salvo.ID))
                        sql.Excluir("Tabela_CFe_Alerta", "ID", salvo.ID);
                }
                Tabela_CFe_Alerta tabela;
                foreach (Alerta item in Alertas)
                {
                    tabela = new Tabela_CFe_Alerta();
                    tabela.ID = item.ID;
                    tabela.Aviso = Convert.ToInt32(item.Aviso);
                    tabela.Link = item.Link;
                    tabela.Data = item.Data;
                    tabela.Mensagem = item.Mensagem;
                    tabela.Gravar(sql);
                    item.ID = tabela.ID;
                }
            }
        }

        public DataTable ListaCupomsEmContingencia(DataTable table, int[] maquinas)
        {
            using (DbSql sql = new DbSql())
            {
                // "0" stands in for an empty machine list, so IN() stays valid SQL.
                string maqs = "0";
                if (maquinas != null && maquinas.Length > 0)
                {
                    maqs = string.Join(", ", Array.ConvertAll<int, string>(maquinas, f => f.ToString()));
                }

                string script =
@"SELECT Tabela_Nota1.Link, Tabela_Nota1.Numero, Tabela_Nota1.Dia As Emissao, Tabela_Nota1.Num_maquina AS Maquina, Tabela_Cli.Nome AS Cliente, Tabela_CFe_Nota.Erro,  Tabela_CFe_Nota.Tentativa,  Tabela_CFe_Nota.Mensagem, Tabela_CFe_Nota.Ultima, Tabela_CFe_Nota.Primeira, Tabela_CFe_Nota.TentativaLimite FROM ((Tabela_Nota1 
LEFT JOIN Tabela_Cli ON Tabela_Nota1.Cliente = Tabela_Cli.Codigo)
LEFT JOIN Tabela_CFe_Nota ON Tabela_Nota1.Link = Tabela_CFe_Nota.Link)
WHERE Tipo_Impressao = 6 AND Tabela_Nota1.StatusNFe = 9 AND Tabela_Nota1.Unidade_Negocio = {0} AND Tabela_Nota1.Num_maquina IN({1})
ORDER BY Tabela_Nota1.Dia DESC";

                script = string.Format(script, sql.IdUnidadeAtual, maqs);

                #region Configuração da Tabela

                // The Autorizado column is added before the fill, so rows coming from the query
                // get it too. The caller's table is emptied first and then reused.
                if (table == null)
                    table = new DataTable("ListaNotasEmContingencia");
                if (!table.Columns.Contains("Autorizado"))
                    table.Columns.Add("Autorizado", typeof(bool));

                #endregion

                table.Rows.Clear();

                table = sql.Fill(script, table);
            }
            return table;
        }

        #endregion

        #region EmailServer

        /// <summary>
        /// Always uses SSL. Without authentication it sends with the process's Windows credentials.
        /// The sender address is the user name, so it must be a valid e-mail even without
        /// authentication. A failure while sending is returned instead of thrown, but bad addresses
        /// or setup throw before the try.
        /// </summary>
        public Exception EnviarEmail(string servidor, string usuario, int porta, string senha, bool autenticacao, string destinos, string assunto, string mensagem)
        {
            Exception ex = null;

            System.Net.Mail.SmtpClient mail = new System.Net.Mail.SmtpClient(servidor);
            mail.EnableSsl = true;
            mail.Port = porta;
            if (autenticacao)
            {
                mail.UseDefaultCredentials = false;
                mail.Credentials = new System.Net.NetworkCredential(usuario, senha);
            }
            else
            {
                mail.UseDefaultCredentials = true;
            }

            System.Net.Mail.MailMessage email = new System.Net.Mail.MailMessage();
            email.From = new System.Net.Mail.MailAddress(usuario, "Controle CF-e");
            
            // Empty entries are dropped here, so "a@x;b@y;" is accepted. The MAPI sender below
            // does not drop them.
            string[] enderecos = destinos.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string item in enderecos)
                email.To.Add(item);

            email.Subject = assunto;
            email.Body = mensagem;
            email.IsBodyHtml = true;

            try
            {
                mail.Send(email);
            }
            catch (Exception eEx)
            {
                ex = eEx;
            }

            return ex;
        }

        private Exception enviarEmail(string destinos, string assunto, string mensagem)
        {
            Exception ex = null;
            try
            {
                MAPIUtil mapi = new MAPIUtil();
                string[] enderecos = destinos.Split(new char[] { ';', ',' });
                foreach (string item in enderecos)
                    mapi.AddRecipientTo(item);
                mapi.SendMailDirect(assunto, mensagem);
            }
            catch(Exception eex)
            {
                ex = eex;
            }
            return ex;
        }

        /// <summary>
        /// Returns 0 when this notice kind and Link have no saved counter yet.
        /// </summary>
        private int getTentativa(Avisos aviso, int link)
        {
            int tentativa = 0;
            Tabela_CFe_Tentativa tabela = new Tabela_CFe_Tentativa();
            using (DbSql sql = new DbSql())
            {
                string where = string.Format(@"Aviso = {0} AND Link = {1}", Convert.ToInt32(aviso), link);
                if (tabela.Carregar(sql, where))
                {
                    tentativa = tabela.Tentativas;
                }
            }
            return tentativa;
        }

        /// <summary>
        /// Updates the existing counter or, when none exists, creates it with the same key.
        /// </summary>
        void IServicos.OnSetTentativa(Avisos aviso, int link, int tentativa)
        {
            Tabela_CFe_Tentativa tabela = new Tabela_CFe_Tentativa();
            using (DbSql sql = new DbSql())
            {
                string where = string.Format(@"Aviso = {0} AND Link = {1}", Convert.ToInt32(aviso), link);
                tabela.Carregar(sql, where);
                tabela.Link = link;
                tabela.Aviso = Convert.ToInt32(aviso);
                tabela.Tentativas = tentativa;
                tabela.Gravar(sql);
            }
        }

        #endregion

        #region Serviço Principal

        /// <summary>
        /// Retorna se a DLL existe na pasta do servidor
        /// </summary>
        public bool GarlavelCFE_Existe
        {
            get
            {
                string caminho = Path.Combine(this.GetCaminhoServidorLocal(),
                    "DLLs");
                caminho = Path.Combine(caminho, GARLAVEL_CFE_DLL);
                return File.Exists(caminho);
            }
        }

        /// <summary>
        /// Retorna a versão do GarlavelCfe.DLL que está na pasta
        /// </summary>
        /// <returns></returns>
        public string Garlavel_CFe_VersaoAtual()
        {
            string caminho = Path.Combine(this.GetCaminhoServidorLocal(),
                "DLLs");
            caminho = Path.Combine(caminho, GARLAVEL_CFE_DLL);
            if (File.Exists(caminho))
            {
                System.Diagnostics.FileVersionInfo info =
                    System.Diagnostics.FileVersionInfo.GetVersionInfo(caminho);

                // The format is major.minor(2 digits).private(3 digits), and the build part is
                // left out. For example, 9, 1, 18 gives "9.01.018", so the digits 901018 compare
                // as numbers in SuportaServico.
                return string.Format("{0}.{1:00}.{2:000}", info.FileMajorPart,
                    info.FileMinorPart, info.FilePrivatePart);
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// Retorna se a versão do GarlavelCfe.DLL que está na pasta é superior ou igual a 9.01.018
        /// </summary>
        public bool SuportaServico
        {
            get
            {
                if (GarlavelCFE_Existe)
                {
                    // Compares digit-only strings as numbers: 9.01.018 becomes 901018. This relies
                    // on the fixed widths of Garlavel_CFe_VersaoAtual. A missing DLL gives false
                    // before the comparison.
                    long VERSAO_MINIMA = Convert.ToInt64(StringUtil.SomenteNumeros("9.01.018"));
                    long VERSAO_RECENTE = Convert.ToInt64(StringUtil.SomenteNumeros(Garlavel_CFe_VersaoAtual()));

                    if (VERSAO_MINIMA <= VERSAO_RECENTE)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Finaliza os processos na memória
        /// </summary>
        /// <returns>Retorna false caso ocorra erro.</returns>
        private bool Finaliza_Processos_Windows_GarlavelCFe_dll()
        {
            System.Diagnostics.Process item = GetProcessGarlavelCFe();
            if (item != null)
            {
                try
                {
                    item.Kill();
                    item.WaitForExit();
                }
                catch (Exception)
                {
                }
            }
            return true;
        }

        private System.Diagnostics.Process GetProcessGarlavelCFe()
        {
            // Matches on the process name, compared without case. A process that ends while the
            // list is read is passed over.
            return System.Diagnostics.Process.GetProcessesByName(Servidor.GARLAVEL_CFE_DLL).FirstOrDefault();
        }

        /// <summary>
        /// Apaga os arquivos na pasta DLL
        /// </summary>
        /// <returns></returns>
        private bool Excluir_Arquivos_da_Pasta_DLL_do_CFe()
        {
            // Files are deleted only when no matching process runs, so a running service keeps its
            // exchange files. Each pattern is deleted on its own, and errors are ignored.
            if (GetProcessGarlavelCFe() == null)
            {
                string caminhoBase = Path.Combine(this.GetCaminhoServidorLocal(),
                    "DLLs");
                Action<string> apagar = (filtro) =>
                {
                    try
                    {
                        string[] arquivos = Directory.GetFiles(caminhoBase, filtro);
                        foreach (string item in arquivos)
                            File.Delete(item);
                    }
                    catch (Exception) { }
                };

                apagar("SERV*.CFE");
                apagar("CONT*.CFE");
                apagar("NOTA.CFe");
                apagar(ARQUIVO_NOTA_TEMP);
                apagar("Contingencia.CFe");
                apagar("Terminar.cfe");
            }
            return true;
        }

        /// <summary>
        /// Configura ao iniciar o Servidor.
        /// </summary>
        /// <returns></returns>
        public void ConfigurarInicioServicoCFe()
        {
            // fCFe_Debugar is set from whether the debug file exists. Then the running
            // process is ended and the exchange files are cleared, so the service starts fresh.
            this.fCFe_Debugar = ProgramUtil.Debugar;

            this.Finaliza_Processos_Windows_GarlavelCFe_dll();
            this.Excluir_Arquivos_da_Pasta_DLL_do_CFe();
        }

        /// <summary>
        /// Inicia o serviço no processo da GarlavelCfe.dll
        /// </summary>
        public InfoResult IniciarServicoCFe(bool iniciarServico = true)
        {
            this.fCFe_Debugar = ProgramUtil.Debugar;

            // Only stopping kills the process. When starting, the existing process is kept and
            // only leftover exchange files are removed before the start command.
            if (!iniciarServico)
            {
                this.Finaliza_Processos_Windows_GarlavelCFe_dll();
            }
            this.Excluir_Arquivos_da_Pasta_DLL_do_CFe();

            if (iniciarServico)
            {
                Processo processo = this.Processos.Where(item => item is ProcessoTransmitir).FirstOrDefault();
                if (processo != null)
                {
                    new CmdIniciarServico(processo as ProcessoTransmitir).Processar();
                }
            }
            return new InfoResult()
            {
                Sucesso = true
            };
        }

        /// <summary>
        /// Termina o servico do processo na GarlavelCfe.dll
        /// </summary>
        public void TerminarServicoCFe()
        {
            // Asks a running service to stop by creating the terminate file in DLLs, and always
            // deletes any stale RESPOSTA.CFE.
            System.Diagnostics.Process item = GetProcessGarlavelCFe();
            if (item != null)
            {
                string caminho = Path.Combine(Path.Combine(this.GetCaminhoServidorLocal(),
                    "DLLs"), Servidor.ARQUIVO_TERMINAR);
                File.WriteAllText(caminho, "");
            }
            ArquivoUtil.Deletar(Path.Combine(Path.Combine(this.GetCaminhoServidorLocal(),
                "DLLs"), "RESPOSTA.CFE"));
        }

        /// <summary>
        /// Retorna se o serviço foi iniciado.
        /// </summary>
        /// <returns></returns>
        public bool ServicoIniciado()
        {
            // Once true, the result is kept and the process is not checked again, so a service
            // that later stops still reports started.
            if (fServicoIniciado == false)
            {
                fServicoIniciado = GetProcessGarlavelCFe() != null;
            }
            return fServicoIniciado;
        }

        /// <summary>
        /// Le todas as linhas e retorna null caso ocorra erro.
        /// </summary>
        public static string[] ReadAllLines(string arquivo)
        {
            // Up to 10 attempts, each pumping the message loop and waiting about 10 ms, to get
            // past a file another process still holds. Reads with the system ANSI encoding and
            // returns null if every attempt fails.
            string[] res = null;
            int i, j;
            for (i = 0; i < 10; i++)
            {
                try
                {
                    j = 0;
                    for (; j < 5; j++)
                        System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(10);

                    res = System.IO.File.ReadAllLines(arquivo, Encoding.Default);
                }
                catch (Exception)
                {
                    res = null;
                    continue;
                }
                break;
            }
            return res;
        }

        #endregion

        #region Parametros Usados

        public static readonly string APLICACAO_AUTORIZADOR = Path.Combine("DLLs", GARLAVEL_CFE_DLL);
        public static readonly string APLICACAO_RETORNO = Path.Combine("DLLs", "Resposta.cfe");

        #endregion
    }
}
