/*
 * Builds a toolbar, popup menus, labels and status-bar panes on an XtremeCommandBars ActiveX host
 * and turns their clicks into one Execute event that carries a numeric ID. The full MenuInfo
 * constructor stores the host, creates the "Standard" toolbar in ConfigurarMenu and hooks the
 * host's Execute and the status bar's PaneClick. Every overload that takes no explicit bar then
 * adds to that toolbar. The integer constants are those IDs: callers pass one when adding a
 * control or pane and compare MenuInfoEventArgs.IconeID against them in a handler. The Set/Get
 * helpers find controls again by the same ID through FindControl, so the ID is the only key
 * linking a control's creation to later changes of its state.
 */
using System;

namespace Garlavel
{
    /// <summary>
    /// Event data for MenuInfo.Execute, holding only the ID of the clicked control or status pane;
    /// it is read-only once built.
    /// </summary>
    public class MenuInfoEventArgs : EventArgs
    {
        private int fIconeID;
        /// <summary>
        /// Takes the ID straight from the clicked control's or pane's Id, so it equals the number
        /// given when that item was added.
        /// </summary>
        public MenuInfoEventArgs(int iconeID)
        {
            fIconeID = iconeID;
        }

        /// <summary>
        /// Compare this against the MenuInfo constants to pick the action; no caption, parameter or
        /// control reference travels with it.
        /// </summary>
        public int IconeID
        {
            get { return fIconeID; }
        }
    }

    /// <summary>
    /// Holds the ID constants and a wrapper around one command bars host and its "Standard"
    /// toolbar. Being const, each value is copied into calling code when it is compiled, so
    /// changing a number needs those callers rebuilt too.
    /// </summary>
    public class MenuInfo
    {
        /// <summary>
        /// Sits in its own range above the small IDs, so it cannot meet any of the lower constants
        /// in this class.
        /// </summary>
        public const int ID_LogoPrincipal = 1200;

        // Arquivo
        public const int Cad_Novo = 1;
        /// <summary>
        /// Within one host an ID should stay unique, because FindControl returns a single control
        /// for it and the Execute handler sees only the number.
        /// </summary>
        public const int Cad_Cancelar = 2;
        public const int Cad_Gravar = 3;
        public const int Cad_Deletar = 4;
        public const int Cad_Listar = 5;
        public const int Cad_Selecionar = 6;
        public const int Cad_OffLine = 7;
        public const int Cad_Fotografia = 8;
        /// <summary>
        /// Values inside each group are not in sequence; new IDs must be checked against the whole
        /// class, not just the group's neighbours.
        /// </summary>
        public const int Cad_Rapido_Pes_Fisica = 190;
        public const int Cad_Permissoes = 9;
        public const int Cad_Expandir = 10;
        public const int Cad_Minimizar = 11;
        public const int Cad_Editar = 12;
        public const int Cad_Pesquisa = 14;
        public const int Cad_Copiar = 124;
        public const int Cad_Limpar = 164;
        public const int Cad_Distribuir = 178;
        public const int Cad_Contrato = 13;

        public const int Cad_TrocarCliente = 168;
        public const int Cad_TrocarFornecedor = 173;
        public const int Cad_TrocarFuncionario = 222;

        public const int Cad_NFE = 15;
        public const int Cad_NFE_ChaveAcesso = 69;
        public const int Cad_NFE_Consultar = 18;
        public const int Cad_NFE_Cancelar = 16;
        public const int Cad_NFE_Inutilizar = 66;
        public const int Cad_NFE_Danfe = 89;
        public const int Cad_NFE_Enviar = 17;
        public const int Cad_NFE_Salvar_TXT = 68;
        public const int Cad_NFE_EMail = 19;
        public const int Cad_NFE_CartaCorrecao = 205;
        public const int Cad_NFE_Manifestacao = 226;

        public const int Ope_Cabecalho = 20;
        public const int Ope_Produtos = 21;
        public const int Ope_Pagamentos = 22;
        public const int Ope_Parcelas = 64;
        public const int Ope_Carregar = 23;
        public const int Ope_Salvar = 24;
        public const int Ope_Coletor = 25;
        public const int Ope_Orcamentos = 26;
        public const int Ope_Devolucao = 169;
        public const int Ope_Desmembrar = 180;
        public const int Ope_Notas = 27;
        public const int Ope_NotasDiferenca = 179;
        public const int Ope_Simix = 192;
        public const int Ope_OS = 155;
        public const int Ope_Pedidos = 28;
        public const int Ope_Trocas = 29;
        public const int Ope_Retornos = 30;
        public const int Ope_Recebimento = 31;
        public const int Ope_Ajuste = 32;
        public const int Ope_Retirada = 33;
        public const int Ope_Compensacao = 34;
        public const int Ope_ProdutoIndividual = 35;
        public const int Ope_Clientes = 36;
        public const int Ope_Fornecedores = 37;
        public const int Ope_ImprimirEtiquetas = 38;
        public const int Ope_FilaEtiquetas = 39;
        public const int Ope_Selecao = 65;
        public const int Ope_MarcarTodos = 41;
        public const int Ope_DesmarcarTodos = 42;
        public const int Ope_InverterMarcacao = 43;
        public const int Ope_ListaPrecos = 44;
        public const int Ope_Layout = 45;
        public const int Ope_Preco = 177;
        public const int Ope_PrecoVenda = 46;
        public const int Ope_PrecoCompra = 47;
        public const int Ope_PrecoCusto = 48;
        public const int Ope_PrecoWeb = 49;
        public const int Ope_Tabelas = 50;
        public const int Ope_Manutencao = 51;
        public const int Ope_Reajustes = 52;
        public const int Ope_Sincronizar = 175;
        public const int Ope_Composicao = 53;
        public const int Ope_Manufatura = 54;
        public const int Ope_Insuficiencia = 55;
        public const int Ope_ConsultaComposicao = 56;
        public const int Ope_Mostrar = 57;
        public const int Ope_Contagem = 58;
        public const int Ope_ContagemTotalParcial = 59;
        public const int Ope_Relatorio = 60;
        public const int Ope_Historico = 61;
        public const int Ope_Importar = 62;
        /// <summary>
        /// Ope_ImportarMovimentos and Ope_Status below both hold 40, so a handler receiving 40
        /// cannot tell them apart and FindControl(40) returns only one control.
        /// </summary>
        public const int Ope_ImportarMovimentos = 40;
        public const int Ope_Status = 40;
        public const int Ope_Exportar = 63;
        public const int Ope_ImportarCAD = 127;
        public const int Ope_EnviarMensagem = 128;
        public const int Ope_ReceberMensagem = 129;
        public const int Ope_Atualizar = 130;
        public const int Ope_Bloquear = 131;

        public const int Ope_SituacoesOS = 156;
        public const int Ope_HistoricoSituacoesOS = 158;
        public const int Ope_ObjetosOS = 157;
        public const int Ope_GarantiasOS = 159;
        public const int Ope_Garantia_Fabrica = 161;
        public const int Ope_Garantia_Servico = 162;
        public const int Ope_Garantia_Outras = 163;

        public const int Ope_Auditoria = 185;
        public const int Ope_ManutReducaoZ = 204;

        // Consulta
        public const int Con_ConsultaPersonalizada = 176;
        public const int Con_Selecao = 70;
        public const int Con_Resultado = 71;
        public const int Con_Grafico = 72;
        public const int Con_Resumo = 73;
        public const int Con_Imprimir = 74;
        public const int Con_ImprimirPadrao = 88;
        public const int Con_ImprimirOS = 160;
        public const int Con_ImprimirCliente = 209;
        public const int Con_ImprimirProducao = 228;
        public const int Con_ImprimirRelatorio = 231;
        public const int Con_Romaneio = 75;
        public const int Con_ReimprimirNF = 76;
        public const int Con_ExportarGenerico = 171;
        public const int Con_Exportar = 77;
        public const int Con_Html = 83;
        public const int Con_Excel = 84;
        public const int Con_Word = 85;
        public const int Con_Outlook = 86;
        public const int Con_Texto = 110;
        public const int Con_ExportaListaPreco = 227;

        public const int Con_Selecionados = 132;
        public const int Con_Todos = 133;

        public const int Con_FiltrarSelecao = 78;
        public const int Con_GerarPedido = 79;
        public const int Con_GerarPDO = 111;
        public const int Con_GerarEtiquetas = 80;
        public const int Con_Inativar = 81;
        public const int Con_Encerrar = 82;
        public const int Con_Desfazer = 67;
        public const int Con_Opcoes = 87;
        /// <summary>
        /// Con_OpcoesRetrato (200) and Con_OpcoesPaisagem (201) hold the same numbers as
        /// Format_TamanhoFonte and Format_Cor, so controls added with both sets on one host share
        /// IDs.
        /// </summary>
        public const int Con_OpcoesRetrato = 200;
        public const int Con_OpcoesPaisagem = 201;
        public const int Con_OpcoesBarra2D = 210;
        public const int Con_OpcoesBarra3D = 211;
        public const int Con_OpcoesLinha = 212;
        public const int Con_OpcoesPizza2D = 213;
        public const int Con_OpcoesPizza3D = 214;
        public const int Con_Legenda = 250;

        public const int Con_PeriodoDia = 183;
        public const int Con_PeriodoMes = 181;
        public const int Con_PeriodoTodos = 182;

        // Financeiro
        public const int Fin_LancamentoMovBanc = 90;
        public const int Fin_TransferenciaMovBanc = 109;
        public const int Fin_Previsoes = 117;
        public const int Fin_Agendar = 91;
        public const int Fin_PorEspecie = 93;
        public const int Fin_PorVendedor = 94;
        public const int Fin_Diario = 95;
        public const int Fin_Titulos = 125;
        public const int Fin_Recibo = 97;
        public const int Fin_Bloquetos = 96;
        public const int Fin_MensagemBloquetos = 126;
        public const int Fin_BaixarFluxo = 98;
        public const int Fin_BaixarCaderno = 151;
        public const int Fin_BaixarTitulo = 100;
        public const int Fin_BaixarParcelas = 101;
        public const int Fin_Renegociacao = 102;
        public const int Fin_EditarCheques = 150;
        public const int Fin_Retorno = 99;
        public const int Fin_LerAquivo = 112;
        public const int Fin_Liquidados = 113;
        public const int Fin_Aceitos = 114;
        public const int Fin_Recusados = 115;
        public const int Fin_Outros = 116;
        public const int Fin_Extrato = 103;
        public const int Fin_Imprimir_TodoCaderno = 106;
        public const int Fin_Imprimir_TodoCadernoClientesAtrasados = 92;
        public const int Fin_Imprimir_DebitoClienteSelecionado = 118;
        public const int Fin_Imprimir_DebitosSelecionadosCliente = 119;
        public const int Fin_ExtratoFornecedor = 120;
        public const int Fin_ExtratoProduto = 121;
        public const int Fin_AlterarVencimento = 104;
        public const int Fin_AlterarObs = 221;
        public const int Fin_GerarCartas = 105;
        public const int Fin_Conciliar = 107;
        public const int Fin_Fechamento = 108;
        public const int Fin_AVista = 122;
        public const int Fin_APrazo = 123;



        // Configurações
        public const int Cfg_ExportarArquivoMorto = 134;
        public const int Cfg_ImportarArquivoMorto = 135;
        public const int Cfg_AlterarCampos = 136;
        public const int Cfg_AlterarDesconto = 137;
        public const int Cfg_Configuracao = 139;
        public const int Cfg_Inadimplencia = 140;
        public const int Cfg_Debitos = 141;
        public const int Cfg_CFOP = 170;
        public const int Cfg_CSOSN = 184;
        public const int Cfg_Todos = 138;
        public const int Cfg_Geral = 142;
        public const int Cfg_SolicitaSenha = 143;
        public const int Cfg_Troco = 144;
        public const int Cfg_Balancas = 145;
        public const int Cfg_Filiais = 146;
        public const int Cfg_TabelaPrecos = 147;
        public const int Cfg_ContasBancarias = 148;
        public const int Cfg_ExportarCfg = 149;
        public const int Cfg_Backup = 165;

        // PDV Sistema de Manipulação
        public const int PDV_ModoOperacao = 152;
        public const int PDV_Propaganda = 153;
        public const int PDV_Visualizacao = 154;

        //PDV Tela Principal
        public const int PDVp_Help = 10001;
        public const int PDVp_NovoVendedor = 10002;
        public const int PDVp_Configuracao = 10014;

        public const int PDVp_Sangria = 10012;
        public const int PDVp_Suprimento = 10013;

        public const int PDVp_CadClientes = 10006;
        public const int PDVp_Bloquetos = 10008;

        public const int PDVp_Troca = 10016;
        public const int PDVp_AlterarSenhaMestre = 10015;

        public const int PDVp_ImportarDados = 10003;
        public const int PDVp_ExportarDados = 10004;
        public const int PDVp_LimparDados = 10005;

        public const int PDVp_AlteracaoPreco = 10017;

        public const int PDVp_ComandosFiscais = 10009;
        public const int PDVp_PosicaoCaixa = 10010;
        public const int PDVp_AbrirGaveta = 10011;

        public const int PDVp_HistoricoCompras = 10018;
        public const int PDVp_FuncoesADM = 10019;
        public const int PDVp_PagtoContas = 10020;

        public const int PDVp_RecargaCelular = 10033;
        public const int PDVp_ChequeAvulso = 10021;

        public const int PDVp_EnviarMensagem = 10022;
        public const int PDVp_ReceberMensagem = 10023;
        public const int PDVp_Aguarde = 10024;

        public const int PDVp_Credito = 10025;
        public const int PDVp_ValePresente = 10030;
        public const int PDVp_AtualizarGPO = 10026;

        public const int PDVp_Vasilhames = 10027;

        public const int PDVp_Tick_Est_Conf = 10028;
        public const int PDVp_Tick_Est_Valid = 10029;

        public const int PDVp_PDOOffLine_AtualizaBase = 10031;
        public const int PDVp_PDOOffLine_EnviarOrcamentos = 10032;

        public const int PDVp_CompactarReparar = 10034;

        public const int PDVp_transmitir_CFe = 10035;

        // Demonstração
        public const int Ope_ProrrogarTEF = 166;
        public const int Ope_TrocarLicenca = 167;
        public const int Ope_Certificados = 172;
        public const int Ope_Demonstracao = 174;

        // Licenças
        public const int Ope_Licencas = 218;
        public const int Ope_LicencasDeletadas = 191;
        public const int Ope_LicencasLiberadas = 219;
        public const int Ope_LicencasContraSenha = 229;
        public const int Ope_LicencasPeloHD = 230;
        public const int Ope_ManutencaoBase = 220;


        // HelpDesk
        public const int HelpDesk_Atendimento = 189;
        public const int HelpDesk_NovoAtendimento = 186;
        public const int HelpDesk_NovoAviso = 187;
        public const int HelpDesk_BuscarAtendimento = 188;
        public const int HelpDesk_NovaArvore = 215;
        public const int HelpDesk_NovaPasta = 216;
        public const int HelpDesk_NovoDocumento = 217;

        // Formatação
        public const int Format_Negrito = 193;
        public const int Format_Italico = 194;
        public const int Format_Sublinhado = 195;
        public const int Format_Tachado = 202;
        public const int Format_AlinharEsquerda = 196;
        public const int Format_AlinharCentro = 197;
        public const int Format_AlinharDireita = 198;
        public const int Format_Fonte = 199;
        /// <summary>
        /// Same value as Con_OpcoesRetrato; the ID alone does not separate a font-size click from
        /// that option.
        /// </summary>
        public const int Format_TamanhoFonte = 200;
        /// <summary>
        /// Same value as Con_OpcoesPaisagem, with the same effect on handlers and FindControl.
        /// </summary>
        public const int Format_Cor = 201;
        public const int Format_Imagem = 203;

        // Ícones de Menssagens
        public const int Men_Exclamacao = 206;
        public const int Men_Critico = 207;
        public const int Men_Informacao = 208;



        // SuperTrib
        public const int SuperTrib_Consultar = 223;
        public const int SuperTrib_Historico = 224;
        public const int SuperTrib_Configurar = 225;

        // PDV Tela de Resposta
        public const int RespostaTexto = 5000;
        public const int RespostaTexto1 = 5001;
        public const int RespostaTexto2 = 5002;

        // Opções Consulta
        public const int Con_MostrarOQue1 = 237;
        public const int Con_MostrarOQue2 = 238;

        // Textos de tooltip de menu
        public const string msgTIPSelecaoConsulta = "Seleções da Consulta";
        public const string msgTIPResultadoConsulta = "Resultado da Consulta";
        public const string msgTIPImprimirConsulta = "Imprimir Consulta";
        public const string msgTIPExportarConsulta = "Exportar Dados da Consulta";
        public const string msgTIPFiltrarConsulta = "Filtrar Consulta";

        /// <summary>
        /// Raised for toolbar or popup control clicks and for status pane clicks alike; subscribers
        /// receive this MenuInfo as sender and the item's ID in the args.
        /// </summary>
        public event EventHandler<MenuInfoEventArgs> Execute;

        /// <summary>
        /// Set only by the full constructor. After the parameterless constructor it stays null, and
        /// FindControl, the Set/Get helpers and the popup and toolbar helpers then throw.
        /// </summary>
        private AxXtremeCommandBars.AxCommandBars fAxCommandBars;
        /// <summary>
        /// The "Standard" toolbar created in ConfigurarMenu; the overloads without a CommandBar
        /// argument and AddRibbonBar all add to it.
        /// </summary>
        private XtremeCommandBars.CommandBar fCommandBar;

        /// <summary>
        /// Leaves both fields null, so only the constants and the Execute event are usable on an
        /// instance built this way.
        /// </summary>
        public MenuInfo()
        {
        }

        /// <summary>
        /// Keeps the command bars, gives them the icons, sets the "Standard" bar up and routes the
        /// clicks of controls and status panes to Execute. The built-in menu bar stays hidden
        /// (ConfigurarMenu), whatever mostrarMenu says.
        /// </summary>
        public MenuInfo(AxXtremeCommandBars.AxCommandBars axCommandBars, XtremeCommandBars.ImageManagerIcons icons, bool mostrarMenu, XtremeCommandBars.XTPBarPosition position, bool mostrarTextoAbaixo)
        {
            // The host must be stored before ConfigurarMenu runs, since that method reads it to
            // create the toolbar.
            fAxCommandBars = axCommandBars;
            fAxCommandBars.Icons = icons;
            ConfigurarMenu(position, mostrarTextoAbaixo);
            // Handlers are attached after the toolbar exists; clicks on controls added later still
            // arrive, because the host raises Execute for any control it owns.
            fAxCommandBars.Execute += fAxCommandBars_Execute;
            fAxCommandBars.StatusBar.PaneClick += StatusBar_PaneClick;
        }
        /// <summary>
        /// A pane's Id is the iconeID passed to AdicionarPane, so pane clicks reach subscribers in
        /// the same form as button clicks.
        /// </summary>
        private void StatusBar_PaneClick(XtremeCommandBars.StatusBarPane Pane)
        {
            // With no subscriber the click is dropped silently; nothing is queued for handlers
            // attached later.
            if (Execute != null)
            {
                Execute(this, new MenuInfoEventArgs(Pane.Id));
            }
        }

        /// <summary>
        /// Forwards the Id of the control from the host's event, so popup items added with
        /// AdicionarControleDoPopUp also arrive here.
        /// </summary>
        private void fAxCommandBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            if (Execute != null)
            {
                Execute(this, new MenuInfoEventArgs(e.control.Id));
            }
        }

        /// <summary>
        /// Null until the full constructor has run.
        /// </summary>
        public XtremeCommandBars.CommandBar CommandBar
        {
            get { return fCommandBar; }
        }
        /// <summary>
        /// Type.Missing passes the other COM optional arguments as omitted, so only iconeID narrows
        /// the search. Callers in this class treat a null result as "no such control".
        /// </summary>
        public XtremeCommandBars.CommandBarControl FindControl(int iconeID)
        {
            return fAxCommandBars.FindControl(Type.Missing, iconeID, Type.Missing, true);
        }
        /// <summary>
        /// Convenience overload that puts the button on the "Standard" toolbar; unlike the other
        /// overload, visible has no default here.
        /// </summary>
        public XtremeCommandBars.CommandBarControl AdicionarControle(int iconeID, string caption, string toolTip, bool visible, bool iniciarGrupo = false, bool alinharDireita = false)
        {
            return AdicionarControle(fCommandBar, iconeID, caption, toolTip, visible, iniciarGrupo, alinharDireita);
        }
        /// <summary>
        /// Adds a plain button whose Id is iconeID; that Id is what Execute later reports when the
        /// button is clicked.
        /// </summary>
        public XtremeCommandBars.CommandBarControl AdicionarControle(XtremeCommandBars.CommandBar commandBars, int iconeID, string caption, string toolTip, bool visible = true, bool iniciarGrupo = false, bool alinharDireita = false)
        {
            XtremeCommandBars.CommandBarControl controle;
            controle = commandBars.Controls.Add(XtremeCommandBars.XTPControlType.xtpControlButton, iconeID, caption);
            // Buttons get TooltipText, while popups and popup items below get DescriptionText
            // instead, which the tooltip context shows alongside the title.
            controle.TooltipText = toolTip;
            controle.Visible = visible;
            controle.BeginGroup = iniciarGrupo;
            // Flags is assigned, not combined, so any flags set on the control before this are
            // replaced; on a new control that leaves only right alignment.
            if (alinharDireita)
                controle.Flags = XtremeCommandBars.XTPControlFlags.xtpFlagRightAlign;
            return controle;
        }
        /// <summary>
        /// Same as the button overload but for a label, and it also targets the "Standard" toolbar.
        /// </summary>
        public XtremeCommandBars.CommandBarControl AdicionarRotulo(int iconeID, string caption, string toolTip, bool visible, bool iniciarGrupo = false, bool alinharDireita = false)
        {
            return AdicionarRotulo(fCommandBar, iconeID, caption, toolTip, visible, iniciarGrupo, alinharDireita);
        }
        /// <summary>
        /// Adds a label-type control with the same ID, tooltip, visibility, group and alignment
        /// handling as AdicionarControle.
        /// </summary>
        public XtremeCommandBars.CommandBarControl AdicionarRotulo(XtremeCommandBars.CommandBar commandBars, int iconeID, string caption, string toolTip, bool visible = true, bool iniciarGrupo = false, bool alinharDireita = false)
        {
            XtremeCommandBars.CommandBarControl controle;
            controle = commandBars.Controls.Add(XtremeCommandBars.XTPControlType.xtpControlLabel, iconeID, caption);
            controle.TooltipText = toolTip;
            controle.Visible = visible;
            controle.BeginGroup = iniciarGrupo;
            if (alinharDireita)
                controle.Flags = XtremeCommandBars.XTPControlFlags.xtpFlagRightAlign;
            return controle;
        }

        /// <summary>
        /// commandBars must be a popup control, for example one returned by AdicionarPopUp, because
        /// the item goes into that control's own CommandBar.
        /// </summary>
        public XtremeCommandBars.CommandBarControl AdicionarControleDoPopUp(XtremeCommandBars.CommandBarControl commandBars, int iconeID, string caption, string toolTip, bool visible, bool iniciarGrupo = false, string parametro = null)
        {
            XtremeCommandBars.CommandBarControl controle;
            controle = commandBars.CommandBar.Controls.Add(XtremeCommandBars.XTPControlType.xtpControlButton, iconeID, caption);
            controle.DescriptionText = toolTip;
            controle.Visible = visible;
            controle.BeginGroup = iniciarGrupo;
            // MenuInfoEventArgs carries only the ID, so a handler that needs this string has to
            // read Parameter from the control itself, for example through FindControl.
            controle.Parameter = parametro;
            return controle;
        }

        /// <summary>
        /// A missing ID is ignored without error, so a typo in iconeID shows up only as a state
        /// that never changes.
        /// </summary>
        public void SetChecked(int iconeID, bool checkedValue)
        {
            XtremeCommandBars.CommandBarControl controle;

            controle = FindControl(iconeID);
            if (controle != null)
            {
                controle.Checked = checkedValue;
            }
        }
        /// <summary>
        /// Returns false both for an unchecked control and for an ID that is not found, so the
        /// result cannot prove the control exists.
        /// </summary>
        public bool GetChecked(int iconeID)
        {
            XtremeCommandBars.CommandBarControl controle;

            controle = FindControl(iconeID);
            return (controle != null) && controle.Checked;
        }
        /// <summary>
        /// Like SetChecked, this does nothing when no control has the ID.
        /// </summary>
        public void SetEnabled(int iconeID, bool enableValue)
        {
            XtremeCommandBars.CommandBarControl controle;

            controle = FindControl(iconeID);
            if (controle != null)
            {
                controle.Enabled = enableValue;
            }
        }
        /// <summary>
        /// False also covers a missing control, the same way GetChecked does.
        /// </summary>
        public bool GetEnabled(int iconeID)
        {
            XtremeCommandBars.CommandBarControl controle;

            controle = FindControl(iconeID);
            return (controle != null) && controle.Enabled;
        }
        /// <summary>
        /// The value sets Visible despite the parameter's name; an unknown ID is skipped.
        /// </summary>
        public void SetVisible(int iconeID, bool enableValue)
        {
            XtremeCommandBars.CommandBarControl controle;

            controle = FindControl(iconeID);
            if (controle != null)
            {
                controle.Visible = enableValue;
            }
        }
        /// <summary>
        /// False for a hidden control and for an ID not found alike.
        /// </summary>
        public bool GetVisible(int iconeID)
        {
            XtremeCommandBars.CommandBarControl controle;

            controle = FindControl(iconeID);
            return (controle != null) && controle.Visible;
        }
        /// <summary>
        /// Adds the popup to the "Standard" toolbar; fill it afterwards with
        /// AdicionarControleDoPopUp.
        /// </summary>
        public XtremeCommandBars.CommandBarControl AdicionarPopUp(int iconeID, string caption, string toolTip, bool visible, bool iniciarGrupo = false)
        {
            return AdicionarPopUp(fCommandBar, iconeID, caption, toolTip, visible, iniciarGrupo);
        }
        /// <summary>
        /// The popup is drawn with both icon and caption, whatever style its target bar would give
        /// buttons by default.
        /// </summary>
        public XtremeCommandBars.CommandBarControl AdicionarPopUp(XtremeCommandBars.CommandBar commandBars, int iconeID, string caption, string toolTip, bool visible, bool iniciarGrupo = false)
        {
            XtremeCommandBars.CommandBarControl controle;
            controle = commandBars.Controls.Add(XtremeCommandBars.XTPControlType.xtpControlPopup, iconeID, caption);
            controle.DescriptionText = toolTip;
            controle.Style = XtremeCommandBars.XTPButtonStyle.xtpButtonIconAndCaption;
            controle.Visible = visible;
            controle.BeginGroup = iniciarGrupo;
            return controle;
        }

        /// <summary>
        /// Called once from the full constructor, which always passes both arguments, so the
        /// defaults here are not what takes effect.
        /// </summary>
        private void ConfigurarMenu(XtremeCommandBars.XTPBarPosition position = XtremeCommandBars.XTPBarPosition.xtpBarTop, bool mostrarTextoAbaixo = true)
        {
            XtremeCommandBars.CommandBar commandBar;

            // Tooltip settings go on the host's shared context, so they apply to every control and
            // popup added through this class.
            XtremeCommandBars.ToolTipContext ToolTip = fAxCommandBars.ToolTipContext;
            // ShowTitleAndDescription is what lets the DescriptionText set on popups and popup
            // items appear next to the caption.
            ToolTip.Style = XtremeCommandBars.XTPToolTipStyle.xtpToolTipOffice2013;
            ToolTip.ShowTitleAndDescription(true, XtremeCommandBars.XTPToolTipIcon.xtpToolTipIconWarning);
            ToolTip.SetMargin(2, 2, 2, 2);
            ToolTip.MaxTipWidth = 500;
            ToolTip.ShowShadow = true;

            // The theme comes from TemaUtil.Atual when the menu is built, so later theme changes
            // are not picked up by this host unless set again.
            fAxCommandBars.VisualTheme = TemaUtil.Atual.VisualTheme;
            fAxCommandBars.ActiveMenuBar.Visible = false;
            // With this off, the toolbar's expand button is not shown all the time.
            fAxCommandBars.Options.ShowExpandButtonAlways = false;

            // Creates the toolbar that every overload without an explicit bar uses; it must exist
            // before any of those overloads is called.
            commandBar = fAxCommandBars.Add("Standard", position);
            fCommandBar = commandBar;
            commandBar.ShowTextBelowIcons = mostrarTextoAbaixo;
            // Icons are drawn at 16 by 16 regardless of the sizes held in the image manager given
            // to the constructor.
            commandBar.SetIconSize(16, 16);
            commandBar.EnableDocking(XtremeCommandBars.XTPToolBarFlags.xtpFlagHideWrap | XtremeCommandBars.XTPToolBarFlags.xtpFlagStretched);
            // The user cannot close this toolbar, so buttons added to it stay reachable.
            commandBar.Closeable = false;
        }
        /// <summary>
        /// Asks the host owning the "Standard" toolbar for a new ribbon bar; it throws if the full
        /// constructor was not used.
        /// </summary>
        public XtremeCommandBars.RibbonBar AddRibbonBar(string name)
        {
            return fCommandBar.CommandBars.AddRibbonBar(name);
        }
        /// <summary>
        /// Adds a status-bar pane whose Id, and so the ID raised by PaneClick, is iconeID.
        /// </summary>
        public void AdicionarPane(XtremeCommandBars.StatusBar statusBar, int iconeID, bool botao, string text = "", string toolTip = "")
        {
            XtremeCommandBars.StatusBarPane pane;

            pane = statusBar.AddPane(iconeID);
            // The same number picks the pane's icon, so iconeID must also be a valid icon index in
            // the image manager given to the constructor.
            pane.IconIndex = iconeID;
            // botao is copied straight to the pane's Button property.
            pane.Button = botao;
            pane.ToolTip = toolTip;
            pane.Text = text;
            pane.Width = 0;
        }
    }
}
