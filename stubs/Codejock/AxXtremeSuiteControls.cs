// Stand-in for the Codejock Xtreme SuiteControls ActiveX controls (AxXtremeSuiteControls) as plain
// WinForms controls. AxPushButton is a button that raises ClickEvent and draws its own caption; the
// others only carry the theme settings the program gives them.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using XtremeSuiteControls;

namespace AxXtremeSuiteControls
{
    public class AxPushButton : Button, ISupportInitialize
    {
        public event EventHandler ClickEvent;

        public AxHost.State OcxState { get; set; }
        public AppearanceStyle Appearance { get; set; }

        public string Caption
        {
            get { return Text; }
            set { Text = value; }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (ClickEvent != null)
                ClickEvent(this, e);
        }

        private bool fPintando;

        /// <summary>
        /// Mono's button leaves its text out below about 23 px: the frame is drawn without it and
        /// the caption drawn here, at any height.
        /// </summary>
        public override string Text
        {
            get { return fPintando ? string.Empty : base.Text; }
            set { base.Text = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            fPintando = true;
            base.OnPaint(e);
            fPintando = false;
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class AxTabControl : Control
    {
        public AxTabControl()
        {
            PaintManager = new TabPaintManager();
        }

        public XTPTabAppearanceStyle Appearance { get; set; }
        public XTPTabColorStyle Color { get; set; }
        public TabPaintManager PaintManager { get; private set; }
    }

    public class AxTabControlPage : Control
    {
    }

    public class AxRadioButton : RadioButton
    {
        public new AppearanceStyle Appearance { get; set; }
    }

    public class AxGroupBox : GroupBox
    {
        public AppearanceStyle Appearance { get; set; }
    }
}
