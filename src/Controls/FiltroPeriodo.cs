/*
 * Provides a fixed-size strip of two clickable images that fill a pair of linked date edit boxes
 * with a preset period, written as dd/MM/yyyy text. The host assigns the start and end DataEdit
 * controls through the two properties. Each assignment moves a Disposed subscription from the old
 * control to the new one, so a linked control that is disposed clears its own reference.
 * Inicializar sets the current month up to today without raising an event, while each image click
 * writes its range and then raises DateChanged. Either linked control may be null, and its step is
 * then skipped.
 */
namespace Garlavel.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Double-clicking the control in the designer wires DateChanged by default.
    /// </summary>
    [DefaultEvent("DateChanged")]
    public class FiltroPeriodo : UserControl
    {
        private DataEdit fDataFinalControl;
        private DataEdit fDataInicialControl;
        private IContainer components;
        private PictureBox pictureDia;
        private PictureBox pictureMes;
        private ToolTip toolTip;

        public FiltroPeriodo()
        {
            this.InitializeComponent();
        }

        [Category("Action")]
        public event EventHandler DateChanged;

        public DataEdit DataFinalControl
        {
            get
            {
                return this.fDataFinalControl;
            }
            set
            {
                // setControl runs before the field is overwritten, so it still receives the
                // previous control to unsubscribe. Reassigning the same control removes and then
                // re-adds the handler, leaving one subscription.
                this.setControl(this.fDataFinalControl, value);
                this.fDataFinalControl = value;
            }
        }

        public DataEdit DataInicialControl
        {
            get
            {
                return this.fDataInicialControl;
            }
            set
            {
                this.setControl(this.fDataInicialControl, value);
                this.fDataInicialControl = value;
            }
        }

        private void controlNew_Disposed(object sender, EventArgs e)
        {
            // Both slots are checked, so a control assigned as both start and end is cleared from
            // both when it is disposed.
            if (sender.Equals(this.fDataInicialControl))
            {
                this.fDataInicialControl = null;
            }
            if (sender.Equals(this.fDataFinalControl))
            {
                this.fDataFinalControl = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FiltroPeriodo));
            this.pictureDia = new PictureBox();
            this.pictureMes = new PictureBox();
            this.toolTip = new ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize) this.pictureDia).BeginInit();
            ((System.ComponentModel.ISupportInitialize) this.pictureMes).BeginInit();
            base.SuspendLayout();
            this.pictureDia.BackColor = Color.Transparent;
            this.pictureDia.BackgroundImage = (Image) resources.GetObject("pictureDia.BackgroundImage");
            this.pictureDia.Cursor = Cursors.Hand;
            this.pictureDia.Location = new Point(0, 0);
            this.pictureDia.Name = "pictureDia";
            this.pictureDia.Size = new Size(0x16, 0x15);
            this.pictureDia.TabIndex = 0;
            this.pictureDia.TabStop = false;
            this.toolTip.SetToolTip(this.pictureDia, "Hoje");
            this.pictureDia.Click += new EventHandler(this.pictureDia_Click);
            this.pictureMes.BackColor = Color.Transparent;
            this.pictureMes.BackgroundImage = (Image) resources.GetObject("pictureMes.BackgroundImage");
            this.pictureMes.Cursor = Cursors.Hand;
            this.pictureMes.Location = new Point(0x18, 0);
            this.pictureMes.Name = "pictureMes";
            this.pictureMes.Size = new Size(0x16, 0x15);
            this.pictureMes.TabIndex = 1;
            this.pictureMes.TabStop = false;
            this.toolTip.SetToolTip(this.pictureMes, "Úlrimos 30 dias");
            this.pictureMes.Click += new EventHandler(this.pictureMes_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackColor = Color.White;
            base.Controls.Add(this.pictureMes);
            base.Controls.Add(this.pictureDia);
            base.MaximumSize = new Size(0x2e, 0x15);
            base.MinimumSize = new Size(0x2e, 0x15);
            base.Name = "FiltroPeriodo";
            base.Size = new Size(0x2e, 0x15);
            ((System.ComponentModel.ISupportInitialize) this.pictureDia).EndInit();
            ((System.ComponentModel.ISupportInitialize) this.pictureMes).EndInit();
            base.ResumeLayout(false);
        }

        public void Inicializar()
        {
            // Start is day 1 of the current month. For example, on day 17 the range runs from day
            // 1 to day 17 of that month. DateChanged is not raised here.
            if (this.DataInicialControl != null)
            {
                this.DataInicialControl.Text = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).ToString("dd/MM/yyyy");
            }
            if (this.DataFinalControl != null)
            {
                this.DataFinalControl.Text = DateTime.Today.ToString("dd/MM/yyyy");
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            base.OnPaint(e);
        }

        private void pictureDia_Click(object sender, EventArgs e)
        {
            if (this.DataInicialControl != null)
            {
                this.DataInicialControl.Text = DateTime.Today.ToString("dd/MM/yyyy");
            }
            if (this.DataFinalControl != null)
            {
                this.DataFinalControl.Text = DateTime.Today.ToString("dd/MM/yyyy");
            }
            // Raised only after both boxes are written, so handlers read the new range.
            if (this.DateChanged != null)
            {
                this.DateChanged(this, EventArgs.Empty);
            }
        }

        private void pictureMes_Click(object sender, EventArgs e)
        {
            if (this.DataInicialControl != null)
            {
                // The start is exactly 30 days before today, not the start of the month, so on day
                // 10 of a month it falls in the previous month.
                this.DataInicialControl.Text = DateTime.Today.AddDays(-30.0).ToString("dd/MM/yyyy");
            }
            if (this.DataFinalControl != null)
            {
                this.DataFinalControl.Text = DateTime.Today.ToString("dd/MM/yyyy");
            }
            if (this.DateChanged != null)
            {
                this.DateChanged(this, EventArgs.Empty);
            }
        }

        private void setControl(Control controlOld, Control controlNew)
        {
            if (controlOld != null)
            {
                // Removing with a new delegate for the same method works because delegates compare
                // equal by target and method.
                controlOld.Disposed -= new EventHandler(this.controlNew_Disposed);
            }
            if (controlNew != null)
            {
                controlNew.Disposed += new EventHandler(this.controlNew_Disposed);
            }
        }
    }
}
