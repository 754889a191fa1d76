/*
 * Edits the server's PDVs through a list bound to a fresh copy of fServidor.PDVs and fields that
 * show fPDV. fPDV is either the selected PDV or a new one from fServidor.Novo. Saving runs four
 * PDV checks, writes the fields back, records the PDV, reloads the server's PDVs and rebuilds the
 * list on the saved ID. Deleting records, reloads and falls back to the first PDV. carregarLista
 * is where the list is rebuilt, and it ends by calling editar, so the fields are refreshed each
 * time.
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
    /// Cadastro dos PDVs do servidor: a lista à esquerda (os que passam da licença aparecem sem
    /// licença) e o PDV escolhido à direita.
    /// </summary>
    public class FormPDV : FormBase
    {
        #region Variaveis

        private Servidor fServidor;
        /// <summary>
        /// O PDV em edição, novo (ID 0) ou da lista.
        /// </summary>
        private PDV fPDV;

        private ListBox listPDV;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private InteiroEdit textNumero;
        private TextoEdit textNome;
        private TextoEdit textCaminho;
        private DateTimePicker dataValidade;
        private AxXtremeSuiteControls.AxPushButton botaoNovo;
        private AxXtremeSuiteControls.AxPushButton botaoGravar;
        private AxXtremeSuiteControls.AxPushButton botaoExcluir;

        #endregion

        public FormPDV(Servidor servidor)
        {
            InitializeComponent();
            fServidor = servidor;
        }

        public override void OnInterface()
        {
            carregarLista(0);
        }

        #region Métodos

        /// <summary>
        /// Mostra os PDVs do servidor e escolhe o do ID dado, ou o primeiro.
        /// </summary>
        private void carregarLista(int id)
        {
            List<PDV> pdvs = fServidor.PDVs.ToList();
            listPDV.DataSource = pdvs;
            // ID 0 marks a new PDV, so carregarLista(0) lands on the first PDV in the list.
            PDV escolhido = pdvs.FirstOrDefault(item => item.ID == id) ?? pdvs.FirstOrDefault();
            listPDV.SelectedItem = escolhido;
            // An empty list leaves a new PDV in the fields.
            editar(escolhido ?? fServidor.Novo());
        }

        private void editar(PDV pdv)
        {
            fPDV = pdv;
            textNumero.Value = pdv.Numero;
            textNome.Text = pdv.Nome;
            textCaminho.Text = pdv.Caminho;
            // A Validade never set, with zero ticks, shows today, because DateTimePicker rejects a
            // value below its MinDate.
            dataValidade.Value = pdv.Validade.Ticks == 0 ? DateTime.Today : pdv.Validade;
        }

        #endregion

        #region Eventos

        private void listPDV_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listPDV.SelectedItem != null)
                editar((PDV)listPDV.SelectedItem);
        }

        private void botaoNovo_ClickEvent(object sender, EventArgs e)
        {
            // Numa lista ligada a um DataSource, a primeira limpeza volta ao primeiro item; a segunda
            // a deixa sem nenhum, e um clique em qualquer item volta a carregá-lo.
            listPDV.ClearSelected();
            listPDV.ClearSelected();
            editar(fServidor.Novo());
            textNumero.Focus();
        }

        /// <summary>
        /// Grava o PDV depois das validações do PDV, e relê a lista, que a licença pode ter mudado.
        /// </summary>
        private void botaoGravar_ClickEvent(object sender, EventArgs e)
        {
            // All four checks run, so every failing message is shown at once, one per line. They
            // check the typed values before anything is written into fPDV, and the typed number
            // also goes to CaminhoValido.
            string[] erros = new[] { fPDV.NumeroValido(textNumero.Value), fPDV.NomeValido(textNome.Text),
                fPDV.CaminhoValido(textCaminho.Text, textNumero.Value), fPDV.ValidadeInformada(dataValidade.Value.Date) }
                .Where(item => !item.Sucesso).Select(item => item.ToString()).ToArray();
            if (erros.Length > 0)
            {
                MessageBox.Show(string.Join("\n", erros), "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            fPDV.Numero = textNumero.Value;
            fPDV.Nome = textNome.Text;
            fPDV.Caminho = textCaminho.Text;
            // Only the date part of the picker's value is kept.
            fPDV.SetValidade(dataValidade.Value.Date);
            fServidor.Gravar(fPDV);
            ((IServicos)fServidor).OnCarregarPDVs();
            carregarLista(fPDV.ID);
        }

        private void botaoExcluir_ClickEvent(object sender, EventArgs e)
        {
            // A new, unsaved PDV has nothing to delete.
            if (fPDV.ID == 0)
                return;
            if (MessageBox.Show(string.Format("Excluir o {0}?", fPDV), "Controle CF-e", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            fServidor.Excluir(fPDV);
            ((IServicos)fServidor).OnCarregarPDVs();
            carregarLista(0);
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            this.listPDV = new ListBox();
            this.label1 = rotulo("Número", 214, 8);
            this.label2 = rotulo("Nome", 214, 34);
            this.label3 = rotulo("Caminho", 214, 60);
            this.label4 = rotulo("Certificado", 214, 86);
            this.textNumero = new InteiroEdit();
            this.textNome = new TextoEdit();
            this.textCaminho = new TextoEdit();
            this.dataValidade = new DateTimePicker();
            this.SuspendLayout();
            // 
            // listPDV
            // 
            this.listPDV.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.listPDV.DisplayMember = "Descricao";
            this.listPDV.IntegralHeight = false;
            this.listPDV.Location = new Point(8, 8);
            this.listPDV.Name = "listPDV";
            this.listPDV.Size = new Size(200, 200);
            this.listPDV.TabIndex = 0;
            this.listPDV.SelectedIndexChanged += new EventHandler(this.listPDV_SelectedIndexChanged);
            // 
            // textNumero
            // 
            this.textNumero.Location = new Point(290, 8);
            this.textNumero.MaxLength = 3;
            this.textNumero.Name = "textNumero";
            this.textNumero.Size = new Size(40, 20);
            this.textNumero.TabIndex = 1;
            this.textNumero.TextAlign = HorizontalAlignment.Right;
            // 
            // textNome
            // 
            this.textNome.CharacterCasing = CharacterCasing.Upper;
            this.textNome.Location = new Point(290, 34);
            this.textNome.MaxLength = 100;
            this.textNome.Name = "textNome";
            this.textNome.Size = new Size(250, 20);
            this.textNome.TabIndex = 2;
            // 
            // textCaminho
            // 
            this.textCaminho.Location = new Point(290, 60);
            this.textCaminho.MaxLength = 200;
            this.textCaminho.Name = "textCaminho";
            this.textCaminho.Size = new Size(250, 20);
            this.textCaminho.TabIndex = 3;
            // 
            // dataValidade
            // 
            this.dataValidade.Format = DateTimePickerFormat.Short;
            this.dataValidade.Location = new Point(290, 86);
            this.dataValidade.Name = "dataValidade";
            this.dataValidade.Size = new Size(110, 20);
            this.dataValidade.TabIndex = 4;
            this.botaoNovo = botao("botaoNovo", "Novo", 290, 120, 80, this.botaoNovo_ClickEvent);
            this.botaoGravar = botao("botaoGravar", "Gravar", 375, 120, 80, this.botaoGravar_ClickEvent);
            this.botaoExcluir = botao("botaoExcluir", "Excluir", 460, 120, 80, this.botaoExcluir_ClickEvent);
            // 
            // FormPDV
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(550, 216);
            this.Controls.Add(this.listPDV);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textNumero);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textNome);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textCaminho);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.dataValidade);
            this.Controls.Add(this.botaoNovo);
            this.Controls.Add(this.botaoGravar);
            this.Controls.Add(this.botaoExcluir);
            this.Name = "FormPDV";
            this.Text = "PDVs";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
