/*
 * Edits the accountant records. The left list shows every row ordered by Nome; selecting one
 * copies its fields into the controls through editar, which also keeps that object in
 * fContabilista. Gravar validates, copies the controls back into that same object and saves it
 * with DbTabelaDef.Gravar, which inserts when Codigo is 0 and updates otherwise. The list is then
 * reloaded, reselecting the saved Codigo. Excluir deletes the current row after confirmation and
 * reloads. Each database action opens its own DbSql inside a using block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garlavel.Controls;

namespace Garlavel
{
    /// <summary>
    /// Cadastro dos contabilistas (Tabela_Sped_Contabilista): o endereço pelo EnderecoEdit, com a
    /// pesquisa de CEP, e os documentos pelos editores de CPF e CNPJ.
    /// </summary>
    public class FormContabilista : FormBase
    {
        #region Variaveis

        /// <summary>
        /// O contabilista em edição; Codigo 0 é um novo.
        /// </summary>
        private Tabela_Sped_Contabilista fContabilista;

        private ListBox listContabilista;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private TextoEdit textNome;
        private EnderecoEdit endereco;
        private TextoEdit textTelefone;
        private TextoEdit textFax;
        private TextoEdit textEmail;
        private CPFEdit textCpf;
        private CNPJEdit textCnpj;
        private TextoEdit textCRC;
        private AxXtremeSuiteControls.AxPushButton botaoNovo;
        private AxXtremeSuiteControls.AxPushButton botaoGravar;
        private AxXtremeSuiteControls.AxPushButton botaoExcluir;

        #endregion

        public FormContabilista()
        {
            InitializeComponent();
        }

        public override void OnInterface()
        {
            // Passing 0 falls back to the first row when no row has Codigo 0; an empty table
            // leaves a blank new record.
            carregarLista(0);
        }

        #region Métodos

        /// <summary>
        /// Reloads the list and selects the row with the given Codigo, or else the first. For
        /// example, after saving Codigo 7, row 7 is selected again; after a delete, 0 selects the
        /// first row.
        /// </summary>
        private void carregarLista(int codigo)
        {
            List<Tabela_Sped_Contabilista> contabilistas;
            using (DbSql sql = new DbSql())
                contabilistas = DbTabelaDef.CarregarTodos<Tabela_Sped_Contabilista>(sql, "Nome").ToList();
            listContabilista.DataSource = contabilistas;
            Tabela_Sped_Contabilista escolhido = contabilistas.FirstOrDefault(item => item.Codigo == codigo) ?? contabilistas.FirstOrDefault();
            listContabilista.SelectedItem = escolhido;
            // Called explicitly, so fContabilista matches the selection whether or not setting
            // DataSource and SelectedItem raised SelectedIndexChanged. With no rows it becomes a
            // new record with Codigo 0.
            editar(escolhido ?? new Tabela_Sped_Contabilista());
        }

        private void editar(Tabela_Sped_Contabilista contabilista)
        {
            fContabilista = contabilista;
            textNome.Text = contabilista.Nome;
            // Clears the address control first, so no value from the previously shown record is
            // left behind.
            endereco.ResetText();
            endereco.SetValor(EnderecoEdit.Campos.Endereco, contabilista.Endereco_Logradouro ?? string.Empty);
            endereco.SetValor(EnderecoEdit.Campos.Numero, contabilista.Endereco_Numero ?? string.Empty);
            endereco.SetValor(EnderecoEdit.Campos.Complemento, contabilista.Endereco_Complemento ?? string.Empty);
            endereco.SetValor(EnderecoEdit.Campos.Bairro, contabilista.Bairro ?? string.Empty);
            endereco.SetValor(EnderecoEdit.Campos.Cidade, contabilista.Cidade ?? string.Empty);
            endereco.SetValor(EnderecoEdit.Campos.IBGE, contabilista.Codigo_Cidade ?? string.Empty);
            endereco.SetValor(EnderecoEdit.Campos.CEP, contabilista.Cep ?? string.Empty);
            endereco.SetValor(EnderecoEdit.Campos.UF, contabilista.Uf ?? string.Empty);
            textTelefone.Text = contabilista.Telefone;
            textFax.Text = contabilista.Fax;
            textEmail.Text = contabilista.EMAIL;
            // Documents are stored with their mask; only the digits go into the CPF and CNPJ
            // editors.
            textCpf.Text = (contabilista.Cpf ?? string.Empty).SomenteNumeros();
            textCnpj.Text = (contabilista.Cnpj ?? string.Empty).SomenteNumeros();
            textCRC.Text = contabilista.CRC;
        }

        #endregion

        #region Eventos

        private void listContabilista_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With nothing selected, as after Novo, the record being edited is kept.
            if (listContabilista.SelectedItem != null)
                editar((Tabela_Sped_Contabilista)listContabilista.SelectedItem);
        }

        private void botaoNovo_ClickEvent(object sender, EventArgs e)
        {
            // Numa lista ligada a um DataSource, a primeira limpeza volta ao primeiro item; a segunda
            // a deixa sem nenhum, e um clique em qualquer item volta a carregá-lo.
            listContabilista.ClearSelected();
            listContabilista.ClearSelected();
            // A fresh object with Codigo 0, so the next Gravar inserts it.
            editar(new Tabela_Sped_Contabilista());
            textNome.Focus();
        }

        /// <summary>
        /// Nome é obrigatório; CPF e CNPJ, quando informados, têm de ser válidos. Os documentos vão
        /// gravados com a máscara.
        /// </summary>
        private void botaoGravar_ClickEvent(object sender, EventArgs e)
        {
            string cpf = textCpf.Text.SomenteNumeros();
            string cnpj = textCnpj.Text.SomenteNumeros();
            List<string> erros = new List<string>();
            // Only an empty name is rejected; a name made of spaces passes. Empty CPF or CNPJ is
            // allowed, and only documents with digits are checked.
            if (string.IsNullOrEmpty(textNome.Text))
                erros.Add("Nome não informado.");
            if (cpf.Length > 0 && !StringUtil.ValidaCPF(cpf))
                erros.Add("CPF inválido.");
            if (cnpj.Length > 0 && !StringUtil.ValidaCNPJ(cnpj))
                erros.Add("CNPJ inválido.");
            if (erros.Count > 0)
            {
                MessageBox.Show(string.Join("\n", erros), "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Values go into the same object the list shows, so on an existing record the list
            // item changes even before the reload.
            fContabilista.Nome = textNome.Text;
            fContabilista.Endereco_Logradouro = endereco.GetValor(EnderecoEdit.Campos.Endereco);
            fContabilista.Endereco_Numero = endereco.GetValor(EnderecoEdit.Campos.Numero);
            fContabilista.Endereco_Complemento = endereco.GetValor(EnderecoEdit.Campos.Complemento);
            fContabilista.Bairro = endereco.GetValor(EnderecoEdit.Campos.Bairro);
            fContabilista.Cidade = endereco.GetValor(EnderecoEdit.Campos.Cidade);
            fContabilista.Codigo_Cidade = endereco.GetValor(EnderecoEdit.Campos.IBGE);
            fContabilista.Cep = endereco.GetValor(EnderecoEdit.Campos.CEP);
            fContabilista.Uf = endereco.GetValor(EnderecoEdit.Campos.UF);
            fContabilista.Telefone = textTelefone.Text;
            fContabilista.Fax = textFax.Text;
            fContabilista.EMAIL = textEmail.Text;
            fContabilista.Cpf = StringUtil.FormatarCPF(cpf);
            fContabilista.Cnpj = StringUtil.FormatarCNPJ(cnpj);
            fContabilista.CRC = textCRC.Text;
            using (DbSql sql = new DbSql())
                fContabilista.Gravar(sql);
            // Reselects by Codigo, which for a new record is the value Gravar wrote back into the
            // key.
            carregarLista(fContabilista.Codigo);
        }

        private void botaoExcluir_ClickEvent(object sender, EventArgs e)
        {
            // Codigo 0 is a record never saved, so there is no row to delete.
            if (fContabilista.Codigo == 0)
                return;
            if (MessageBox.Show(string.Format("Excluir o contabilista {0}?", fContabilista.Nome), "Controle CF-e", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            using (DbSql sql = new DbSql())
                sql.Excluir("Tabela_Sped_Contabilista", "Codigo", fContabilista.Codigo);
            carregarLista(0);
        }

        #endregion

        #region Designer

        /// <summary>
        /// DisplayMember Nome makes the list show names. Nome and CRC are upper-cased as typed, and
        /// the MaxLength values cap text length before Gravar applies any DbTamanho limit.
        /// </summary>
        private void InitializeComponent()
        {
            this.listContabilista = new ListBox();
            this.label1 = rotulo("Nome", 214, 8);
            this.label2 = rotulo("Telefone", 214, 172);
            this.label3 = rotulo("Fax", 400, 172);
            this.label4 = rotulo("E-mail", 214, 198);
            this.label5 = rotulo("CPF", 214, 224);
            this.label6 = rotulo("CNPJ", 400, 224);
            this.label7 = rotulo("CRC", 214, 250);
            this.textNome = new TextoEdit();
            this.endereco = new EnderecoEdit();
            this.textTelefone = new TextoEdit();
            this.textFax = new TextoEdit();
            this.textEmail = new TextoEdit();
            this.textCpf = new CPFEdit();
            this.textCnpj = new CNPJEdit();
            this.textCRC = new TextoEdit();
            this.SuspendLayout();
            // 
            // listContabilista
            // 
            this.listContabilista.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.listContabilista.DisplayMember = "Nome";
            this.listContabilista.IntegralHeight = false;
            this.listContabilista.Location = new Point(8, 8);
            this.listContabilista.Name = "listContabilista";
            this.listContabilista.Size = new Size(200, 310);
            this.listContabilista.TabIndex = 0;
            this.listContabilista.SelectedIndexChanged += new EventHandler(this.listContabilista_SelectedIndexChanged);
            // 
            // textNome
            // 
            this.textNome.CharacterCasing = CharacterCasing.Upper;
            this.textNome.Location = new Point(286, 8);
            this.textNome.MaxLength = 50;
            this.textNome.Name = "textNome";
            this.textNome.Size = new Size(300, 20);
            this.textNome.TabIndex = 1;
            // 
            // endereco
            // 
            this.endereco.Location = new Point(220, 36);
            this.endereco.MostraIBGE = true;
            this.endereco.Name = "endereco";
            this.endereco.TabIndex = 2;
            // 
            // textTelefone
            // 
            this.textTelefone.Location = new Point(286, 172);
            this.textTelefone.MaxLength = 14;
            this.textTelefone.Name = "textTelefone";
            this.textTelefone.Size = new Size(110, 20);
            this.textTelefone.TabIndex = 3;
            // 
            // textFax
            // 
            this.textFax.Location = new Point(472, 172);
            this.textFax.MaxLength = 14;
            this.textFax.Name = "textFax";
            this.textFax.Size = new Size(114, 20);
            this.textFax.TabIndex = 4;
            // 
            // textEmail
            // 
            this.textEmail.Location = new Point(286, 198);
            this.textEmail.MaxLength = 200;
            this.textEmail.Name = "textEmail";
            this.textEmail.Size = new Size(300, 20);
            this.textEmail.TabIndex = 5;
            // 
            // textCpf
            // 
            this.textCpf.Location = new Point(286, 224);
            this.textCpf.Name = "textCpf";
            this.textCpf.Size = new Size(110, 20);
            this.textCpf.TabIndex = 6;
            // 
            // textCnpj
            // 
            this.textCnpj.Location = new Point(472, 224);
            this.textCnpj.Name = "textCnpj";
            this.textCnpj.Size = new Size(114, 20);
            this.textCnpj.TabIndex = 7;
            // 
            // textCRC
            // 
            this.textCRC.CharacterCasing = CharacterCasing.Upper;
            this.textCRC.Location = new Point(286, 250);
            this.textCRC.MaxLength = 15;
            this.textCRC.Name = "textCRC";
            this.textCRC.Size = new Size(110, 20);
            this.textCRC.TabIndex = 8;
            this.botaoNovo = botao("botaoNovo", "Novo", 336, 290, 80, this.botaoNovo_ClickEvent);
            this.botaoGravar = botao("botaoGravar", "Gravar", 421, 290, 80, this.botaoGravar_ClickEvent);
            this.botaoExcluir = botao("botaoExcluir", "Excluir", 506, 290, 80, this.botaoExcluir_ClickEvent);
            // 
            // FormContabilista
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(596, 326);
            this.Controls.AddRange(new Control[] { this.listContabilista, this.label1, this.textNome, this.endereco, this.label2, this.textTelefone,
                this.label3, this.textFax, this.label4, this.textEmail, this.label5, this.textCpf, this.label6, this.textCnpj, this.label7, this.textCRC,
                this.botaoNovo, this.botaoGravar, this.botaoExcluir });
            this.Name = "FormContabilista";
            this.Text = "Contabilista";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
