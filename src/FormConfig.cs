/*
 * Builds the server settings dialog. The tree holds menus, on/off switch nodes each tied by name
 * to a bool property of Servidor, and page nodes each showing one ConfigEditor in the right-hand
 * panel. Every editor is created and loaded during construction, and each switch's initial state
 * is read from Servidor by reflection. Selecting a page node shows its editor, and toggling a
 * switch flips it and marks Servidor modified. OK validates only pages whose nodes are attached to
 * the tree, saves them, copies the switch states back into Servidor and calls Servidor.Gravar. Any
 * other close reloads Servidor while keeping its alert list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garlavel.Controls;

namespace Garlavel
{
    /// <summary>
    /// Configuração do servidor: à esquerda a árvore de opções (menus, chaves ligadas às opções do
    /// Servidor e páginas), à direita a página do nó escolhido. OK valida as páginas à vista e
    /// grava; Cancelar relê a configuração da base.
    /// </summary>
    public class FormConfig : FormBase
    {
        #region Nós

        /// <summary>
        /// Node ids: each links a tree node to its entry in fChaves or fPaginas and is the handle
        /// passed to fNos for checking, lookup and the optional group.
        /// </summary>
        private const int CFG_INICIAR_COM_WINDOWS = 1;
        private const int CFG_NAO_GERAR_LOG = 2;
        private const int CFG_GERAR_LOG_CFE = 3;
        private const int CFG_TRABALHAR_SERVICO = 4;
        private const int CFG_SINCRONIZAR_INTERVALO = 10;
        private const int CFG_SINCRONIZAR_AVISO = 11;
        private const int CFG_SINCRONIZAR_AVISO_PAINEL = 12;
        private const int CFG_TRANSMISSAO_INTERVALO = 20;
        private const int CFG_TRANSMISSAO_AVISO_FALHAR = 21;
        private const int CFG_TRANSMISSAO_AVISO_FALHAR_PAINEL = 22;
        private const int CFG_TRANSMISSAO_AVISO_ERRO = 23;
        private const int CFG_TRANSMISSAO_AVISO_ERRO_PAINEL = 24;
        private const int CFG_BACKUP = 30;
        private const int CFG_BACKUP_PAINEL = 31;
        private const int CFG_BACKUP_AVISO = 32;
        private const int CFG_BACKUP_AVISO_PAINEL = 33;
        private const int CFG_FTP = 40;
        private const int CFG_FTP_PAINEL = 41;
        private const int CFG_FTP_AVISO = 42;
        private const int CFG_FTP_AVISO_PAINEL = 43;
        private const int CFG_CERTIFICADO = 50;
        private const int CFG_CERTIFICADO_PAINEL = 51;
        private const int CFG_ENVIO_PADRAO = 60;
        private const int CFG_ENVIO_DIRETO = 61;
        private const int CFG_ENVIO_DIRETO_PAINEL = 62;
        private const int CFG_FUNCIONARIO_MENSAGEM = 63;

        #endregion

        #region Variaveis

        private Servidor fServidor;
        private ConfigNodeManager fNos = new ConfigNodeManager();
        /// <summary>
        /// Cada chave e a opção booleana do Servidor que ela liga.
        /// </summary>
        private Dictionary<int, string> fChaves = new Dictionary<int, string>();
        /// <summary>
        /// Holds every editor created by pagina, keyed by its node id, whether or not its node is
        /// currently in the tree.
        /// </summary>
        private Dictionary<int, ConfigEditor> fPaginas = new Dictionary<int, ConfigEditor>();

        private TreeView treeConfig;
        private Panel panelPagina;
        private AxXtremeSuiteControls.AxPushButton botaoOk;
        private AxXtremeSuiteControls.AxPushButton botaoCancelar;
        private ImageList imageList;

        #endregion

        public FormConfig(Servidor servidor)
        {
            // Must run before montarArvore, which adds editors to panelPagina and nodes to
            // treeConfig.
            InitializeComponent();
            fServidor = servidor;
            montarArvore();
        }

        #region Árvore

        private void montarArvore()
        {
            // Nesting follows the argument lists: nodes passed to chave become its children. Under
            // disk backup, switch 30 holds page 31 and switch 32, and switch 32 in turn holds page
            // 33.
            ConfigNodeMenu geral = fNos.NewMenu("Geral");
            geral.AddNode(chave(CFG_INICIAR_COM_WINDOWS, "Iniciar com o Windows", "IniciarComWindows"));
            geral.AddNode(chave(CFG_NAO_GERAR_LOG, "Não gerar log", "NaoGerarLog"));
            geral.AddNode(chave(CFG_GERAR_LOG_CFE, "Gerar log do CF-e", "GerarLogCFe"));
            geral.AddNode(chave(CFG_TRABALHAR_SERVICO, "Transmitir com o CF-e em serviço", "TrabalharServico"));

            ConfigNodeMenu sincronizar = fNos.NewMenu("Sincronização dos Xmls");
            sincronizar.AddNode(pagina(CFG_SINCRONIZAR_INTERVALO, "Intervalo da sincronização", new ConfigSincronizarIntervaloXMinutos()));
            sincronizar.AddNode(chave(CFG_SINCRONIZAR_AVISO, "Avisar falhas na sincronização", "SincronizarAvisoFalhar",
                pagina(CFG_SINCRONIZAR_AVISO_PAINEL, "Avisos de falha na sincronização", new ConfigSincronizarAvisoFalhar())));

            ConfigNodeMenu transmissao = fNos.NewMenu("Transmissão dos cupons");
            transmissao.AddNode(pagina(CFG_TRANSMISSAO_INTERVALO, "Intervalo da transmissão", new ConfigTransmissaoIntervaloXMinutos()));
            transmissao.AddNode(chave(CFG_TRANSMISSAO_AVISO_FALHAR, "Avisar falhas na transmissão", "TransmissaoAvisoFalhar",
                pagina(CFG_TRANSMISSAO_AVISO_FALHAR_PAINEL, "Avisos de falha na transmissão", new ConfigTransmissaoAvisoFalhar())));
            transmissao.AddNode(chave(CFG_TRANSMISSAO_AVISO_ERRO, "Avisar erros dos cupons", "TransmissaoAvisoErro",
                pagina(CFG_TRANSMISSAO_AVISO_ERRO_PAINEL, "Avisos de erro dos cupons", new ConfigTransmissaoAvisoErro())));

            ConfigNodeMenu backup = fNos.NewMenu("Backup dos Xmls");
            backup.AddNode(chave(CFG_BACKUP, "Backup em disco", "BackupControlar",
                pagina(CFG_BACKUP_PAINEL, "Backup em disco", new ConfigBackupDiscoControlar()),
                chave(CFG_BACKUP_AVISO, "Avisar falhas no backup em disco", "BackupAvisoFalhar",
                    pagina(CFG_BACKUP_AVISO_PAINEL, "Avisos de falha no backup em disco", new ConfigBackupDiscoAvisoFalhar()))));
            backup.AddNode(chave(CFG_FTP, "Backup em FTP", "FtpBackupControlar",
                pagina(CFG_FTP_PAINEL, "Backup em FTP", new ConfigBackupFtpControlar()),
                chave(CFG_FTP_AVISO, "Avisar falhas no backup em FTP", "FtpBackupAvisoFalhar",
                    pagina(CFG_FTP_AVISO_PAINEL, "Avisos de falha no backup em FTP", new ConfigBackupFtpAvisoFalhar()))));

            ConfigNodeMenu certificado = fNos.NewMenu("Certificados");
            certificado.AddNode(chave(CFG_CERTIFICADO, "Avisar o vencimento dos certificados", "CertificadoAvisoValidade",
                pagina(CFG_CERTIFICADO_PAINEL, "Avisos de vencimento", new ConfigCertificadoAvisoValidade())));

            ConfigNodeMenu avisos = fNos.NewMenu("E-mail e mensagens");
            avisos.AddNode(chave(CFG_ENVIO_PADRAO, "Enviar pelo cliente de e-mail padrão", "UsarEnvioPadrao"));
            avisos.AddNode(chave(CFG_ENVIO_DIRETO, "Enviar direto (SMTP)", "UsarEnvioDireto",
                pagina(CFG_ENVIO_DIRETO_PAINEL, "Envio direto (SMTP)", new ConfigUsarEnvioDireto())));
            avisos.AddNode(pagina(CFG_FUNCIONARIO_MENSAGEM, "Remetente das mensagens", new ConfigFuncionarioMensagem()));
            // Only one way of sending e-mail can be on.
            fNos.SetOptionais(new int[] { CFG_ENVIO_PADRAO, CFG_ENVIO_DIRETO });

            treeConfig.Nodes.AddRange(new TreeNode[] { geral, sincronizar, transmissao, backup, certificado, avisos });
            // Each option name must be a public bool property of Servidor; otherwise GetProperty
            // or the cast fails here and the dialog cannot open.
            foreach (KeyValuePair<int, string> item in fChaves)
                fNos.SetChecked(item.Key, (bool)typeof(Servidor).GetProperty(item.Value).GetValue(fServidor, null));
            fNos.Update();
            treeConfig.ExpandAll();
            // Editors start hidden (pagina sets Visible false), and the Geral menu is not a page
            // node, so no page is shown at first.
            treeConfig.SelectedNode = geral;
        }

        /// <summary>
        /// Records which Servidor option the switch stands for. The children are attached before
        /// returning, so calls can be nested to build subtrees.
        /// </summary>
        private ConfigNodeCheck chave(int id, string texto, string opcao, params TreeNode[] filhos)
        {
            ConfigNodeCheck node = fNos.NewCheck(texto, id);
            foreach (TreeNode filho in filhos)
                node.AddNode(filho);
            fChaves[id] = opcao;
            return node;
        }

        private ConfigNodePainel pagina(int id, string texto, ConfigEditor editor)
        {
            // Servidor must be set before Carregar, since the editor loads its values from it. As
            // a result, every page is loaded once when the dialog opens, even pages whose switch
            // is off.
            editor.Servidor = fServidor;
            // This Text also prefixes the page's validation errors when OK is clicked.
            editor.Text = texto;
            editor.Dock = DockStyle.Fill;
            editor.Visible = false;
            panelPagina.Controls.Add(editor);
            editor.Carregar();
            fPaginas[id] = editor;
            return fNos.NewPainel(texto, id);
        }

        /// <summary>
        /// Páginas cujo nó está na árvore, isto é, com as chaves acima delas ligadas.
        /// </summary>
        private IEnumerable<ConfigEditor> paginasVisiveis()
        {
            // A node counts as visible when its TreeView is not null, meaning it is attached to
            // the tree.
            return fPaginas.Where(item => fNos.GetPainelNode(item.Key).TreeView != null).Select(item => item.Value);
        }

        private void alternar(ConfigNodeCheck node)
        {
            // Only turning a switch on calls SetOptional, which applies the optional group set up
            // in montarArvore. Turning one off affects no other node. The new state reaches
            // Servidor only when OK is clicked, yet OnModificou is called on every toggle.
            node.SetChecked(!node.Checked);
            if (node.Checked)
                fNos.SetOptional(node.ID);
            fServidor.OnModificou();
        }

        #endregion

        #region Eventos

        private void treeConfig_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // A non-page node (menu or switch) leaves painel null, so every editor is hidden.
            ConfigNodePainel painel = e.Node as ConfigNodePainel;
            foreach (ConfigEditor editor in fPaginas.Values)
                editor.Visible = painel != null && editor == fPaginas[painel.ID];
        }

        /// <summary>
        /// A chave liga ou desliga com um clique na sua imagem ou com a barra de espaço.
        /// </summary>
        private void treeConfig_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Bounds covers only the node's text, so a click left of it (on the image) toggles; a
            // click on the text only selects.
            if (e.Node is ConfigNodeCheck && e.X < e.Node.Bounds.Left)
                alternar((ConfigNodeCheck)e.Node);
        }

        private void treeConfig_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space && treeConfig.SelectedNode is ConfigNodeCheck)
            {
                alternar((ConfigNodeCheck)treeConfig.SelectedNode);
                // Marking the key handled stops the space from reaching the tree's own key
                // processing.
                e.Handled = true;
            }
        }

        private void botaoOk_ClickEvent(object sender, EventArgs e)
        {
            List<string> erros = new List<string>();
            // Every visible page is validated before any is saved, so a single invalid page saves
            // nothing. Each error is prefixed with the page's Text, as in "Envio direto (SMTP):
            // message".
            foreach (ConfigEditor editor in paginasVisiveis())
            {
                if (!editor.Validar())
                    erros.AddRange(editor.Erros.Select(erro => editor.Text + ": " + erro));
            }
            if (erros.Count > 0)
            {
                MessageBox.Show(string.Join("\n", erros), "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            foreach (ConfigEditor editor in paginasVisiveis())
                editor.Gravar();
            // Switch states are written back through the same property names used to read them,
            // then Servidor.Gravar persists everything.
            foreach (KeyValuePair<int, string> item in fChaves)
                typeof(Servidor).GetProperty(item.Value).SetValue(fServidor, fNos.GetChecked(item.Key), null);
            fServidor.Gravar();
            // Setting DialogResult to OK before Close makes OnFormClosed skip the reload.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void botaoCancelar_ClickEvent(object sender, EventArgs e)
        {
            // Closing from the title bar also arrives at OnFormClosed without OK, so it is undone
            // the same way.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Fechar sem OK desfaz o que as páginas já tenham posto no Servidor; os alertas, que o
        /// Carregar relê da base, ficam como estavam.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                // ToList takes a copy because Carregar refills Servidor; the saved alerts then
                // replace whatever it loaded.
                List<Alerta> alertas = fServidor.Alertas.ToList();
                fServidor.Carregar(false);
                fServidor.Alertas.Clear();
                fServidor.Alertas.AddRange(alertas);
            }
            base.OnFormClosed(e);
        }

        #endregion

        #region Designer

        /// <summary>
        /// As imagens da árvore: 0 e 1 a chave desligada e ligada; as dos menus e páginas ficam
        /// em branco.
        /// </summary>
        private static Image imagem(ButtonState estado)
        {
            // A new 16x16 bitmap starts transparent, so Inactive gives an empty image. Other
            // states draw a flat 14x14 checkbox inset by one pixel.
            Bitmap bitmap = new Bitmap(16, 16);
            if (estado != ButtonState.Inactive)
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    ControlPaint.DrawCheckBox(g, new Rectangle(1, 1, 14, 14), estado | ButtonState.Flat);
            }
            return bitmap;
        }

        /// <summary>
        /// The image list order matters: index 0 is the unchecked box, 1 the checked box, and 2 to
        /// 4 blank images.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeConfig = new TreeView();
            this.panelPagina = new Panel();
            this.imageList = new ImageList();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.Images.Add(imagem(ButtonState.Normal));
            this.imageList.Images.Add(imagem(ButtonState.Checked));
            this.imageList.Images.Add(imagem(ButtonState.Inactive));
            this.imageList.Images.Add(imagem(ButtonState.Inactive));
            this.imageList.Images.Add(imagem(ButtonState.Inactive));
            // 
            // treeConfig
            // 
            this.treeConfig.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.treeConfig.HideSelection = false;
            this.treeConfig.ImageList = this.imageList;
            this.treeConfig.Location = new Point(8, 8);
            this.treeConfig.Name = "treeConfig";
            this.treeConfig.Size = new Size(270, 400);
            this.treeConfig.TabIndex = 0;
            this.treeConfig.AfterSelect += new TreeViewEventHandler(this.treeConfig_AfterSelect);
            this.treeConfig.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.treeConfig_NodeMouseClick);
            this.treeConfig.KeyDown += new KeyEventHandler(this.treeConfig_KeyDown);
            // 
            // panelPagina
            // 
            this.panelPagina.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelPagina.Location = new Point(286, 8);
            this.panelPagina.Name = "panelPagina";
            this.panelPagina.Size = new Size(500, 400);
            this.panelPagina.TabIndex = 1;
            this.botaoOk = botao("botaoOk", "OK", 582, 418, 99, this.botaoOk_ClickEvent);
            this.botaoOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.botaoCancelar = botao("botaoCancelar", "Cancelar", 687, 418, 99, this.botaoCancelar_ClickEvent);
            this.botaoCancelar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // 
            // FormConfig
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(794, 449);
            this.Controls.Add(this.treeConfig);
            this.Controls.Add(this.panelPagina);
            this.Controls.Add(this.botaoOk);
            this.Controls.Add(this.botaoCancelar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormConfig";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Configuração";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
