namespace Garlavel {
  partial class PeriodoEditor {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent() {
      this.textFinal = new Garlavel.Controls.MonthYearEdit();
      this.textInicio = new Garlavel.Controls.MonthYearEdit();
      this.listPDV = new System.Windows.Forms.CheckedListBox();
      this.label3 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // textFinal
      // 
      this.textFinal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.textFinal.Location = new System.Drawing.Point(360, 18);
      this.textFinal.Name = "textFinal";
      this.textFinal.Size = new System.Drawing.Size(134, 21);
      this.textFinal.TabIndex = 5;
      this.textFinal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.controls_KeyUp);
      // 
      // textInicio
      // 
      this.textInicio.Location = new System.Drawing.Point(204, 18);
      this.textInicio.Name = "textInicio";
      this.textInicio.Size = new System.Drawing.Size(134, 21);
      this.textInicio.TabIndex = 3;
      this.textInicio.KeyUp += new System.Windows.Forms.KeyEventHandler(this.controls_KeyUp);
      // 
      // listPDV
      // 
      this.listPDV.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
      this.listPDV.FormattingEnabled = true;
      this.listPDV.IntegralHeight = false;
      this.listPDV.Location = new System.Drawing.Point(3, 18);
      this.listPDV.Name = "listPDV";
      this.listPDV.Size = new System.Drawing.Size(190, 199);
      this.listPDV.TabIndex = 1;
      this.listPDV.KeyUp += new System.Windows.Forms.KeyEventHandler(this.controls_KeyUp);
      // 
      // label3
      // 
      this.label3.Anchor = System.Windows.Forms.AnchorStyles.Top;
      this.label3.BackColor = System.Drawing.Color.Transparent;
      this.label3.Location = new System.Drawing.Point(337, 18);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(23, 21);
      this.label3.TabIndex = 4;
      this.label3.Text = "até";
      this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.BackColor = System.Drawing.Color.Transparent;
      this.label2.Location = new System.Drawing.Point(201, 1);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(45, 13);
      this.label2.TabIndex = 2;
      this.label2.Text = "Período";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.BackColor = System.Drawing.Color.Transparent;
      this.label1.Location = new System.Drawing.Point(3, 2);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(40, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "PDV(s)";
      // 
      // PeriodoEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.textFinal);
      this.Controls.Add(this.textInicio);
      this.Controls.Add(this.listPDV);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.MinimumSize = new System.Drawing.Size(505, 60);
      this.Name = "PeriodoEditor";
      this.Size = new System.Drawing.Size(505, 220);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private Garlavel.Controls.MonthYearEdit textFinal;
    private Garlavel.Controls.MonthYearEdit textInicio;
    private System.Windows.Forms.CheckedListBox listPDV;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
  }
}
