/*
 * Lets the user pick PDVs and months, runs a dedicated sync that copies those months' Xmls to the
 * server, then builds a report that matches the database receipts of the period against the Xml
 * files in the server's folders. The constructor hands the PeriodoEditor and the progress control
 * the same ProcessoSincronizar, and its ListaPDVs and Periodos are the lists that meses and
 * relatorio later read. A click confirms the editor and runs the sync with both buttons off. It
 * then lists and fills the month folders and binds the merged report to the grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Garlavel.Controls;

namespace Garlavel
{
    /// <summary>
    /// Manutenção dos Xmls: copia dos PDVs escolhidos os Xmls dos meses escolhidos e confere os
    /// cupons da base do período com os Xmls que estão no servidor.
    /// </summary>
    public class FormManutencao : FormBase
    {
        #region Variaveis

        private Servidor fServidor;
        /// <summary>
        /// Sincronização própria da manutenção, com os PDVs e os meses do PeriodoEditor.
        /// </summary>
        private ProcessoSincronizar fSincronizar;

        private PeriodoEditor periodo;
        private CopiaArquivosProgresso progresso;
        private DataGridView gridRelatorio;
        private Label labelTotal;
        private AxXtremeSuiteControls.AxPushButton botaoProcessar;
        private AxXtremeSuiteControls.AxPushButton botaoFechar;

        #endregion

        public FormManutencao(Servidor servidor)
        {
            InitializeComponent();
            fServidor = servidor;
            fSincronizar = new ProcessoSincronizar(servidor);
            // Every PDV and the months the server's own sync copies (this and the last) come
            // ticked.
            fSincronizar.ListaPDVs.AddRange(servidor.PDVs.Select(item => item.Numero));
            // Editar gets the sync's own Periodos and ListaPDVs, the same lists that Processar,
            // meses and relatorio use after Confirmar.
            periodo.Editar(servidor, fSincronizar.Periodos, fSincronizar.ListaPDVs);
            periodo.Carregar();
            progresso.Gerenciar(fSincronizar);
            progresso.Visible = false;
        }

        #region Métodos

        /// <summary>
        /// As pastas do servidor com os Xmls dos PDVs e meses escolhidos.
        /// </summary>
        private List<MesInfo> meses()
        {
            List<MesInfo> meses = new List<MesInfo>();
            // Only server PDVs whose number is in ListaPDVs are scanned, so a chosen number with
            // no PDV on the server is silently dropped.
            foreach (PDV pdv in fServidor.PDVs.Where(item => fSincronizar.ListaPDVs.Contains(item.Numero)))
            {
                string pasta = Path.Combine(fServidor.GetCaminhoServidorLocalXml(), string.Format(Servidor.CAMINHO_NFCe_PDV, pdv.Numero));
                // A PDV with no folder yet adds no months; subfolders must match ????-?? and are
                // kept only when GetAnoMes is among the chosen Periodos.
                if (Directory.Exists(pasta))
                    meses.AddRange(Directory.GetDirectories(pasta, "????-??").Select(item => new MesInfo() { PDV = pdv, Pasta = item })
                        .Where(item => fSincronizar.Periodos.Contains(item.GetAnoMes())));
            }
            return meses;
        }

        /// <summary>
        /// Os cupons da base do período, e os Xmls que estão no servidor, por chave.
        /// </summary>
        private List<XmlRelatorio> relatorio(List<MesInfo> meses)
        {
            // Periodos holds yyMM text, whose string order matches month order. With 2403 and 2405
            // chosen, the query runs from 00:00 on day 1 of 2403 to day 1 of 2405 plus one month
            // minus one second, which is 23:59:59 on day 31 of 2405.
            DateTime inicio = DateTime.ParseExact(fSincronizar.Periodos.Min() + "01", "yyMMdd", null);
            DateTime fim = DateTime.ParseExact(fSincronizar.Periodos.Max() + "01", "yyMMdd", null).AddMonths(1).AddSeconds(-1);
            Dictionary<string, XmlRelatorio> linhas = new Dictionary<string, XmlRelatorio>();
            foreach (DataRow nota in new DbCFeSql().ExportaXml_ConsultaNotasParaRelatorio(inicio, fim, fSincronizar.ListaPDVs.ToArray()).Rows)
            {
                string chave = nota["Chave"].ToString();
                // Database rows go in first, keyed by access key and marked EmBase; a repeated key
                // keeps the last row read.
                linhas[chave] = new XmlRelatorio() { Numero = Convert.ToInt32(nota["Numero"]), Maquina = Convert.ToInt32(nota["Maquina"]), Chave = chave, EmBase = true };
            }
            foreach (MesInfo mes in meses)
            {
                foreach (string arquivo in Directory.GetFiles(mes.Pasta, "*.XML"))
                {
                    // The file is named by the receipt's access key, whose digits 25 to 33 are the
                    // receipt number.
                    string chave = Path.GetFileName(arquivo).Split('-')[0];
                    // A key seen only on disk gets a row built from the file, with the number cut
                    // from the key and the PDV taken from the folder's owner. A key already in the
                    // database keeps its database number and machine.
                    if (!linhas.ContainsKey(chave))
                        linhas[chave] = new XmlRelatorio() { Numero = int.Parse(chave.Substring(25, 9)), Maquina = mes.PDV.Numero, Chave = chave };
                    // Set on both kinds of row, so a receipt present in both places ends with
                    // EmBase and EmDisco both true.
                    linhas[chave].EmDisco = true;
                }
            }
            // Ordered by PDV, then by receipt number, for the grid.
            return linhas.Values.OrderBy(item => item.Maquina).ThenBy(item => item.Numero).ToList();
        }

        #endregion

        #region Eventos

        private void botaoProcessar_ClickEvent(object sender, EventArgs e)
        {
            if (!periodo.PodeConfirmar())
                return;
            periodo.Confirmar();
            // Both buttons stay off while Processar runs, so neither a second run nor a close can
            // start in the middle of it.
            botaoProcessar.Enabled = botaoFechar.Enabled = false;
            fSincronizar.Processar();
            botaoProcessar.Enabled = botaoFechar.Enabled = true;

            List<MesInfo> pastas = meses();
            // Fill runs on every folder before relatorio reads them and before Arquivos is summed
            // for the total.
            pastas.ForEach(item => item.Fill());
            List<XmlRelatorio> linhas = relatorio(pastas);
            gridRelatorio.DataSource = linhas;
            // The first figure counts report rows with EmBase; the second sums Arquivos over the
            // folders rather than counting report rows.
            labelTotal.Text = string.Format("{0} cupons na base, {1} Xmls no servidor.", linhas.Count(item => item.EmBase), pastas.Sum(item => item.Arquivos));
        }

        /// <summary>
        /// Cancelar pede a parada, que a sincronização confere a cada arquivo.
        /// </summary>
        private void progresso_CancelClick(object sender, EventArgs e)
        {
            ((IServicos)fServidor).OnStatus(Processamento.Parando);
        }

        private void botaoFechar_ClickEvent(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Designer

        /// <summary>
        /// The progress control and the report grid share the point 8,172; the constructor hides
        /// progress, so the grid is what shows there.
        /// </summary>
        private void InitializeComponent()
        {
            this.periodo = new PeriodoEditor();
            this.progresso = new CopiaArquivosProgresso();
            this.gridRelatorio = new DataGridView();
            this.labelTotal = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridRelatorio)).BeginInit();
            this.SuspendLayout();
            // 
            // periodo
            // 
            this.periodo.Location = new Point(8, 8);
            this.periodo.Name = "periodo";
            this.periodo.Size = new Size(505, 160);
            this.periodo.TabIndex = 0;
            this.botaoProcessar = botao("botaoProcessar", "Copiar e conferir", 520, 26, 130, this.botaoProcessar_ClickEvent);
            // 
            // progresso
            // 
            this.progresso.Location = new Point(8, 172);
            this.progresso.Name = "progresso";
            this.progresso.Size = new Size(654, 145);
            this.progresso.TabIndex = 2;
            this.progresso.CancelClick += new EventHandler(this.progresso_CancelClick);
            // 
            // gridRelatorio
            // 
            this.gridRelatorio.AllowUserToAddRows = false;
            this.gridRelatorio.AllowUserToDeleteRows = false;
            this.gridRelatorio.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridRelatorio.AutoGenerateColumns = false;
            this.gridRelatorio.Columns.AddRange(new DataGridViewColumn[] { coluna("Numero", "Número", 80), coluna("Maquina", "PDV", 50),
                coluna("Chave", "Chave", 300), coluna("EmBaseTexto", "Na base", 70), coluna("EmDiscoTexto", "No disco", 70) });
            this.gridRelatorio.Location = new Point(8, 172);
            this.gridRelatorio.Name = "gridRelatorio";
            this.gridRelatorio.ReadOnly = true;
            this.gridRelatorio.RowHeadersVisible = false;
            this.gridRelatorio.Size = new Size(654, 250);
            this.gridRelatorio.TabIndex = 3;
            // 
            // labelTotal
            // 
            this.labelTotal.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelTotal.Location = new Point(8, 428);
            this.labelTotal.Name = "labelTotal";
            this.labelTotal.Size = new Size(500, 23);
            this.labelTotal.TextAlign = ContentAlignment.MiddleLeft;
            this.botaoFechar = botao("botaoFechar", "Fechar", 563, 428, 99, this.botaoFechar_ClickEvent);
            this.botaoFechar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // 
            // FormManutencao
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(670, 459);
            this.Controls.Add(this.periodo);
            this.Controls.Add(this.botaoProcessar);
            this.Controls.Add(this.progresso);
            this.Controls.Add(this.gridRelatorio);
            this.Controls.Add(this.labelTotal);
            this.Controls.Add(this.botaoFechar);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormManutencao";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Manutenção";
            ((System.ComponentModel.ISupportInitialize)(this.gridRelatorio)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
