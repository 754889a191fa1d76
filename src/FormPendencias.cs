/*
 * Shows, in one grid, receipts from two database queries, the failed ones and those that reached
 * their attempt limit, each tagged with a Situacao text. Reiniciar sends the Link of each selected
 * row to ReiniciarTransmissaoNotas and reloads both queries.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garlavel.Controls;

namespace Garlavel
{
    /// <summary>
    /// Cupons que a transmissão deixou de lado: os recusados com erro e os que chegaram ao limite
    /// de tentativas. Reiniciar devolve os escolhidos à transmissão.
    /// </summary>
    public class FormPendencias : FormBase
    {
        private DataGridViewEdit gridCupons;
        private AxXtremeSuiteControls.AxPushButton botaoReiniciar;
        private AxXtremeSuiteControls.AxPushButton botaoFechar;

        public FormPendencias()
        {
            InitializeComponent();
            carregar();
        }

        private void carregar()
        {
            DbCFeSql sql = new DbCFeSql();
            DataTable cupons = situacao(sql.FillCuponsComFalha(), "Erro");
            // Both tables get Situacao before Merge, so the merged rows keep their own text; Merge
            // adds the second table's rows into the first.
            cupons.Merge(situacao(sql.FillCuponsTentativasAtingidas(), "Limite de tentativas"));
            gridCupons.DataSource = cupons;
        }

        private static DataTable situacao(DataTable cupons, string situacao)
        {
            // Adds the column to the table passed in and returns that same table.
            cupons.Columns.Add("Situacao", typeof(string));
            foreach (DataRow row in cupons.Rows)
                row["Situacao"] = situacao;
            return cupons;
        }

        private void botaoReiniciar_ClickEvent(object sender, EventArgs e)
        {
            // With nothing selected, nothing is sent to the database.
            int[] links = gridCupons.SelectedRows.Cast<DataGridViewRow>().Select(row => Convert.ToInt32(((DataRowView)row.DataBoundItem)["Link"])).ToArray();
            if (links.Length == 0)
                return;
            new DbCFeSql().ReiniciarTransmissaoNotas(links);
            // Reloads so that restarted receipts leave the list if the queries no longer return
            // them.
            carregar();
        }

        private void botaoFechar_ClickEvent(object sender, EventArgs e)
        {
            Close();
        }

        #region Designer

        private void InitializeComponent()
        {
            this.gridCupons = new DataGridViewEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCupons)).BeginInit();
            this.SuspendLayout();
            // 
            // gridCupons
            // 
            this.gridCupons.AllowUserToAddRows = false;
            this.gridCupons.AllowUserToDeleteRows = false;
            this.gridCupons.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridCupons.Columns.AddRange(new DataGridViewColumn[] { coluna("Numero", "Cupom", 70), coluna("Maquina", "PDV", 45), coluna("Emissao", "Emissão", 120),
                coluna("Cliente", "Cliente", 150), coluna("Situacao", "Situação", 130), coluna("Mensagem", "Mensagem", 300) });
            this.gridCupons.Location = new Point(8, 8);
            this.gridCupons.Name = "gridCupons";
            this.gridCupons.ReadOnly = true;
            this.gridCupons.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridCupons.Size = new Size(760, 300);
            this.gridCupons.TabIndex = 0;
            this.botaoReiniciar = botao("botaoReiniciar", "Reiniciar transmissão", 534, 316, 130, this.botaoReiniciar_ClickEvent);
            this.botaoReiniciar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.botaoFechar = botao("botaoFechar", "Fechar", 669, 316, 99, this.botaoFechar_ClickEvent);
            this.botaoFechar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // 
            // FormPendencias
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(776, 347);
            this.Controls.Add(this.gridCupons);
            this.Controls.Add(this.botaoReiniciar);
            this.Controls.Add(this.botaoFechar);
            this.MinimizeBox = false;
            this.Name = "FormPendencias";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Cupons com pendências na transmissão";
            ((System.ComponentModel.ISupportInitialize)(this.gridCupons)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
