namespace Garlavel.Controls
{
    partial class EnderecoEdit
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnderecoEdit));
            this.label7 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labelIBGE = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.textCEP = new System.Windows.Forms.MaskedTextBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.panelEndereco = new System.Windows.Forms.Panel();
            this.botaoAtualiza = new System.Windows.Forms.Button();
            this.textEndereco = new TextoEdit();
            this.textComplemento = new TextoEdit();
            this.textCidade = new TextoEdit();
            this.textIBGE = new InteiroEdit();
            this.comboUF = new ComboEdit();
            this.textBairro = new TextoEdit();
            this.textNumero = new TextoEdit();
            this.panelCEP = new System.Windows.Forms.Panel();
            this.botaoPesquisar = new System.Windows.Forms.Button();
            this.panelEndereco.SuspendLayout();
            this.panelCEP.SuspendLayout();
            this.SuspendLayout();
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.White;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(177, 81);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(25, 20);
            this.label7.TabIndex = 18;
            this.label7.Text = "UF";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.White;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(171, 29);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(45, 20);
            this.label4.TabIndex = 9;
            this.label4.Text = "Comp.";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelIBGE
            // 
            this.labelIBGE.BackColor = System.Drawing.Color.White;
            this.labelIBGE.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelIBGE.Location = new System.Drawing.Point(280, 81);
            this.labelIBGE.Name = "labelIBGE";
            this.labelIBGE.Size = new System.Drawing.Size(36, 20);
            this.labelIBGE.TabIndex = 21;
            this.labelIBGE.Text = "IBGE";
            this.labelIBGE.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.White;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(2, 81);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 20);
            this.label6.TabIndex = 11;
            this.label6.Text = "Cidade";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.White;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(2, 55);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 20);
            this.label5.TabIndex = 12;
            this.label5.Text = "Bairro";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.White;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(2, 29);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 20);
            this.label3.TabIndex = 13;
            this.label3.Text = "Nº";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(2, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 20);
            this.label2.TabIndex = 14;
            this.label2.Text = "Endereço";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label15
            // 
            this.label15.BackColor = System.Drawing.Color.White;
            this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.Location = new System.Drawing.Point(2, 2);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(56, 20);
            this.label15.TabIndex = 22;
            this.label15.Text = "CEP";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textCEP
            // 
            this.textCEP.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            this.textCEP.Location = new System.Drawing.Point(63, 3);
            this.textCEP.Mask = "00000-000";
            this.textCEP.Name = "textCEP";
            this.textCEP.Size = new System.Drawing.Size(63, 20);
            this.textCEP.TabIndex = 7;
            this.textCEP.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textCEP_KeyDown);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Black;
            this.imageList.Images.SetKeyName(0, "Icon1.ico");
            this.imageList.Images.SetKeyName(1, "Icon2.ico");
            // 
            // panelEndereco
            // 
            this.panelEndereco.Controls.Add(this.botaoAtualiza);
            this.panelEndereco.Controls.Add(this.textEndereco);
            this.panelEndereco.Controls.Add(this.label2);
            this.panelEndereco.Controls.Add(this.textComplemento);
            this.panelEndereco.Controls.Add(this.label3);
            this.panelEndereco.Controls.Add(this.textCidade);
            this.panelEndereco.Controls.Add(this.label5);
            this.panelEndereco.Controls.Add(this.textIBGE);
            this.panelEndereco.Controls.Add(this.label6);
            this.panelEndereco.Controls.Add(this.comboUF);
            this.panelEndereco.Controls.Add(this.textBairro);
            this.panelEndereco.Controls.Add(this.label7);
            this.panelEndereco.Controls.Add(this.textNumero);
            this.panelEndereco.Controls.Add(this.label4);
            this.panelEndereco.Controls.Add(this.labelIBGE);
            this.panelEndereco.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEndereco.Location = new System.Drawing.Point(0, 0);
            this.panelEndereco.Name = "panelEndereco";
            this.panelEndereco.Size = new System.Drawing.Size(370, 103);
            this.panelEndereco.TabIndex = 25;
            // 
            // botaoAtualiza
            // 
            this.botaoAtualiza.Cursor = System.Windows.Forms.Cursors.Hand;
            this.botaoAtualiza.FlatAppearance.BorderSize = 0;
            this.botaoAtualiza.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.botaoAtualiza.Image = ((System.Drawing.Image)(resources.GetObject("botaoAtualiza.Image")));
            this.botaoAtualiza.Location = new System.Drawing.Point(257, 80);
            this.botaoAtualiza.Name = "botaoAtualiza";
            this.botaoAtualiza.Size = new System.Drawing.Size(19, 22);
            this.botaoAtualiza.TabIndex = 22;
            this.botaoAtualiza.UseVisualStyleBackColor = true;
            // 
            // textEndereco
            // 
            this.textEndereco.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textEndereco.DataField = "";
            this.textEndereco.Location = new System.Drawing.Point(63, 3);
            this.textEndereco.Name = "textEndereco";
            this.textEndereco.Size = new System.Drawing.Size(300, 20);
            this.textEndereco.TabIndex = 0;
            // 
            // textComplemento
            // 
            this.textComplemento.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textComplemento.DataField = "";
            this.textComplemento.Location = new System.Drawing.Point(222, 29);
            this.textComplemento.Name = "textComplemento";
            this.textComplemento.Size = new System.Drawing.Size(141, 20);
            this.textComplemento.TabIndex = 2;
            // 
            // textCidade
            // 
            this.textCidade.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textCidade.DataField = "";
            this.textCidade.Location = new System.Drawing.Point(63, 81);
            this.textCidade.Name = "textCidade";
            this.textCidade.Size = new System.Drawing.Size(113, 20);
            this.textCidade.TabIndex = 4;
            // 
            // textIBGE
            // 
            this.textIBGE.DataField = "";
            this.textIBGE.EditValue = null;
            this.textIBGE.Location = new System.Drawing.Point(315, 82);
            this.textIBGE.Name = "textIBGE";
            this.textIBGE.Size = new System.Drawing.Size(48, 20);
            this.textIBGE.TabIndex = 6;
            this.textIBGE.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textIBGE.Value = 0;
            this.textIBGE.ZeroAsEmpty = false;
            // 
            // comboUF
            // 
            this.comboUF.DataField = "UF";
            this.comboUF.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboUF.FormattingEnabled = true;
            this.comboUF.Location = new System.Drawing.Point(206, 81);
            this.comboUF.Name = "comboUF";
            this.comboUF.Size = new System.Drawing.Size(47, 21);
            this.comboUF.TabIndex = 5;
            // 
            // textBairro
            // 
            this.textBairro.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBairro.DataField = "";
            this.textBairro.Location = new System.Drawing.Point(63, 55);
            this.textBairro.Name = "textBairro";
            this.textBairro.Size = new System.Drawing.Size(300, 20);
            this.textBairro.TabIndex = 3;
            // 
            // textNumero
            // 
            this.textNumero.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textNumero.DataField = "";
            this.textNumero.Location = new System.Drawing.Point(63, 29);
            this.textNumero.Name = "textNumero";
            this.textNumero.Size = new System.Drawing.Size(102, 20);
            this.textNumero.TabIndex = 1;
            // 
            // panelCEP
            // 
            this.panelCEP.Controls.Add(this.botaoPesquisar);
            this.panelCEP.Controls.Add(this.textCEP);
            this.panelCEP.Controls.Add(this.label15);
            this.panelCEP.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCEP.Location = new System.Drawing.Point(0, 103);
            this.panelCEP.Name = "panelCEP";
            this.panelCEP.Size = new System.Drawing.Size(370, 25);
            this.panelCEP.TabIndex = 26;
            // 
            // botaoPesquisar
            // 
            this.botaoPesquisar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.botaoPesquisar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.botaoPesquisar.FlatAppearance.BorderSize = 0;
            this.botaoPesquisar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.botaoPesquisar.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.botaoPesquisar.ImageIndex = 0;
            this.botaoPesquisar.ImageList = this.imageList;
            this.botaoPesquisar.Location = new System.Drawing.Point(128, 2);
            this.botaoPesquisar.Name = "botaoPesquisar";
            this.botaoPesquisar.Size = new System.Drawing.Size(24, 23);
            this.botaoPesquisar.TabIndex = 25;
            this.botaoPesquisar.UseVisualStyleBackColor = true;
            this.botaoPesquisar.Click += new System.EventHandler(this.botaoPesquisar_Click);
            // 
            // EnderecoEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelCEP);
            this.Controls.Add(this.panelEndereco);
            this.MinimumSize = new System.Drawing.Size(370, 130);
            this.Name = "EnderecoEdit";
            this.Size = new System.Drawing.Size(370, 130);
            this.panelEndereco.ResumeLayout(false);
            this.panelEndereco.PerformLayout();
            this.panelCEP.ResumeLayout(false);
            this.panelCEP.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private TextoEdit textCidade;
        private InteiroEdit textIBGE;
        private ComboEdit comboUF;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelIBGE;
        private TextoEdit textEndereco;
        private TextoEdit textNumero;
        private TextoEdit textBairro;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private TextoEdit textComplemento;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.MaskedTextBox textCEP;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Panel panelEndereco;
        private System.Windows.Forms.Panel panelCEP;
        private System.Windows.Forms.Button botaoAtualiza;
        private System.Windows.Forms.Button botaoPesquisar;
    }
}
