/*
 * Shows a modal dialog for picking a CEP from a database. The caller sets the Pesquisa properties
 * before showing it. On display the form shows those values in a summary panel, fills the UF list
 * (which fills the city list), runs a street search and highlights the street matching the given
 * address. The user can change UF or city, search again, or type in the street box to move the
 * grid's current row. OK or a double click copies the chosen values into the Resultado properties
 * and returns DialogResult.OK, while Cancel and Escape only close. Each new city query or street
 * search disposes the table it replaces.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Garlavel.Controls
{
    public class FormSelecionarCEP : Form
    {
        private System.ComponentModel.IContainer components;

        public FormSelecionarCEP()
        {
            // The captions are set after InitializeComponent, which loads each button's stored
            // OcxState, so these values take precedence over it.
            this.InitializeComponent();
            this.botaoOk.Caption = "OK";
            this.botaoCancelar.Caption = "Cancelar";
        }

        #region Propriedades Públicas

        /// <summary>
        /// The Resultado properties stay null until OK is pressed, and which of them are filled
        /// depends on the branch taken in botaoOk_ClickEvent.
        /// </summary>
        public string ResultadoUF
        {
            get { return this.fResultadoUF; }
        } // fim da Propriedade ResultadoUF
        public string ResultadoCidade
        {
            get { return this.fResultadoCidade; }
        } // fim da Propriedade ResultadoCidade
        public string ResultadoEndereco
        {
            get { return this.fResultadoEndereco; }
        } // fim da Propriedade ResultadoEndereco
        public string ResultadoBairro
        {
            get { return this.fResultadoBairro; }
        } // fim da Propriedade ResultadoBairro
        public string ResultadoCEP
        {
            get { return this.fResultadoCEP; }
        } // fim da Propriedade ResultadoCEP

        /// <summary>
        /// These inputs are read only in OnShown, so they must be set before the form is shown;
        /// null or empty values are ignored.
        /// </summary>
        public string PesquisaUF { get; set; }
        public string PesquisaCidade { get; set; }
        public string PesquisaEndereco { get; set; }
        public string PesquisaBairro { get; set; }
        public string PesquisaCEP { get; set; }

        #endregion
        #region Private
        /// <summary>
        /// Holds the rows of the current street search; the grid is bound to a view over it, and OK
        /// reads the selected row back from it.
        /// </summary>
        private System.Data.DataTable tableResultado;
        private System.Windows.Forms.ComboBox comboUF;
        private System.Windows.Forms.TextBox textLogradouro;
        private System.Windows.Forms.DataGridView gridResultados;
        private AxXtremeSuiteControls.AxPushButton botaoOk;
        private AxXtremeSuiteControls.AxPushButton botaoCancelar;
        private string fResultadoUF;
        private System.Windows.Forms.ComboBox comboCidade;
        private string fResultadoCidade;
        private string fResultadoEndereco;
        private string fResultadoBairro;
        private string fResultadoCEP;
        private System.Windows.Forms.Label labelUFCombo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Button botaoPesquisar;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel panelResumo;
        private System.Windows.Forms.Label labelUF;
        private System.Windows.Forms.Label labelEndereco;
        private System.Windows.Forms.Label labelCEP;
        private System.Windows.Forms.Label labelCidade;
        private System.Windows.Forms.Label labelBairro;
        #endregion
        #region Eventos Privados

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Summary labels have no designer text, so any input left empty leaves its label
            // blank.
            if (!string.IsNullOrEmpty(PesquisaUF))
            {
                labelUF.Text = string.Format("UF: {0}", PesquisaUF);
            }

            if (!string.IsNullOrEmpty(PesquisaEndereco))
            {
                labelEndereco.Text = string.Format("Endereço: {0}", PesquisaEndereco);
            }

            if (!string.IsNullOrEmpty(PesquisaCEP))
            {
                labelCEP.Text = string.Format("CEP Atual: {0}", PesquisaCEP);
            }

            if (!string.IsNullOrEmpty(PesquisaCidade))
            {
                labelCidade.Text = string.Format("Cidade: {0}", PesquisaCidade);
            }

            if (!string.IsNullOrEmpty(PesquisaBairro))
            {
                labelBairro.Text = string.Format("Bairro: {0}", PesquisaBairro);
            }

            // With auto generation off, only the three designer columns appear, bound by name to
            // the Rua, Bairro and Cep result columns.
            gridResultados.AutoGenerateColumns = false;
            // carregaUFs selects the first UF, which raises SelectedIndexChanged and loads that
            // UF's cities. Setting the UF below reloads the list again, so the city can only be
            // selected after it.
            this.carregaUFs();
            if (!string.IsNullOrEmpty(PesquisaUF))
            {
                comboUF.SelectedItem = PesquisaUF;
            }
            if (!string.IsNullOrEmpty(PesquisaCidade))
            {
                // ValueMember is "Nome", so PesquisaCidade is matched against the city name
                // column.
                comboCidade.SelectedValue = PesquisaCidade;
            }

            // This first search skips podePesquisarCEPs, so no warning box appears while the form
            // opens.
            this.pesquisarCEPs();

            // The street text is set after the search because its TextChanged handler scans the
            // grid rows, which must already be loaded.
            if (!string.IsNullOrEmpty(PesquisaEndereco))
            {
                textLogradouro.Text = PesquisaEndereco;
            }
        }

        /// <summary>
        /// Fills the UF combo with the distinct UFs of TABELA_CIDADE. When there is at most one UF
        /// the combo is disabled, leaving the single entry (or none) fixed.
        /// </summary>
        private void carregaUFs()
        {
            comboUF.Items.Clear();
            using (var db = new DbSql(EnderecoEdit.BaseCEPs))
            {
                using (var table = db.Fill(@"SELECT DISTINCT UF FROM TABELA_CIDADE"))
                {
                    if (table != null)
                    {
                        foreach (System.Data.DataRow row in table.Rows)
                        {
                            comboUF.Items.Add(row["UF"].ToString());
                        }
                    }
                }
            }

            if (comboUF.Items.Count > 0)
            {
                comboUF.SelectedIndex = 0;
            }
            if (comboUF.Items.Count <= 1)
            {
                comboUF.Enabled = false;
            }
        }

        /// <summary>
        /// Rebinds the city combo to the cities of the given UF, ordered by name. The previous
        /// table is disposed first, so only one city table is kept alive.
        /// </summary>
        private void consultaCidades(string uf)
        {
            if (comboCidade.DataSource != null)
            {
                var view = (DataView)comboCidade.DataSource;
                view.Table.Dispose();
            }
            using (var db = new DbSql(EnderecoEdit.BaseCEPs))
            {
                // Single quotes are doubled so a quote inside the UF cannot end the SQL literal; a
                // null UF becomes an empty string.
                var table = db.Fill(string.Format("SELECT NOME, CEP FROM TABELA_CIDADE WHERE TABELA_CIDADE.UF = '{0}' ORDER BY NOME", (uf ?? string.Empty).Replace("'", "''")));
                comboCidade.DataSource = new DataView(table);
            }
        }

        /// <summary>
        /// Only the first missing field is reported: with both UF and city empty, only the UF
        /// warning is shown. Returns true only when both combos have text.
        /// </summary>
        private bool podePesquisarCEPs()
        {
            string mensagem = null;
            if (mensagem == null && string.IsNullOrEmpty(comboUF.Text))
            {
                mensagem = "Nenhuma UF selecionada!";
            }
            if (mensagem == null && string.IsNullOrEmpty(comboCidade.Text))
            {
                mensagem = "Nenhuma Cidade selecionada!";
            }
            if (!string.IsNullOrEmpty(mensagem))
            {
                MessageBox.Show(mensagem, "Garlavel", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return (mensagem == null);
        }

        /// <summary>
        /// Runs the street query for the selected UF and city and rebinds the grid to the new
        /// result.
        /// </summary>
        private void pesquisarCEPs()
        {
            // Obtem a cidade, UF e logradouro (filtros)
            string cidade = null;
            // Obtém a cidade (Cidade(Bairro))
            if (comboCidade.Text.Contains(@"("))
            {
                // A city entry shaped like "Santos (Centro)" keeps the text before the character
                // preceding '('. Here '(' is at index 7, so Substring(0, 6) gives "Santos".
                cidade = comboCidade.Text.Substring(0, comboCidade.Text.IndexOf(@"(") - 1);
                var bairro = comboCidade.Text.Substring(comboCidade.Text.IndexOf(@"(") + 1, comboCidade.Text.IndexOf(@")") - comboCidade.Text.IndexOf(@"(") - 1);
            }
            else
            {
                cidade = comboCidade.Text.Trim();
            }
            // Monta a Sql de pesquisa
            System.Collections.Generic.List<string> lstWhere = new System.Collections.Generic.List<string>();
            // Both filters are always present and joined with AND, with quotes doubled as in
            // consultaCidades.
            lstWhere.Add(string.Format("Tabela_Cidade.UF = '{0}'", comboUF.Text.Replace("'", "''")));
            lstWhere.Add(string.Format("Tabela_Cidade.Nome = '{0}'", cidade.Replace("'", "''")));
            // The LEFT JOINs keep a city row even when it has no streets. Bairro comes from the
            // street unless the city name contains '(', in which case it is the text before '('.
            // The CEP is the city's own when it is not null, otherwise the street's.
            string sql = @"SELECT 
Tabela_Ruas.Nome AS Rua  
,IIF( INSTR(Tabela_Cidade.Nome,'(') = 0,Tabela_Ruas.Bairro, MID(Tabela_Cidade.Nome, 1, INSTR(Tabela_Cidade.Nome,'(') - 1)) AS Bairro
,IIF( INSTR(Tabela_Cidade.Nome,'(') = 0,Tabela_Cidade.Nome, MID(Tabela_Cidade.Nome,1, INSTR(Tabela_Cidade.Nome,'(') + 1) )  AS Cidade, Tabela_Cidade.UF
,IIF( ISNULL(tabela_cidade.cep) ,Tabela_Ruas.Cep,Tabela_Cidade.Cep) AS CEP
,Tabela_Tipo_Log.TIPO_LOGRADOURO
,Tabela_Tipo_Log.ABREVIATURA 
FROM (Tabela_Cidade LEFT JOIN Tabela_Ruas ON Tabela_Cidade.Codigo = Tabela_Ruas.Cidade)
LEFT JOIN Tabela_Tipo_Log ON Tabela_Ruas.COD_TP_LOG = Tabela_Tipo_Log.COD_TP_LOG 
WHERE {0}
ORDER BY Tabela_Ruas.Nome";
            sql = string.Format(sql, string.Join(" AND ", lstWhere.ToArray()));
            // The old result table is disposed before it is replaced.
            if (this.tableResultado != null)
            {
                this.tableResultado.Dispose();
            }
            using (var db = new DbSql(EnderecoEdit.BaseCEPs))
            {
                this.tableResultado = db.Fill(sql);
            }
            this.gridResultados.DataSource = new DataView(this.tableResultado);
        }

        /// <summary>
        /// Any UF change, including the programmatic ones in carregaUFs and OnShown, reloads the
        /// city list.
        /// </summary>
        private void comboUF_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.consultaCidades(comboUF.Text);
        }

        /// <summary>
        /// KeyPreview is enabled in the designer, so Escape reaches this handler even when a child
        /// control has focus.
        /// </summary>
        private void FormSelecionarCEP_KeyDown(object sender, KeyEventArgs e)
        {
            // Cancela o form caso se pressione ESC
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void botaoPesquisar_Click(object sender, EventArgs e)
        {
            if (this.podePesquisarCEPs())
            {
                this.pesquisarCEPs();
            }
        }

        /// <summary>
        /// Closes without setting DialogResult to OK, so the Resultado properties are left
        /// unchanged.
        /// </summary>
        private void botaoCancelar_ClickEvent(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Copies the selection into the Resultado fields and closes with OK. A city entry
        /// containing '(' takes precedence over any grid row, and an empty result takes only the
        /// city text.
        /// </summary>
        private void botaoOk_ClickEvent(object sender, EventArgs e)
        {
            // Se a cidadeo possuir o bairro no mesmo campo
            if (comboCidade.Text.Contains(@"("))
            {
                // For "Santos (Centro)", '(' is at 7 and ')' is at 14, so the bairro is
                // Substring(8, 6) = "Centro".
                fResultadoCidade = comboCidade.Text.Substring(0, comboCidade.Text.IndexOf(@"(") - 1);
                fResultadoBairro = comboCidade.Text.Substring(comboCidade.Text.IndexOf(@"(") + 1, comboCidade.Text.IndexOf(@")") - comboCidade.Text.IndexOf(@"(") - 1);
            }
            else if (tableResultado.Rows.Count == 0)
            {
                fResultadoCidade = comboCidade.Text;
            }
            else
            {
                // Uses the grid's current row, which selecionarLogradouro moves as the user types.
                var row = (DataRowView)gridResultados.CurrentRow.DataBoundItem;
                var rua = row.Row;
                fResultadoEndereco = rua["Rua"].ToString().Trim();
                // Street names longer than EnderecoEdit.QuantidadeCaracteres_Endereco are cut to
                // that many characters.
                if (fResultadoEndereco.Length > EnderecoEdit.QuantidadeCaracteres_Endereco)
                {
                    fResultadoEndereco = fResultadoEndereco.Substring(0, EnderecoEdit.QuantidadeCaracteres_Endereco);
                }
                // Obtém o nome do bairro
                fResultadoBairro = rua["Bairro"].ToString();
                fResultadoCidade = rua["Cidade"].ToString();
                fResultadoUF = rua["UF"].ToString();
                fResultadoCEP = rua["CEP"].ToString();
            }
            // DialogResult is set before Close so the caller of ShowDialog receives OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Makes the first grid row whose street contains the typed text the current row, and
        /// scrolls so it is visible.
        /// </summary>
        private void selecionarLogradouro()
        {
            bool encontrado = false;
            for (var linha = 0; linha < this.gridResultados.RowCount; linha++)
            {
                // Contains is case-sensitive, but the text box forces upper case. Empty text
                // matches the first row.
                if (this.gridResultados.Rows[linha].Cells[0].Value.ToString().Contains(this.textLogradouro.Text))
                {
                    encontrado = true;
                    // The current row is the one OK returns; making it current also selects it.
                    this.gridResultados.CurrentCell = this.gridResultados.Rows[linha].Cells[0];
                    // Matches within the first four rows (index 3 or less) need no scrolling. A
                    // match at row 10 sets row 10 as the first displayed row.
                    if ((linha - 3) <= 0)
                    {
                        break;
                    }
                    this.gridResultados.FirstDisplayedScrollingRowIndex = linha;
                    break;
                }
            }
            // When nothing matches, the grid scrolls back to the top but the current row is left
            // unchanged.
            if (!encontrado && this.gridResultados.RowCount > 0)
            {
                this.gridResultados.FirstDisplayedScrollingRowIndex = 0;
            }
        }

        /// <summary>
        /// A double click confirms exactly as the OK button does.
        /// </summary>
        private void gridResultados_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            this.botaoOk_ClickEvent(this.botaoOk, EventArgs.Empty);
        }

        private void textLogradouro_TextChanged(object sender, EventArgs e)
        {
            this.selecionarLogradouro();
        }

        /// <summary>
        /// The components container owns the image list, so disposing it releases the list too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelecionarCEP));
            this.comboUF = new System.Windows.Forms.ComboBox();
            this.textLogradouro = new System.Windows.Forms.TextBox();
            this.gridResultados = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.botaoOk = new AxXtremeSuiteControls.AxPushButton();
            this.botaoCancelar = new AxXtremeSuiteControls.AxPushButton();
            this.comboCidade = new System.Windows.Forms.ComboBox();
            this.labelUFCombo = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.botaoPesquisar = new System.Windows.Forms.Button();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.labelUF = new System.Windows.Forms.Label();
            this.labelEndereco = new System.Windows.Forms.Label();
            this.labelCEP = new System.Windows.Forms.Label();
            this.labelCidade = new System.Windows.Forms.Label();
            this.labelBairro = new System.Windows.Forms.Label();
            this.panelResumo = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.gridResultados)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.botaoOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.botaoCancelar)).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            this.panelResumo.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboUF
            // 
            this.comboUF.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboUF.FormattingEnabled = true;
            this.comboUF.Location = new System.Drawing.Point(12, 22);
            this.comboUF.Name = "comboUF";
            this.comboUF.Size = new System.Drawing.Size(43, 21);
            this.comboUF.TabIndex = 3;
            this.comboUF.SelectedIndexChanged += new System.EventHandler(this.comboUF_SelectedIndexChanged);
            // 
            // textLogradouro
            // 
            this.textLogradouro.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textLogradouro.Location = new System.Drawing.Point(298, 23);
            this.textLogradouro.Name = "textLogradouro";
            this.textLogradouro.Size = new System.Drawing.Size(236, 20);
            this.textLogradouro.TabIndex = 5;
            this.textLogradouro.TextChanged += new System.EventHandler(this.textLogradouro_TextChanged);
            // 
            // gridResultados
            // 
            this.gridResultados.AllowUserToAddRows = false;
            this.gridResultados.AllowUserToDeleteRows = false;
            this.gridResultados.BackgroundColor = System.Drawing.SystemColors.Control;
            this.gridResultados.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridResultados.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3});
            this.gridResultados.Location = new System.Drawing.Point(10, 48);
            this.gridResultados.MultiSelect = false;
            this.gridResultados.Name = "gridResultados";
            this.gridResultados.ReadOnly = true;
            this.gridResultados.RowHeadersWidth = 25;
            this.gridResultados.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridResultados.RowTemplate.Height = 21;
            this.gridResultados.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridResultados.Size = new System.Drawing.Size(550, 238);
            this.gridResultados.TabIndex = 6;
            this.gridResultados.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridResultados_CellContentDoubleClick);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.DataPropertyName = "Rua";
            this.Column1.HeaderText = "Logradouros";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.DataPropertyName = "Bairro";
            this.Column2.HeaderText = "Bairros";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.Width = 180;
            // 
            // Column3
            // 
            this.Column3.DataPropertyName = "Cep";
            this.Column3.HeaderText = "CEP";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Width = 80;
            // 
            // botaoOk
            // 
            this.botaoOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botaoOk.Location = new System.Drawing.Point(354, 354);
            this.botaoOk.Name = "botaoOk";
            this.botaoOk.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("botaoOk.OcxState")));
            this.botaoOk.Size = new System.Drawing.Size(99, 23);
            this.botaoOk.TabIndex = 7;
            this.botaoOk.ClickEvent += new System.EventHandler(this.botaoOk_ClickEvent);
            // 
            // botaoCancelar
            // 
            this.botaoCancelar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.botaoCancelar.Location = new System.Drawing.Point(459, 354);
            this.botaoCancelar.Name = "botaoCancelar";
            this.botaoCancelar.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("botaoCancelar.OcxState")));
            this.botaoCancelar.Size = new System.Drawing.Size(99, 23);
            this.botaoCancelar.TabIndex = 8;
            this.botaoCancelar.ClickEvent += new System.EventHandler(this.botaoCancelar_ClickEvent);
            // 
            // comboCidade
            // 
            this.comboCidade.DisplayMember = "Nome";
            this.comboCidade.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCidade.FormattingEnabled = true;
            this.comboCidade.Location = new System.Drawing.Point(58, 22);
            this.comboCidade.Name = "comboCidade";
            this.comboCidade.Size = new System.Drawing.Size(234, 21);
            this.comboCidade.TabIndex = 4;
            this.comboCidade.ValueMember = "Nome";
            // 
            // labelUFCombo
            // 
            this.labelUFCombo.Location = new System.Drawing.Point(12, 2);
            this.labelUFCombo.Name = "labelUFCombo";
            this.labelUFCombo.Size = new System.Drawing.Size(39, 17);
            this.labelUFCombo.TabIndex = 0;
            this.labelUFCombo.Text = "UF";
            this.labelUFCombo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(57, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(199, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "Cidade";
            this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(298, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(260, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Logradouro";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "imgPesquisa_0.jpg");
            this.imageList.Images.SetKeyName(1, "imgPesquisa_1.jpg");
            // 
            // botaoPesquisar
            // 
            this.botaoPesquisar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.botaoPesquisar.FlatAppearance.BorderSize = 0;
            this.botaoPesquisar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.botaoPesquisar.ImageIndex = 0;
            this.botaoPesquisar.ImageList = this.imageList;
            this.botaoPesquisar.Location = new System.Drawing.Point(537, 22);
            this.botaoPesquisar.Name = "botaoPesquisar";
            this.botaoPesquisar.Size = new System.Drawing.Size(23, 22);
            this.botaoPesquisar.TabIndex = 10;
            this.botaoPesquisar.UseVisualStyleBackColor = true;
            this.botaoPesquisar.Click += new System.EventHandler(this.botaoPesquisar_Click);
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.labelUF, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.labelEndereco, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.labelCEP, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.labelCidade, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.labelBairro, 1, 1);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 2);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(546, 51);
            this.tableLayoutPanel.TabIndex = 11;
            this.tableLayoutPanel.TabStop = true;
            // 
            // labelUF
            // 
            this.labelUF.AutoSize = true;
            this.labelUF.BackColor = System.Drawing.Color.Transparent;
            this.labelUF.Location = new System.Drawing.Point(3, 0);
            this.labelUF.Name = "labelUF";
            this.labelUF.Size = new System.Drawing.Size(0, 13);
            this.labelUF.TabIndex = 0;
            // 
            // labelEndereco
            // 
            this.labelEndereco.AutoSize = true;
            this.labelEndereco.BackColor = System.Drawing.Color.Transparent;
            this.labelEndereco.Location = new System.Drawing.Point(3, 17);
            this.labelEndereco.Name = "labelEndereco";
            this.labelEndereco.Size = new System.Drawing.Size(0, 13);
            this.labelEndereco.TabIndex = 0;
            // 
            // labelCEP
            // 
            this.labelCEP.AutoSize = true;
            this.labelCEP.BackColor = System.Drawing.Color.Transparent;
            this.labelCEP.Location = new System.Drawing.Point(3, 34);
            this.labelCEP.Name = "labelCEP";
            this.labelCEP.Size = new System.Drawing.Size(0, 13);
            this.labelCEP.TabIndex = 0;
            // 
            // labelCidade
            // 
            this.labelCidade.AutoSize = true;
            this.labelCidade.BackColor = System.Drawing.Color.Transparent;
            this.labelCidade.Location = new System.Drawing.Point(276, 0);
            this.labelCidade.Name = "labelCidade";
            this.labelCidade.Size = new System.Drawing.Size(0, 13);
            this.labelCidade.TabIndex = 0;
            // 
            // labelBairro
            // 
            this.labelBairro.AutoSize = true;
            this.labelBairro.BackColor = System.Drawing.Color.Transparent;
            this.labelBairro.Location = new System.Drawing.Point(276, 17);
            this.labelBairro.Name = "labelBairro";
            this.labelBairro.Size = new System.Drawing.Size(0, 13);
            this.labelBairro.TabIndex = 0;
            // 
            // panelResumo
            // 
            this.panelResumo.BackColor = System.Drawing.SystemColors.Control;
            this.panelResumo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelResumo.Controls.Add(this.tableLayoutPanel);
            this.panelResumo.Location = new System.Drawing.Point(10, 292);
            this.panelResumo.Name = "panelResumo";
            this.panelResumo.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.panelResumo.Size = new System.Drawing.Size(550, 57);
            this.panelResumo.TabIndex = 12;
            // 
            // FormSelecionarCEP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(567, 385);
            this.Controls.Add(this.panelResumo);
            this.Controls.Add(this.botaoPesquisar);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelUFCombo);
            this.Controls.Add(this.botaoCancelar);
            this.Controls.Add(this.botaoOk);
            this.Controls.Add(this.gridResultados);
            this.Controls.Add(this.textLogradouro);
            this.Controls.Add(this.comboCidade);
            this.Controls.Add(this.comboUF);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSelecionarCEP";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Catálogo de CEPs";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormSelecionarCEP_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.gridResultados)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.botaoOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.botaoCancelar)).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.panelResumo.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
