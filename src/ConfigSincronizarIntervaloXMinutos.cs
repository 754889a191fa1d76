/*
 * Edits Servidor.SincronizarIntervaloXMinutos through an integer box limited to three characters,
 * copying the value into the box on load and back on save, and reports edits through
 * Servidor.OnModificou.
 */
using System;
using System.Windows.Forms;

namespace Garlavel
{
	public class ConfigSincronizarIntervaloXMinutos : ConfigEditor
	{
		private bool fHabilitarGravacao;

		private System.ComponentModel.IContainer components = null;
		private GroupBox groupBase;
		private Label label4;
		private Label label3;
		private Garlavel.Controls.InteiroEdit textXMinutos;

		public ConfigSincronizarIntervaloXMinutos()
		{
			InitializeComponent();
		}

		protected override void OnCarregar()
		{
			textXMinutos.Value = Servidor.SincronizarIntervaloXMinutos;
			// The flag is set only after the loaded value is in place, so change events raised
			// before the first load do not mark the configuration modified; nothing here sets it
			// back to false.
			fHabilitarGravacao = true;
		}
		protected override void OnGravar()
		{
			Servidor.SincronizarIntervaloXMinutos = textXMinutos.Value;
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
			this.label4 = new Label();
			this.label3 = new Label();
			this.textXMinutos = new Garlavel.Controls.InteiroEdit();
			this.groupBase.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBase
			// 
			this.groupBase.Controls.Add(this.label4);
			this.groupBase.Controls.Add(this.label3);
			this.groupBase.Controls.Add(this.textXMinutos);
			this.groupBase.Dock = DockStyle.Fill;
			this.groupBase.Location = new System.Drawing.Point(0, 0);
			this.groupBase.Name = "groupBase";
			this.groupBase.Size = new System.Drawing.Size(500, 300);
			this.groupBase.TabIndex = 0;
			this.groupBase.TabStop = false;
			this.groupBase.Text = "TentarSincronizarXMinutos";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(6, 19);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(124, 20);
			this.label4.TabIndex = 3;
			this.label4.Text = "Copiar XMLs a cada";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(166, 20);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(133, 20);
			this.label3.TabIndex = 1;
			this.label3.Text = "minutos";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textXMinutos
			// 
			this.textXMinutos.DataField = null;
			this.textXMinutos.EditValue = null;
			this.textXMinutos.Location = new System.Drawing.Point(134, 20);
			this.textXMinutos.MaxLength = 3;
			this.textXMinutos.Name = "textXMinutos";
			this.textXMinutos.Size = new System.Drawing.Size(28, 20);
			this.textXMinutos.TabIndex = 0;
			this.textXMinutos.TextAlign = HorizontalAlignment.Center;
			this.textXMinutos.Value = 0;
			this.textXMinutos.TextChanged += new EventHandler(this.ControlEdit_TextChanged);
			// 
			// ConfigSincronizarIntervaloXMinutos
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.groupBase);
			this.Name = "ConfigSincronizarIntervaloXMinutos";
			this.Size = new System.Drawing.Size(500, 300);
			this.groupBase.ResumeLayout(false);
			this.groupBase.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
