/*
 * Edits Servidor.TransmissaoIntervaloXMinutos through an integer box limited to three characters,
 * loading it into the box, saving it back, and reporting typed changes through
 * Servidor.OnModificou.
 */
using System;
using System.Windows.Forms;

namespace Garlavel
{
	public class ConfigTransmissaoIntervaloXMinutos : ConfigEditor
	{
		private bool fHabilitarGravacao;

		private System.ComponentModel.IContainer components = null;
		private GroupBox groupBase;
		private Garlavel.Controls.InteiroEdit textXMinutos;
		private Label label7;
		private Label label6;

		public ConfigTransmissaoIntervaloXMinutos()
		{
			InitializeComponent();
		}

		protected override void OnCarregar()
		{
			textXMinutos.Value = Servidor.TransmissaoIntervaloXMinutos;
			// The flag is turned on only after the loaded value is set, so change events from
			// construction and the first load are not reported; nothing here turns it off again.
			fHabilitarGravacao = true;
		}
		protected override void OnGravar()
		{
			Servidor.TransmissaoIntervaloXMinutos = textXMinutos.Value;
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				groupBase.Text = value;
			}
		}

		private void ControlEdit_TextChanged(object sender, EventArgs e)
		{
			if (fHabilitarGravacao)
				Servidor.OnModificou();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.groupBase = new GroupBox();
			this.textXMinutos = new Garlavel.Controls.InteiroEdit();
			this.label7 = new Label();
			this.label6 = new Label();
			this.groupBase.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBase
			// 
			this.groupBase.Controls.Add(this.textXMinutos);
			this.groupBase.Controls.Add(this.label7);
			this.groupBase.Controls.Add(this.label6);
			this.groupBase.Dock = DockStyle.Fill;
			this.groupBase.Location = new System.Drawing.Point(0, 0);
			this.groupBase.Name = "groupBase";
			this.groupBase.Size = new System.Drawing.Size(500, 300);
			this.groupBase.TabIndex = 0;
			this.groupBase.TabStop = false;
			this.groupBase.Text = "IntervaloTransmissaoXMinuto";
			// 
			// textXMinutos
			// 
			this.textXMinutos.DataField = null;
			this.textXMinutos.EditValue = null;
			this.textXMinutos.Location = new System.Drawing.Point(143, 16);
			this.textXMinutos.MaxLength = 3;
			this.textXMinutos.Name = "textXMinutos";
			this.textXMinutos.Size = new System.Drawing.Size(28, 20);
			this.textXMinutos.TabIndex = 1;
			this.textXMinutos.TextAlign = HorizontalAlignment.Center;
			this.textXMinutos.Value = 0;
			this.textXMinutos.TextChanged += new EventHandler(this.ControlEdit_TextChanged);
			// 
			// label7
			// 
			this.label7.BackColor = System.Drawing.Color.Transparent;
			this.label7.Location = new System.Drawing.Point(175, 16);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(75, 20);
			this.label7.TabIndex = 2;
			this.label7.Text = "minutos";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label6
			// 
			this.label6.BackColor = System.Drawing.Color.Transparent;
			this.label6.Location = new System.Drawing.Point(6, 16);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(131, 20);
			this.label6.TabIndex = 0;
			this.label6.Text = "Tentar transmitir a cada";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ConfigTransmissaoIntervaloXMinutos
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.groupBase);
			this.Name = "ConfigTransmissaoIntervaloXMinutos";
			this.Size = new System.Drawing.Size(500, 300);
			this.groupBase.ResumeLayout(false);
			this.groupBase.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
