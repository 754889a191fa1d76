// Stand-in for the Codejock Xtreme CommandBars ActiveX library (XtremeCommandBars): the objects of
// the command bars, with only the members the program calls. AxCommandBars (AxXtremeCommandBars.cs)
// shows them with WinForms tool strips.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AxXtremeCommandBars;

namespace XtremeCommandBars
{
    public enum XTPBarPosition { xtpBarTop }
    public enum XTPButtonStyle { xtpButtonAutomatic, xtpButtonCaption, xtpButtonIconAndCaption }
    [Flags] public enum XTPControlFlags { xtpFlagRightAlign = 1 }
    public enum XTPControlType { xtpControlButton, xtpControlPopup, xtpControlButtonPopup, xtpControlLabel }
    public enum XTPKeyboardCuesShow { xtpKeyboardCuesShowWindowsDefault }
    public enum XTPKeyboardCuesUse { xtpKeyboardCuesUseNone }
    [Flags] public enum XTPToolBarFlags { xtpFlagHideWrap = 1, xtpFlagStretched = 2 }
    public enum XTPToolTipIcon { xtpToolTipIconWarning }
    public enum XTPToolTipStyle { xtpToolTipOffice2013 }
    public enum XTPVisualTheme { xtpThemeOffice2003, xtpThemeOffice2013, xtpThemeRibbon }

    /// <summary>
    /// The icons of an image manager; the art itself is not part of the stand-in.
    /// </summary>
    public class ImageManagerIcons
    {
    }

    public class CommandBarsOptions
    {
        public XTPKeyboardCuesUse KeyboardCuesUse { get; set; }
        public XTPKeyboardCuesShow KeyboardCuesShow { get; set; }
        public bool ShowExpandButtonAlways { get; set; }
    }

    public class ToolTipContext
    {
        public XTPToolTipStyle Style { get; set; }
        public int MaxTipWidth { get; set; }
        public bool ShowShadow { get; set; }
        public void ShowTitleAndDescription(bool mostrar, XTPToolTipIcon icone) { }
        public void SetMargin(int esquerda, int topo, int direita, int base_) { }
    }

    public class PaintManager
    {
        public void RefreshMetrics() { }
    }

    public class ResourceImages
    {
        /// <summary>
        /// Theme art is not part of the stand-in.
        /// </summary>
        public void LoadFromFile(string arquivo, string ini) { }
    }

    public interface CommandBarsGlobalSettings
    {
        ResourceImages ResourceImages { get; }
    }

    public class CommandBarsGlobalSettingsClass : CommandBarsGlobalSettings
    {
        private readonly ResourceImages fImagens = new ResourceImages();
        public ResourceImages ResourceImages { get { return fImagens; } }
    }

    /// <summary>
    /// A bar (tool bar, menu bar or the page of a pop-up) and its controls.
    /// </summary>
    public class CommandBar
    {
        internal readonly AxCommandBars Dono;
        private bool fVisible = true;

        internal CommandBar(AxCommandBars dono)
        {
            Dono = dono;
            Controls = new CommandBarControls(dono);
        }

        public CommandBarControls Controls { get; private set; }
        public AxCommandBars CommandBars { get { return Dono; } }
        public int Width { get; set; }
        public bool ShowGripper { get; set; }
        public bool ShowTextBelowIcons { get; set; }
        public bool Closeable { get; set; }

        public bool Visible
        {
            get { return fVisible; }
            set { fVisible = value; Dono.Mudou(); }
        }

        /// <summary>
        /// This is empty here, so the requested icon size has no effect, unlike Codejock, where
        /// SetIconSize sets the size of the bar's icons.
        /// </summary>
        public void SetIconSize(int largura, int altura) { }
        /// <summary>
        /// This is empty here, so the flags are dropped, unlike Codejock, where EnableDocking
        /// applies docking options such as stretching the bar.
        /// </summary>
        public void EnableDocking(XTPToolBarFlags flags) { }
    }

    public class RibbonBar : CommandBar
    {
        internal readonly List<RibbonTab> Tabs = new List<RibbonTab>();

        internal RibbonBar(AxCommandBars dono)
            : base(dono)
        {
            QuickAccessControls = new CommandBarControls(dono);
        }

        public CommandBarPopup SystemButton { get; private set; }
        public CommandBarControls QuickAccessControls { get; private set; }
        public bool AllowQuickAccessCustomization { get; set; }
        public bool AllowMinimize { get; set; }

        public CommandBarPopup AddSystemButton()
        {
            SystemButton = new CommandBarPopup(Dono) { CommandBar = new CommandBar(Dono) };
            Dono.Mudou();
            return SystemButton;
        }

        public RibbonTab InsertTab(int posicao, string caption)
        {
            RibbonTab tab = new RibbonTab(Dono) { Caption = caption };
            Tabs.Insert(Math.Min(posicao, Tabs.Count), tab);
            Dono.Mudou();
            return tab;
        }

        /// <summary>
        /// This is empty here, unlike Codejock, where it draws the form's frame in the ribbon
        /// theme.
        /// </summary>
        public void EnableFrameTheme() { }
    }

    public class RibbonTab
    {
        internal RibbonTab(AxCommandBars dono)
        {
            Groups = new RibbonGroups(dono);
        }

        public string Caption { get; set; }
        public RibbonGroups Groups { get; private set; }
    }

    public class RibbonGroups : IEnumerable<RibbonGroup>
    {
        private readonly AxCommandBars fDono;
        private readonly List<RibbonGroup> fGrupos = new List<RibbonGroup>();

        internal RibbonGroups(AxCommandBars dono)
        {
            fDono = dono;
        }

        /// <summary>
        /// The id is ignored here and the group keeps no Id, unlike Codejock, where the new group
        /// carries the given id.
        /// </summary>
        public RibbonGroup AddGroup(string caption, int id)
        {
            RibbonGroup grupo = new RibbonGroup(fDono) { Caption = caption };
            fGrupos.Add(grupo);
            fDono.Mudou();
            return grupo;
        }

        public IEnumerator<RibbonGroup> GetEnumerator() { return fGrupos.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class RibbonGroup
    {
        internal readonly CommandBarControls Controls;

        internal RibbonGroup(AxCommandBars dono)
        {
            Controls = new CommandBarControls(dono);
        }

        public string Caption { get; set; }

        public CommandBarControl Add(XTPControlType tipo, int id, string caption, object antes, object temporario)
        {
            return Controls.Add(tipo, id, caption, antes, temporario);
        }
    }

    public class CommandBarControls : IEnumerable<CommandBarControl>
    {
        private readonly AxCommandBars fDono;
        private readonly List<CommandBarControl> fControles = new List<CommandBarControl>();

        internal CommandBarControls(AxCommandBars dono)
        {
            fDono = dono;
        }

        /// <summary>
        /// A pop-up type gets a pop-up control with a bar of its own.
        /// </summary>
        public CommandBarControl Add(XTPControlType tipo, int id, string caption, object antes = null, object temporario = null)
        {
            CommandBarControl controle = tipo == XTPControlType.xtpControlPopup || tipo == XTPControlType.xtpControlButtonPopup
                ? new CommandBarPopup(fDono) { CommandBar = new CommandBar(fDono) }
                : new CommandBarControl(fDono);
            controle.Tipo = tipo;
            controle.Id = id;
            controle.Caption = caption;
            return AddControl(controle, antes);
        }

        public CommandBarControl AddControl(CommandBarControl controle, object antes)
        {
            // The control is always appended, and antes is ignored, unlike Codejock, where the
            // Before argument sets the control's place among the existing ones.
            fControles.Add(controle);
            fDono.Mudou();
            return controle;
        }

        public IEnumerator<CommandBarControl> GetEnumerator() { return fControles.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// One control of a bar. Caption, Enabled, Visible and Checked show on the drawn item at once.
    /// </summary>
    public class CommandBarControl
    {
        internal readonly AxCommandBars Dono;
        internal ToolStripItem Item;
        internal XTPControlType Tipo;
        private string fCaption;
        private string fTooltipText;
        private bool fBeginGroup;
        private bool fEnabled = true;
        private bool fVisible = true;
        private bool fChecked;
        private CommandBar fCommandBar;

        internal CommandBarControl(AxCommandBars dono)
        {
            Dono = dono;
        }

        public int Id { get; set; }
        public bool DefaultItem { get; set; }
        public XTPButtonStyle Style { get; set; }
        public string DescriptionText { get; set; }
        public int Width { get; set; }
        public XTPControlFlags Flags { get; set; }
        public object Parameter { get; set; }

        /// <summary>
        /// A label made with markup shows its text, a line for each LineBreak.
        /// </summary>
        public string Caption
        {
            get { return fCaption; }
            set
            {
                fCaption = value;
                if (Item != null)
                    Item.Text = Texto;
            }
        }

        internal string Texto
        {
            get
            {
                string texto = Regex.Replace(fCaption ?? string.Empty, @"<LineBreak\s*/>|</TextBlock>", "\n");
                texto = Regex.Replace(texto, "<[^>]*>", string.Empty);
                return Regex.Replace(texto.Trim(), @"[ \t]*\n\s*", "\n");
            }
        }

        public string TooltipText
        {
            get { return fTooltipText; }
            set
            {
                fTooltipText = value;
                if (Item != null)
                    Item.ToolTipText = value;
            }
        }

        public bool BeginGroup
        {
            get { return fBeginGroup; }
            set { fBeginGroup = value; Dono.Mudou(); }
        }

        public bool Enabled
        {
            get { return fEnabled; }
            set
            {
                fEnabled = value;
                if (Item != null)
                    Item.Enabled = value;
            }
        }

        public bool Visible
        {
            get { return fVisible; }
            set
            {
                fVisible = value;
                if (Item != null)
                    Item.Visible = value;
            }
        }

        public bool Checked
        {
            get { return fChecked; }
            set
            {
                fChecked = value;
                if (Item is ToolStripButton)
                    ((ToolStripButton)Item).Checked = value;
                else if (Item is ToolStripMenuItem)
                    ((ToolStripMenuItem)Item).Checked = value;
            }
        }

        /// <summary>
        /// The bar a pop-up opens.
        /// </summary>
        public CommandBar CommandBar
        {
            get { return fCommandBar; }
            set { fCommandBar = value; Dono.Mudou(); }
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        internal CommandBarPopup(AxCommandBars dono)
            : base(dono)
        {
            Tipo = XTPControlType.xtpControlPopup;
        }

        public int IconId { get; set; }
    }

    public delegate void StatusBarPaneClickEventHandler(StatusBarPane Pane);

    public class StatusBar
    {
        private readonly AxCommandBars fDono;
        private bool fVisible;
        internal readonly List<StatusBarPane> Panes = new List<StatusBarPane>();

        internal StatusBar(AxCommandBars dono)
        {
            fDono = dono;
            ToolTipContext = new ToolTipContext();
        }

        /// <summary>
        /// Raised when a pane is clicked.
        /// </summary>
        public event StatusBarPaneClickEventHandler PaneClick;

        public ToolTipContext ToolTipContext { get; private set; }

        public bool Visible
        {
            get { return fVisible; }
            set { fVisible = value; fDono.Mudou(); }
        }

        public StatusBarPane AddPane(int id)
        {
            StatusBarPane pane = new StatusBarPane(fDono) { Id = id };
            Panes.Add(pane);
            fDono.Mudou();
            return pane;
        }

        internal void OnPaneClick(StatusBarPane pane)
        {
            if (PaneClick != null)
                PaneClick(pane);
        }
    }

    public class StatusBarPane
    {
        private readonly AxCommandBars fDono;
        private string fText;
        private string fToolTip;
        internal ToolStripItem Item;

        internal StatusBarPane(AxCommandBars dono)
        {
            fDono = dono;
        }

        public int Id { get; set; }
        public int IconIndex { get; set; }
        public bool Button { get; set; }
        public int Width { get; set; }

        public string Text
        {
            get { return fText; }
            set
            {
                fText = value;
                if (Item != null)
                    Item.Text = value;
            }
        }

        public string ToolTip
        {
            get { return fToolTip; }
            set
            {
                fToolTip = value;
                if (Item != null)
                    Item.ToolTipText = value;
            }
        }
    }
}
