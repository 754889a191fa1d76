namespace Garlavel
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using AxXtremeCommandBars;
    
    
    /// <summary>
    /// Summary description for FormMain.
    /// </summary>
    public partial class FormMain
    {
        #region Destructors (1)
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        
        #region Methods (1)
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.axCommandBars = new AxXtremeCommandBars.AxCommandBars();
            this.TimerClose = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.axCommandBars)).BeginInit();
            this.SuspendLayout();
            // 
            // axCommandBars
            // 
            this.axCommandBars.Enabled = true;
            this.axCommandBars.Location = new System.Drawing.Point(441, 99);
            this.axCommandBars.Name = "axCommandBars";
            this.axCommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCommandBars.OcxState")));
            this.axCommandBars.Size = new System.Drawing.Size(24, 24);
            this.axCommandBars.TabIndex = 2;
            // 
            // TimerClose
            // 
            this.TimerClose.Enabled = true;
            this.TimerClose.Interval = 500;
            this.TimerClose.Tick += new System.EventHandler(this.TimerClose_Tick);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(928, 649);
            this.Controls.Add(this.axCommandBars);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormMainMDI";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.FormMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.axCommandBars)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        
        #region Fields (2)
        
        private System.ComponentModel.IContainer components;
        private AxCommandBars axCommandBars;
        private System.Windows.Forms.Timer TimerClose;
        #endregion
    }
}
