/*
 * Runs the MDI main window: it builds the ribbon menu, creates the shared server object and the
 * monitor child window, and routes menu commands to child forms and dialogs. Load caps the window
 * size and builds the menu. OnShown then offers the pending-coupon dialog once, creates the server
 * and monitor, brings the background service in line with the server settings and starts
 * monitoring. The same fServidor instance is passed to the child forms and dialogs that take it,
 * and its Status decides which buttons are enabled and whether closing may go ahead. A close while
 * processes run is deferred: it is canceled, the processes are told to stop, and the timer closes
 * the form once Status reaches Parado.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Garlavel.Controls;
using XtremeCommandBars;

namespace Garlavel
{
    public partial class FormMain : FormBase
    {
        /// <summary>
        /// Ribbon and status-bar wrapper built by criarMenu; its Execute event hands the ID of each
        /// clicked control to menuInfo_Execute.
        /// </summary>
        private MenuInfo menuInfo;
        /// <summary>
        /// Created in mostrarMonitor and passed to the monitor, PDV, configuration and maintenance
        /// forms, so they all work on the same server state.
        /// </summary>
        private Servidor fServidor;
        /// <summary>
        /// Stays null until mostrarMonitor succeeds; OnShown treats null as a failed startup.
        /// </summary>
        private FormMonitor fMonitor;

        /// <summary>
        /// True until OnShown has run its one-time pending check; while it is true, OnActivated
        /// does not create the monitor, so an activation that comes before OnShown cannot start
        /// processes ahead of that check.
        /// </summary>
        private bool MostrarFormPendencias = true;

        public FormMain()
        {
            InitializeComponent();
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            // After the first show, every activation calls mostrarMonitor(true); that does nothing
            // once the monitor exists, so in practice it only retries creation, and then starts
            // the monitor, if the attempt in OnShown failed.
            if (!MostrarFormPendencias)
            {
                mostrarMonitor(true);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            #region Exibe splash

            FormAbertura.ShowSplash("Carregando tela de monitoramento...");

            base.OnShown(e);

            #endregion

            #region Exibe form de pendências do app

            if (MostrarFormPendencias)
            {
                // The dialog opens only when the CF-e database reports coupons that failed or
                // reached their attempt limit; each check uses its own DbCFeSql instance.
                if (new DbCFeSql().PossuiCuponsComFalha() || new DbCFeSql().PossuiCuponsTentativasAtingidas())
                {
                    using (FormPendencias f = new FormPendencias())
                    {
                        TemaUtil.ShowDialog(f, this);
                    }
                }
            }

            // Cleared even when no dialog was shown, so the check runs on the first show only and
            // later activations are free to create the monitor.
            MostrarFormPendencias = false;

            #endregion

            #region Cria forms e inicia processos

            // Passing false creates the server and monitor without starting them, because the
            // service handling below has to run before fMonitor.Iniciar.
            mostrarMonitor(false);
            // mostrarMonitor catches and displays its own exceptions, so a null monitor here means
            // creation failed; the splash is hidden, the window is left as it is, and OnActivated
            // retries later.
            if (fMonitor == null)
            {
                FormAbertura.HideSplash();
                return;
            }

            // The designer starts the form minimized, and it is restored only once the monitor
            // exists.
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;

            #region Verifica se DLL atual não suporta serviço

            // Service mode is on in the settings but the component cannot run as a service, so the
            // user only gets a warning naming the installed version and nothing is done with the
            // service.
            if (fServidor.TrabalharServico && !fServidor.SuportaServico)
            {
                MessageBox.Show(
                    string.Format("O componente GarlavelCFe.dll, versão {0} não suporta operar como serviço, atualize o componente para a vesão {1} ou superior!", fServidor.Garlavel_CFe_VersaoAtual(), "9.01.018"), 
                    "Controle CF-e", 
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            if (fServidor.TrabalharServico && fServidor.SuportaServico)
            {
                // With service mode on and supported, the first process of type
                // ProcessoTransmitir, if there is one, causes the service to be terminated and set
                // up to start again, and a FormServico then processes that transmit process.
                Processo processoTransmitir = (from item in fServidor.Processos
                                               where item is ProcessoTransmitir
                                               select item).FirstOrDefault();

                if (processoTransmitir != null)
                {
                    fServidor.TerminarServicoCFe();
                    fServidor.ConfigurarInicioServicoCFe();

                    FormServico formServico = new FormServico();
                    // The flag is true only when the window was already maximized, because a
                    // minimized window was set to Normal just above.
                    formServico.Processar(processoTransmitir, WindowState == FormWindowState.Maximized);
                }
            }

            #endregion


            // The monitor is started only after the service has been handled, whatever the outcome
            // of the service checks.
            fMonitor.Iniciar();

            FormAbertura.HideSplash();

            #endregion
        }

        /// <summary>
        /// Builds the server and monitor on the first successful call and does nothing on later
        /// calls; when iniciar is true the monitor is started, but only on the call that created
        /// it.
        /// </summary>
        private void mostrarMonitor(bool iniciar)
        {
            try
            {
                bool criou = false;
                if (fMonitor == null)
                {
                    criou = true;
                    // A server from an earlier attempt that failed further on is kept, so the
                    // settings are loaded only once.
                    if (fServidor == null)
                    {
                        fServidor = new Servidor();
                        fServidor.Carregar();

                        #region Verifica se é primeiro uso do programa desde a atualização para usar o serviço do CF-e

                        // A TrabalharServicoPadrao of 0 marks the first run with the service
                        // option: service mode is forced on, and the marker becomes 1 only if the
                        // service is supported, so on a component without service support this
                        // block runs again at every start. The settings are saved in both cases.
                        if (fServidor.TrabalharServicoPadrao == 0)
                        {
                            if (!fServidor.TrabalharServico)
                                fServidor.TrabalharServico = true;

                            if (fServidor.SuportaServico)
                                fServidor.TrabalharServicoPadrao = 1;

                            fServidor.Gravar(true);
                        }

                        #endregion
                    }

                    fMonitor = new FormMonitor(fServidor);

                    // The monitor is placed by hand at the client's top-left corner and starts at
                    // 1 x 1 pixels.
                    fMonitor.StartPosition = FormStartPosition.Manual;
                    fMonitor.Location = new Point(0, 0);

                    fMonitor.MdiParent = this;
                    fMonitor.Size = new Size(1, 1);

                    TemaUtil.Show(fMonitor);

                    // Replaces the splash text shown by OnShown while the monitor sets up its
                    // interface.
                    FormAbertura.ShowSplash("Iniciando processos...");

                    fMonitor.OnInterface();
                    // Each status change of the monitor refreshes the enabled state of the
                    // maintenance button through atualizarBotoes.
                    fMonitor.StatusAtualizou += new EventHandler(fMonitor_StatusAtualizou);

                    #region Pega a referência do MdiClient existente no MDIContainer

                    // Windows Forms adds an MdiClient to Controls because the designer sets
                    // IsMdiContainer; the monitor is given a reference to it.
                    foreach (Control control in Controls)
                    {
                        if (control is MdiClient)
                        {
                            fMonitor.Client = (control as MdiClient);
                        }
                    }

                    #endregion
                }

                // criou is true only on the call that built the monitor, so a monitor that already
                // exists is never started again from here.
                if (criou)
                {
                    if (iniciar)
                        fMonitor.Iniciar();
                }
            }
            catch (Exception ex)
            {
                // Any failure ends here, including one while loading settings; the full exception
                // text is shown, and fMonitor stays null if the failure came before it was
                // assigned.
                MessageBox.Show("Erro ao iniciar o Monitor" + "\n" + ex.ToString(), "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Raised by the monitor on each status change.
        /// </summary>
        private void fMonitor_StatusAtualizou(object sender, EventArgs e)
        {
            atualizarBotoes();
        }

        /// <summary>
        /// Dispatches a command by control ID; each handled ID matches a control created in
        /// criarMenu, and an ID with no branch, such as 9015 of the about entries, does nothing.
        /// </summary>
        private void menuInfo_Execute(object sender, MenuInfoEventArgs e)
        {
            #region Ferramentas

            if (e.IconeID == 70) // ------------------------------------------------------------ PDV
            {
                // Matches only open children whose exact type is FormPDV, so a second click
                // activates the existing PDV window instead of opening another.
                FormPDV _formPDV = (from item in MdiChildren.Where(item => item.GetType().Equals(typeof(FormPDV))) select item as FormPDV).FirstOrDefault();

                if (_formPDV == null)
                {
                    // The new PDV window shares the server, is pinned to the client's top-left
                    // corner and sets up its interface after it is shown.
                    _formPDV = new FormPDV(fServidor);
                    _formPDV.StartPosition = FormStartPosition.Manual;
                    _formPDV.Location = new Point(0, 0);
                    _formPDV.MdiParent = this;

                    TemaUtil.Show(_formPDV);

                    _formPDV.OnInterface();
                }
                else
                {
                    _formPDV.Activate();
                }

                return;
            }

            if (e.IconeID == 9000100) // ------------------------------------------------------- Contabilista
            {
                // Same single-instance pattern as the PDV window, but the form is created without
                // the server.
                FormContabilista _formContabilista = (from item in MdiChildren.Where(item => item.GetType().Equals(typeof(FormContabilista))) select item as FormContabilista).FirstOrDefault();

                if (_formContabilista == null)
                {
                    _formContabilista = new FormContabilista();
                    _formContabilista.Location = new Point(0, 0);
                    _formContabilista.MdiParent = this;

                    TemaUtil.Show(_formContabilista);

                    _formContabilista.OnInterface();
                }
                else
                {
                    _formContabilista.Activate();
                }

                return;

            }

            if (e.IconeID == 9000139) // ------------------------------------------------------- Configuração
            {
                // The service option is read before the modal dialog so that a change made there
                // can be detected afterwards.
                bool trabalharServicoAntes = fServidor.TrabalharServico;

                using (FormConfig _formConfig = new FormConfig(fServidor))
                {
                    TemaUtil.ShowDialog(_formConfig, this);
                }

                #region Verifica se alterou a opção de trabalhar como serviço

                // Example: true before and false after terminates the service; false before and
                // true after starts it only when supported; an unchanged value does nothing.
                if (trabalharServicoAntes && !fServidor.TrabalharServico)
                {
                    fServidor.TerminarServicoCFe();
                }
                else if (!trabalharServicoAntes && fServidor.TrabalharServico && fServidor.SuportaServico)
                {
                    fServidor.IniciarServicoCFe(true);
                }

                #endregion

                return;
            }

            if (e.IconeID == 9001151) // ------------------------------------------------------- Manutenção
            {
                // The dialog is modal and disposed when it closes; atualizarBotoes disables its
                // button while processes are running or stopping.
                using (FormManutencao _formManutencao = new FormManutencao(fServidor))
                {
                    TemaUtil.ShowDialog(_formManutencao, this);
                }
                
                return;
            }

            #endregion

            if (e.IconeID == 9016)
            {
                // Goes through OnClosing, which may cancel the close while processes are running.
                Close();
                return;
            }

            if (e.IconeID == 9014)
            {
                // Opens Windows Explorer at the application's base directory.
                ProcessStartInfo pi = new ProcessStartInfo("explorer.exe", AppDomain.CurrentDomain.BaseDirectory);
                Process.Start(pi);
                return;
            }
        }

        /// <summary>
        /// Builds the ribbon, the system menu with its about pages, the Ferramentas tab, the status
        /// bar and the quick access label on axCommandBars, then attaches the command bars to the
        /// MDI client and applies the theme; it is called from FormMain_Load.
        /// </summary>
        private void criarMenu()
        {
            #region Cria menu

            menuInfo = new MenuInfo(axCommandBars, Repositorio.Current.Icons, false, XTPBarPosition.xtpBarTop, true);
            menuInfo.Execute += new EventHandler<MenuInfoEventArgs>(menuInfo_Execute);

            RibbonBar ribbonBar = menuInfo.AddRibbonBar("Ribbon");
            ribbonBar.EnableDocking(XTPToolBarFlags.xtpFlagStretched);
            ribbonBar.CommandBars.Options.KeyboardCuesUse = XTPKeyboardCuesUse.xtpKeyboardCuesUseNone;

            #region Menu system

            CommandBarPopup cbPopUp = ribbonBar.AddSystemButton();
            cbPopUp.Caption = "Controle CF-e";
            cbPopUp.IconId = MenuInfo.ID_LogoPrincipal;
            cbPopUp.CommandBar.SetIconSize(32, 32);

            CommandBarControl cbC;

            cbC = cbPopUp.CommandBar.Controls.Add(XTPControlType.xtpControlButton, 9014, "Local da Instalação", false, false);
            cbC.BeginGroup = true;

            #region Sobre a empresa

            // Both about entries use ID 9015, which menuInfo_Execute does not handle, so clicking
            // one only opens its page.
            CommandBarPopup cbSobreProject = (CommandBarPopup)cbPopUp.CommandBar.Controls.Add(XTPControlType.xtpControlButtonPopup, 9015, "Sobre a Modelo Tecnologia", false, false);
            cbSobreProject.BeginGroup = true;

            // Each about entry gets its own popup page made from a new command bar, with a caption
            // label holding the entry's title as its first control.
            CommandBar cb = axCommandBars.CreateCommandBar("CXTPRibbonSystemPopupBarPage");
            cb.Width = 300;
            cb.ShowGripper = false;
            cbSobreProject.CommandBar = cb;

            cbC = cb.Controls.Add(XTPControlType.xtpControlLabel, 0, cbSobreProject.Caption, Missing.Value, Missing.Value);
            cbC.DefaultItem = true;
            cbC.Style = XTPButtonStyle.xtpButtonCaption;

            // Fixed markup for the company page, rendered by the markup label control created
            // below.
            string fsHTMLProject = "<Border Padding='4'>" +
                                   "<StackPanel TextBlock.FontFamily='Tahoma'>" +
                                   "   <TextBlock Padding='1, 3, 1, 3' FontWeight='Bold'>Modelo Tecnologia S.A.</TextBlock>" +
                                   "   <TextBlock Padding='8, 2, 30, 7'>Rua Exemplo, 100 Sala 10<LineBreak/>Bairro Centro - Cidade Exemplo - UF<LineBreak/>CEP: 00000-000</TextBlock>" +
                                   "   <TextBlock Padding='1, 3, 1, 3' FontWeight='Bold'>Suporte Técnico</TextBlock>" +
                                   "   <TextBlock Padding='8, 2, 30, 7'>suporte@modelotecnologia.example</TextBlock>" +
                                   "   <TextBlock Padding='1, 3, 1, 1' FontWeight='Bold'>Visite nossa Home-page</TextBlock>" +
                                   "</StackPanel></Border>";

            cbC = axCommandBars.CreateCommandBarControl("CXTPControlMarkupLabel");
            cbC.Caption = fsHTMLProject;
            cb.Controls.AddControl(cbC, Missing.Value);

            cbC = axCommandBars.CreateCommandBarControl("CXTPControlHyperlink");
            cbC.Caption = "    www.modelotecnologia.example";
            cbC.TooltipText = "www.modelotecnologia.example";
            cb.Controls.AddControl(cbC, Missing.Value);

            #endregion

            #region Sobre o programa

            cbSobreProject = (CommandBarPopup)cbPopUp.CommandBar.Controls.Add(XTPControlType.xtpControlButtonPopup, 9015, "Sobre o Programa", false, false);

            cb = axCommandBars.CreateCommandBar("CXTPRibbonSystemPopupBarPage");
            cb.Width = 300;
            cb.ShowGripper = false;
            cbSobreProject.CommandBar = cb;

            cbC = cb.Controls.Add(XTPControlType.xtpControlLabel, 0, cbSobreProject.Caption, Missing.Value, Missing.Value);
            cbC.DefaultItem = true;
            cbC.Style = XTPButtonStyle.xtpButtonCaption;
            // DbSql supplies the database type and connection details shown on the program page.
            DbSql _dbSql = new DbSql();
            string fsHTMLProgram = "<Border Padding='4'>" +
                                   "<StackPanel TextBlock.FontFamily='Tahoma'>" +
                                   "   <TextBlock Padding='1, 3, 1, 3' FontWeight='Bold'>Programa</TextBlock>" +
                                   "   <TextBlock Padding='8, 2, 30, 7'>Controle CF-e " + Program.VersaoAtual + "</TextBlock>" +
                                   "   <TextBlock Padding='1, 3, 1, 3' FontWeight='Bold'>Base de dados " + (_dbSql.Tipo == Tipos.SQLServer ? "(SQL Server)" : "") + "</TextBlock>" +
                                   "   <TextBlock Padding='8, 2, 30, 7' TextWrapping='Wrap'>";

            // For SQL Server the page lists server, database and user; otherwise it shows the
            // database file path and its formatted size.
            if (_dbSql.Tipo == Tipos.SQLServer)
                fsHTMLProgram += "Servidor: " + _dbSql.SqlServerName + "<LineBreak/>Base de Dados: " + _dbSql.SqlDatabase + "<LineBreak/>Usuário: " + _dbSql.SqlUserName;
            else
                fsHTMLProgram += _dbSql.DbArquivo + "<LineBreak/>(" + ArquivoUtil.GetTamanhoArquivoFormatado(_dbSql.DbArquivo) + ")";

            new DbCFeSql().ConsultaListaPDVsNumeros();

            // Values are concatenated into the markup without escaping; the unit ID is padded to
            // two digits, so 3 becomes "03".
            fsHTMLProgram += "</TextBlock>" +
                             "   <TextBlock Padding='1, 3, 1, 1' FontWeight='Bold'>Filial</TextBlock>" +
                             "   <TextBlock Padding='8, 2, 30, 7' TextWrapping='Wrap'>" + _dbSql.IdUnidadeAtual.ToString("00") + "</TextBlock>" +
                             "   <TextBlock Padding='1, 3, 1, 1' FontWeight='Bold'>Máquina</TextBlock>" +
                             "   <TextBlock Padding='8, 2, 30, 7' TextWrapping='Wrap'>" + Program.Lic.Maquina + "</TextBlock>" +
                             "   <TextBlock Padding='1, 3, 1, 1' FontWeight='Bold'>Número Único da Máquina</TextBlock>" +
                             "   <TextBlock Padding='8, 2, 30, 7' TextWrapping='Wrap'>" + Program.Lic.NSU + "</TextBlock>" +
                             "</StackPanel></Border>";

            cbC = axCommandBars.CreateCommandBarControl("CXTPControlMarkupLabel");
            cbC.Caption = fsHTMLProgram;
            cb.Controls.AddControl(cbC, Missing.Value);

            #endregion

            // Three disabled blank entries sit between the about pages and the exit button.
            cbPopUp.CommandBar.Controls.Add(XTPControlType.xtpControlButton, -1, "", false, false).Enabled = false;
            cbPopUp.CommandBar.Controls.Add(XTPControlType.xtpControlButton, -1, "", false, false).Enabled = false;
            cbPopUp.CommandBar.Controls.Add(XTPControlType.xtpControlButton, -1, "", false, false).Enabled = false;

            // menuInfo_Execute handles ID 9016 by closing the main window.
            cbC = cbPopUp.CommandBar.Controls.Add(XTPControlType.xtpControlButton, 9016, "Sair do Sistema", false, false);
            cbC.BeginGroup = true;
            cbC = axCommandBars.CreateCommandBarControl("CXTPRibbonControlSystemPopupBarListCaption");
            cbC.Caption = "MODELO TECNOLOGIA - Solução em Software";
            cbC.BeginGroup = true;
            cbPopUp.CommandBar.Controls.AddControl(cbC, Missing.Value);

            cbC = axCommandBars.CreateCommandBarControl("CXTPControlBitmap");
            // This matches the system button's IconId, so the menu shows the same logo image.
            cbC.Id = MenuInfo.ID_LogoPrincipal;
            cbPopUp.CommandBar.Controls.AddControl(cbC, Missing.Value);

            #endregion

            #region Tab Ferramentas

            // The tab goes in at index 0 with two groups; the IDs 70, 9000100, 9001151 and 9000139
            // are the ones menuInfo_Execute handles.
            RibbonTab rTab = ribbonBar.InsertTab(0, "Ferramentas");
            RibbonGroup rGroup = rTab.Groups.AddGroup("Cadastros", 1);

            cbC = rGroup.Add(XTPControlType.xtpControlButton, 70, "&PDVs", false, false);
            cbC.DescriptionText = "PDVs";
            cbC.Width = 80;

            cbC = rGroup.Add(XTPControlType.xtpControlButton, 9000100, "&Contabilista", false, false);
            cbC.DescriptionText = "Cadastro do Contabilista";
            cbC.Width = 80;

            RibbonGroup rGroup2 = rTab.Groups.AddGroup("Ferramentas", 1);

            cbC = rGroup2.Add(XTPControlType.xtpControlButton, 9001151, "&Manutenção", false, false);
            cbC.DescriptionText = "Manutenção";
            cbC.Width = 80;

            cbC = rGroup2.Add(XTPControlType.xtpControlButton, 9000139, "&Configuração", false, false);
            cbC.DescriptionText = "Configuração";
            cbC.Width = 80;

            #endregion

            #region Barra Status

            XtremeCommandBars.StatusBar axcbStatus = axCommandBars.StatusBar;

            // Panes in order: licensed company name, an empty pane, the date, a pane with ID 9014
            // (the same ID as the install-location command), and another empty pane.
            menuInfo.AdicionarPane(axcbStatus, 9001, false, Program.Lic.Nome + " ", "Empresa Licenciada");
            menuInfo.AdicionarPane(axcbStatus, 9002, false, "", "");

            #region Exibir a data por extenso no formato por extenso e com a primeira letra em maiúsculo

            // Day and month names come from the current culture; the format gives weekday,
            // two-digit day, month name, four-digit year and a trailing period.
            string _cData = StringUtil.SomentePrimeiraMaiuscula(DateTime.Today.ToString("dddd, dd MMMM yyyy."));

            #endregion

            menuInfo.AdicionarPane(axcbStatus, 9008, false, _cData, "");
            menuInfo.AdicionarPane(axcbStatus, 9014, true, "", "Local da Instalação");
            menuInfo.AdicionarPane(axcbStatus, 9009, false, "", "");

            axcbStatus.Visible = true;
            axcbStatus.ToolTipContext.Style = XTPToolTipStyle.xtpToolTipOffice2013;

            #endregion

            // The quick access label shows the version, and its tooltip and description carry the
            // serial number and machine name on two lines.
            cbC = ribbonBar.QuickAccessControls.Add(XTPControlType.xtpControlLabel, 2002, "Versão: " + Program.VersaoAtual, false, false);
            string fcTooltip = "Nº de Série: " + Program.Lic.NumeroSerie + Environment.NewLine;
            fcTooltip = fcTooltip + "Máquina: " + Program.Lic.Maquina;
            cbC.DescriptionText = fcTooltip;
            cbC.TooltipText = fcTooltip;

            ribbonBar.EnableFrameTheme();
            ribbonBar.AllowQuickAccessCustomization = false;
            ribbonBar.AllowMinimize = false;

            axCommandBars.Options.KeyboardCuesShow = XTPKeyboardCuesShow.xtpKeyboardCuesShowWindowsDefault;

            #region Pega a referência do MdiClient existente no MDIContainer

            // The command bars are attached to the MDI client by its window handle, and
            // ShowTabWorkspace then shows the MDI children as tabs.
            foreach (Control control in Controls)
            {
                if (control is MdiClient)
                {
                    axCommandBars.SetMDIClient(control.Handle.ToInt32());
                }
            }

            axCommandBars.ShowTabWorkspace(true);

            #endregion

            // The theme is applied last, after every control exists.
            TemaUtil.SetTema(typeof(TemaOffice2013), axCommandBars);

            #endregion
        }

        /// <summary>
        /// Maintenance (9001151) is enabled in any status other than Iniciado or Parando, so it can
        /// be reached only while processes are neither running nor stopping.
        /// </summary>
        private void atualizarBotoes()
        {
            // Reached only through StatusAtualizou, which is subscribed after fServidor has been
            // created.
            if (fServidor.Status == Processamento.Iniciado || fServidor.Status == Processamento.Parando)
            {
                menuInfo.SetEnabled(9001151, false);
            }
            else
            {
                menuInfo.SetEnabled(9001151, true);
            }
        }

        /// <summary>
        /// Trace by status: Iniciado and Yes sets the flag, terminates the service, tells the
        /// monitor to stop and cancels; Iniciado and No only cancels; Parando warns and cancels;
        /// any other status stops the server, saves alerts, terminates the service and closes. With
        /// no server, closing goes straight to the base class.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (fServidor != null)
            {
                if (fServidor.Status == Processamento.Iniciado)
                {
                    if (MessageBox.Show("Todos os processos serão parados antes do programa ser encerrado! \nTem certeza de que deseja continuar?", "Controle CF-e", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        fServidor.EncerrarAposParar = true;
                        FormAbertura.ShowSplash("Parando processos...");

                        fServidor.TerminarServicoCFe();

                        fMonitor.Parar();
                    }
                    // Canceled even after Yes; the real close comes from TimerClose_Tick once
                    // Status reaches Parado.
                    e.Cancel = true;
                }
                else if (fServidor.Status == Processamento.Parando)
                {
                    MessageBox.Show("Os processos estão sendo finalizados!", "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                }
                else
                {
                    // Reached for Parado or any status other than Iniciado and Parando.
                    fServidor.Parar();
                    fServidor.GravarAlertas();
                }

                // The service is terminated only when the form does close.
                if (!e.Cancel)
                    fServidor.TerminarServicoCFe();
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// After "Yes" on closing, ends the program once the processes have stopped.
        /// </summary>
        private void TimerClose_Tick(object sender, EventArgs e)
        {
            // The designer enables this timer at 500 ms from the start, so it polls twice a second
            // for the whole session but acts only after a Yes in OnClosing set EncerrarAposParar.
            // Close then re-enters OnClosing with status Parado, which takes the last branch and
            // lets the form close.
            if (fServidor != null && fServidor.EncerrarAposParar && fServidor.Status == Processamento.Parado)
            {
                // Stopped before Close so that no later tick repeats the close.
                TimerClose.Stop();
                FormAbertura.HideSplash();
                Close();
            }
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // Replaces the title text set in the designer.
            Text = "Garlavel Controle CF-e";

            FormAbertura.ShowSplash("Configurando tela principal...");

            Rectangle rect = Screen.PrimaryScreen.WorkingArea;

            // Keeps the window inside the primary working area: a form 1000 high on a 768-high
            // working area becomes 748; the width is treated the same way.
            if (this.Height > rect.Height)
                this.Height = rect.Height - 20;
            if (this.Width > rect.Width)
                this.Width = rect.Width - 20;

            // The menu is built here, before OnShown creates the server and monitor.
            criarMenu();
        }
    }
}
