/*
 * Lets the user pick one user from a drop-down and stores its Codigo in
 * Servidor.FuncionarioMensagem, where an added "(NENHUM)" entry with Codigo 0 means nobody.
 * fHabilitarGravacao stays false while loading, so selection changes made by the data binding do
 * not call Servidor.OnModificou.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Garlavel
{
	public class ConfigFuncionarioMensagem : ConfigEditor
	{
		private DataTable fUsuarios;
		private bool fHabilitarGravacao;

		private System.ComponentModel.IContainer components = null;
		private GroupBox groupBase;
		private ComboBox comboUsuarios;

		public ConfigFuncionarioMensagem()
		{
			InitializeComponent();
		}

		protected override void OnCarregar()
		{
			fHabilitarGravacao = false;
			// The user table is queried only on the first load of this instance, so the extra
			// "(NENHUM)" row is added once and later loads reuse the same table.
			if (fUsuarios == null)
			{
				fUsuarios = new DbCFeSql().ConsultaListaUsuarios();
				var dr = fUsuarios.NewRow();
				dr["Codigo"] = 0;
				dr["Nome"] = "(NENHUM)";
				fUsuarios.Rows.Add(dr);
				fUsuarios.AcceptChanges();
			}
            comboUsuarios.DataSource = new DataView(fUsuarios, string.Empty, "Nome", DataViewRowState.CurrentRows);
			comboUsuarios.SelectedValue = Servidor.FuncionarioMensagem;
			fHabilitarGravacao = true;
		}
		protected override void OnGravar()
		{
			// Convert.ToInt32 turns a null SelectedValue into 0, which is the same code as the
			// "(NENHUM)" row.
			Servidor.FuncionarioMensagem = Convert.ToInt32(comboUsuarios.SelectedValue);
		}
		protected override void OnValidar()
		{
			Erros.Clear();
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
			this.comboUsuarios = new ComboBox();
			this.groupBase.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBase
			// 
			this.groupBase.Controls.Add(this.comboUsuarios);
			this.groupBase.Dock = DockStyle.Fill;
			this.groupBase.Location = new System.Drawing.Point(0, 0);
			this.groupBase.Name = "groupBase";
			this.groupBase.Size = new System.Drawing.Size(500, 300);
			this.groupBase.TabIndex = 0;
			this.groupBase.TabStop = false;
			this.groupBase.Text = "FuncionarioMensagem";
			// 
			// comboUsuarios
			// 
			this.comboUsuarios.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.comboUsuarios.DisplayMember = "Nome";
			this.comboUsuarios.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboUsuarios.FormattingEnabled = true;
			this.comboUsuarios.Location = new System.Drawing.Point(9, 18);
			this.comboUsuarios.Name = "comboUsuarios";
			this.comboUsuarios.Size = new System.Drawing.Size(475, 21);
			this.comboUsuarios.TabIndex = 0;
			this.comboUsuarios.ValueMember = "Codigo";
			this.comboUsuarios.SelectedIndexChanged += new EventHandler(this.ControlEdit_TextChanged);
			// 
			// ConfigFuncionarioMensagem
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.groupBase);
			this.Name = "ConfigFuncionarioMensagem";
			this.Size = new System.Drawing.Size(500, 300);
			this.groupBase.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
