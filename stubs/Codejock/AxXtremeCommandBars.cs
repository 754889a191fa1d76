// Stand-in for the Codejock Xtreme CommandBars ActiveX control (AxXtremeCommandBars). The command
// bars are shown with WinForms strips in the form that holds the control: the ribbon's system
// menu, tabs and quick-access controls in a menu strip, the groups and buttons of the selected tab
// (and the controls of other visible bars) in a tool strip, the status panes in a status strip.
// A click raises Execute with the control, unless it is disabled (panes raise StatusBar.PaneClick).
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using XtremeCommandBars;

namespace AxXtremeCommandBars
{
    public class _DCommandBarsEvents_ExecuteEvent
    {
        public CommandBarControl control;

        public _DCommandBarsEvents_ExecuteEvent(CommandBarControl control)
        {
            this.control = control;
        }
    }

    public delegate void _DCommandBarsEvents_ExecuteEventHandler(object sender, _DCommandBarsEvents_ExecuteEvent e);

    public class AxImageManager : Control, ISupportInitialize
    {
        public AxImageManager()
        {
            Icons = new ImageManagerIcons();
        }

        public AxHost.State OcxState { get; set; }
        public ImageManagerIcons Icons { get; private set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class AxCommandBars : Control, ISupportInitialize
    {
        private readonly List<CommandBar> fBarras = new List<CommandBar>();
        private readonly CommandBar fMenuBar;
        private RibbonBar fRibbon;
        private int fAba;
        private MenuStrip fMenu;
        private ToolStrip fBarra;
        private StatusStrip fStatus;

        public AxCommandBars()
        {
            Options = new CommandBarsOptions();
            ToolTipContext = new ToolTipContext();
            PaintManager = new PaintManager();
            StatusBar = new XtremeCommandBars.StatusBar(this);
            fMenuBar = new CommandBar(this);
        }

        public event _DCommandBarsEvents_ExecuteEventHandler Execute;

        public AxHost.State OcxState { get; set; }
        public CommandBarsOptions Options { get; private set; }
        public ToolTipContext ToolTipContext { get; private set; }
        public PaintManager PaintManager { get; private set; }
        public XtremeCommandBars.StatusBar StatusBar { get; private set; }
        public XTPVisualTheme VisualTheme { get; set; }
        public ImageManagerIcons Icons { get; set; }

        /// <summary>
        /// The ribbon once there is one, else the plain menu bar.
        /// </summary>
        public CommandBar ActiveMenuBar
        {
            get { return (CommandBar)fRibbon ?? fMenuBar; }
        }

        /// <summary>
        /// The name and position are ignored here, and every added bar feeds the same tool strip,
        /// unlike Codejock, where they name the bar and choose where it docks.
        /// </summary>
        public CommandBar Add(string nome, XTPBarPosition posicao)
        {
            CommandBar barra = new CommandBar(this);
            fBarras.Add(barra);
            Mudou();
            return barra;
        }

        public RibbonBar AddRibbonBar(string nome)
        {
            fRibbon = new RibbonBar(this);
            Mudou();
            return fRibbon;
        }

        public CommandBar CreateCommandBar(string classe)
        {
            return new CommandBar(this);
        }

        /// <summary>
        /// The special controls (markup label, hyperlink, caption, bitmap) show as labels.
        /// </summary>
        public CommandBarControl CreateCommandBarControl(string classe)
        {
            return new CommandBarControl(this) { Tipo = XTPControlType.xtpControlLabel };
        }

        /// <summary>
        /// The first control with the id, through the pop-ups.
        /// </summary>
        public CommandBarControl FindControl(object tipo, int id, object visivel, bool recursivo)
        {
            // Only the id is used here: the type, visibility and recursion arguments are ignored
            // and pop-ups are always searched, whereas in Codejock pop-ups are searched only when
            // recursive is true.
            return todos().FirstOrDefault(controle => controle.Id == id);
        }

        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>
        /// These calls do nothing in this stub, whereas in Codejock they attach the MDI client, the
        /// tab workspace and the Office 2007 frame.
        /// </summary>
        public void SetMDIClient(int handle) { }
        public void ShowTabWorkspace(bool mostrar) { }
        public void EnableOffice2007Frame(bool habilitar) { }
        public void AllowFrameTransparency(bool permitir) { }
        public void EnableOffice2007FrameHandle(int handle) { }
        public void DisableOffice2007FrameHandle(int handle) { }

        public void RecalcLayout()
        {
            Mudou();
        }

        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);
            Mudou();
        }

        private IEnumerable<CommandBarControl> todos()
        {
            List<IEnumerable<CommandBarControl>> listas = new List<IEnumerable<CommandBarControl>>();
            if (fRibbon != null)
            {
                if (fRibbon.SystemButton != null)
                    listas.Add(new[] { fRibbon.SystemButton });
                listas.AddRange(fRibbon.Tabs.SelectMany(tab => tab.Groups).Select(grupo => (IEnumerable<CommandBarControl>)grupo.Controls));
                listas.Add(fRibbon.QuickAccessControls);
            }
            listas.Add(fMenuBar.Controls);
            listas.AddRange(fBarras.Select(barra => (IEnumerable<CommandBarControl>)barra.Controls));
            return listas.SelectMany(lista => lista).SelectMany(comPopups);
        }

        private static IEnumerable<CommandBarControl> comPopups(CommandBarControl controle)
        {
            IEnumerable<CommandBarControl> filhos = controle.CommandBar == null ? Enumerable.Empty<CommandBarControl>() : controle.CommandBar.Controls.SelectMany(comPopups);
            return new[] { controle }.Concat(filhos);
        }

        private void executar(CommandBarControl controle)
        {
            if (Execute != null)
                Execute(this, new _DCommandBarsEvents_ExecuteEvent(controle));
        }

        /// <summary>
        /// Draws the bars again after a change in what they hold.
        /// </summary>
        internal void Mudou()
        {
            Form form = FindForm();
            if (form == null)
                return;
            if (fMenu == null)
            {
                fMenu = new MenuStrip();
                fBarra = new ToolStrip() { GripStyle = ToolStripGripStyle.Hidden };
                fStatus = new StatusStrip();
                form.Controls.Add(fBarra);
                form.Controls.Add(fMenu);
                form.Controls.Add(fStatus);
                foreach (Control control in form.Controls.Cast<Control>().Where(control => control.Dock == DockStyle.Fill).ToArray())
                    control.BringToFront();
                Visible = false;
            }

            fMenu.Items.Clear();
            fBarra.Items.Clear();
            if (fRibbon != null)
            {
                if (fRibbon.SystemButton != null)
                    fMenu.Items.AddRange(itens(fRibbon.SystemButton, true).ToArray());
                for (int i = 0; i < fRibbon.Tabs.Count; i++)
                {
                    int indice = i;
                    ToolStripMenuItem aba = new ToolStripMenuItem(fRibbon.Tabs[i].Caption) { Checked = i == fAba };
                    aba.Click += (sender, e) => { fAba = indice; Mudou(); };
                    fMenu.Items.Add(aba);
                }
                foreach (ToolStripItem item in fRibbon.QuickAccessControls.SelectMany(controle => itens(controle, false)))
                {
                    item.Alignment = ToolStripItemAlignment.Right;
                    fMenu.Items.Add(item);
                }
                if (fAba < fRibbon.Tabs.Count)
                {
                    foreach (RibbonGroup grupo in fRibbon.Tabs[fAba].Groups)
                    {
                        if (fBarra.Items.Count > 0)
                            fBarra.Items.Add(new ToolStripSeparator());
                        fBarra.Items.Add(new ToolStripLabel(grupo.Caption) { ForeColor = SystemColors.GrayText });
                        fBarra.Items.AddRange(grupo.Controls.SelectMany(controle => itens(controle, false)).ToArray());
                    }
                }
            }
            if (fMenuBar.Visible)
                fMenu.Items.AddRange(fMenuBar.Controls.SelectMany(controle => itens(controle, true)).ToArray());
            foreach (CommandBar barra in fBarras.Where(barra => barra.Visible))
                fBarra.Items.AddRange(barra.Controls.SelectMany(controle => itens(controle, false)).ToArray());
            fMenu.Visible = fMenu.Items.Count > 0;
            fBarra.Visible = fBarra.Items.Count > 0;

            fStatus.Items.Clear();
            foreach (StatusBarPane pane in StatusBar.Panes)
            {
                StatusBarPane clicado = pane;
                ToolStripStatusLabel rotulo = new ToolStripStatusLabel(pane.Text) { ToolTipText = pane.ToolTip, IsLink = pane.Button };
                rotulo.Click += (sender, e) => StatusBar.OnPaneClick(clicado);
                pane.Item = rotulo;
                fStatus.Items.Add(rotulo);
            }
            fStatus.Visible = StatusBar.Visible;
        }

        private IEnumerable<ToolStripItem> itens(CommandBarControl controle, bool menu)
        {
            List<ToolStripItem> itens = new List<ToolStripItem>();
            if (controle.BeginGroup)
                itens.Add(new ToolStripSeparator());
            ToolStripItem item;
            if (controle.CommandBar != null)
            {
                ToolStripMenuItem popup = new ToolStripMenuItem();
                popup.DropDownItems.AddRange(controle.CommandBar.Controls.SelectMany(filho => this.itens(filho, true)).ToArray());
                item = popup;
            }
            else if (controle.Tipo == XTPControlType.xtpControlLabel)
                item = new ToolStripLabel();
            else
            {
                item = menu ? (ToolStripItem)new ToolStripMenuItem() { Checked = controle.Checked } : new ToolStripButton() { Checked = controle.Checked };
                item.Click += (sender, e) =>
                {
                    if (controle.Enabled)
                        executar(controle);
                };
            }
            item.Text = controle.Texto;
            item.ToolTipText = controle.TooltipText ?? controle.DescriptionText;
            item.Enabled = controle.Enabled;
            item.Visible = controle.Visible;
            controle.Item = item;
            itens.Add(item);
            return itens;
        }
    }
}
