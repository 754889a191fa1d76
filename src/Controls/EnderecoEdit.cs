/*
 * Edits a postal address as a user control with street, number, complement, district, city, state
 * (UF), IBGE code and CEP. On load it checks for CEPs.mdb; the result sets the search button's
 * icon and cursor and which of the two docked panels sits on top, and the UF list is then filled
 * from a database. A CEP lookup runs from Enter as a direct query on CEPs.mdb, or from F4 and the
 * search button through a selection form. In both cases pesquisarCEP writes the results back into
 * the fields. GetValor, SetValor and ResetText let a caller read, write and clear the fields
 * through the Campos enum.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace Garlavel.Controls
{
    public partial class EnderecoEdit : UserControl
    {
        /// <summary>
        /// File.Exists resolves this relative name against the process's current working directory,
        /// so OnLoad enables the search button's hand cursor only when the file is found there.
        /// </summary>
        internal const string BaseCEPs = "CEPs.mdb";

        /// <summary>
        /// Length limits per field. The Endereco limit caps the street text that pesquisarCEP
        /// builds from the street type, its abbreviation and the street name.
        /// </summary>
        internal const int QuantidadeCaracteres_Endereco = 50;
        internal const int QuantidadeCaracteres_Numero = 10;
        internal const int QuantidadeCaracteres_Complemento = 50;
        internal const int QuantidadeCaracteres_Cidade = 30;
        internal const int QuantidadeCaracteres_Bairro = 30;
        internal const int QuantidadeCaracteres_IBGE = 7;

        private bool fEspecializado;
        private string fCampoCEP;
        private string fCampoEndereco;
        private string fCampoCidade;
        private string fCampoUF;
        private string fCampoIBGE;
        private string fCampoNumero;
        private string fCampoComplemento;
        private string fCampoBairro;
        private bool fMostraIBGE = false;
        private bool fMostraAtualizarUF = true;

        public EnderecoEdit()
        {
            InitializeComponent();
        }

        #region Propriedades

        [System.ComponentModel.Category("Data")]
        public string CampoCEP
        {
            get { return fCampoCEP; }
            set { fCampoCEP = value; }
        }

        [System.ComponentModel.Category("Data")]
        public string CampoEndereco
        {
            get { return fCampoEndereco; }
            set { fCampoEndereco = value; }
        }

        [System.ComponentModel.Category("Data")]
        public string CampoCidade
        {
            get { return fCampoCidade; }
            set { fCampoCidade = value; }
        }

        [System.ComponentModel.Category("Data")]
        public string CampoUF
        {
            get { return fCampoUF; }
            set { fCampoUF = value; }
        }

        [System.ComponentModel.Category("Data")]
        public string CampoIBGE
        {
            get { return fCampoIBGE; }
            set { fCampoIBGE = value; }
        }

        [System.ComponentModel.Category("Data")]
        public string CampoNumero
        {
            get { return fCampoNumero; }
            set { fCampoNumero = value; }
        }

        [System.ComponentModel.Category("Data")]
        public string CampoComplemento
        {
            get { return fCampoComplemento; }
            set { fCampoComplemento = value; }
        }

        [System.ComponentModel.Category("Data")]
        public string CampoBairro
        {
            get { return fCampoBairro; }
            set { fCampoBairro = value; }
        }

        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Behavior")]
        public bool MostraIBGE
        {
            get { return fMostraIBGE;}
            set
            {
                fMostraIBGE = value;
                // The label and the box are switched together. OnLoad assigns the property to
                // itself because the designer leaves both controls visible, while the field starts
                // false.
                labelIBGE.Visible = textIBGE.Visible = fMostraIBGE;
            }
        }

        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue(true)]
        public bool MostraAtualizarUF
        {
            get { return fMostraAtualizarUF; }
            set
            {
                fMostraAtualizarUF = value;
                botaoAtualiza.Visible = fMostraAtualizarUF;
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Both panels dock Top, and WinForms docks the back-most control first, so that one ends
        /// up at the top. With true, SendToBack puts the CEP row above the address and first in tab
        /// order. With false, BringToFront puts the CEP row below the address, as in the designer
        /// layout.
        /// </summary>
        private void SetEspecializado(bool status)
        {
            fEspecializado = status;
            if (status)
            {
                panelCEP.SendToBack();
                panelCEP.TabIndex = 0;
                panelEndereco.TabIndex = 1;
            }
            else
            {
                panelCEP.BringToFront();
                panelEndereco.TabIndex = 0;
                panelCEP.TabIndex = 1;
            }
        }

        public enum Campos
        {
            CEP,
            Cidade,
            Bairro,
            UF,
            Numero,
            Complemento,
            IBGE,
            Endereco
        }

        /// <summary>
        /// Returns the Text of the control behind each field. Because the mask format is left at
        /// its default, CEP comes back with its '-' literal, and UF is the combo's shown text. A
        /// value outside the enum gives an empty string.
        /// </summary>
        public string GetValor(Campos campo)
        {
            string ret = string.Empty;
            switch (campo)
            {
                case Campos.Bairro:
                    ret = textBairro.Text;
                    break;
                case Campos.CEP:
                    ret = textCEP.Text;
                    break;
                case Campos.Cidade:
                    ret = textCidade.Text;
                    break;
                case Campos.Complemento:
                    ret = textComplemento.Text;
                    break;
                case Campos.IBGE:
                    ret = textIBGE.Text;
                    break;
                case Campos.Numero:
                    ret = textNumero.Text;
                    break;
                case Campos.UF:
                    ret = comboUF.Text;
                    break;
                case Campos.Endereco:
                    ret = textEndereco.Text;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Mirrors GetValor control for control. A value outside the enum changes nothing.
        /// </summary>
        public void SetValor(Campos campo, string valor)
        {
            switch (campo)
            {
                case Campos.Bairro:
                    textBairro.Text = valor;
                    break;
                case Campos.CEP:
                    textCEP.Text = valor;
                    break;
                case Campos.Cidade:
                    textCidade.Text = valor;
                    break;
                case Campos.Complemento:
                    textComplemento.Text = valor;
                    break;
                case Campos.IBGE:
                    textIBGE.Text = valor;
                    break;
                case Campos.Numero:
                    textNumero.Text = valor;
                    break;
                case Campos.UF:
                    comboUF.Text = valor;
                    break;
                case Campos.Endereco:
                    textEndereco.Text = valor;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The UF combo is a DropDownList, so its text follows the selection; setting SelectedIndex
        /// to -1 is what clears it.
        /// </summary>
        public void ResetText()
        {
            textBairro.ResetText();
            textCEP.ResetText();
            textCidade.ResetText();
            textComplemento.ResetText();
            textIBGE.ResetText();
            textNumero.ResetText();
            textEndereco.ResetText();
            comboUF.SelectedIndex = -1;
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Sets the button state and panel order before the control is shown. The UF list is loaded
        /// only at runtime.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Reapplies the current value so the IBGE label and box match fMostraIBGE. With the
            // default false, both are hidden here.
            MostraIBGE = MostraIBGE;
            // At design time the enabled icon and the CEP-first layout are shown without checking
            // the file, and carregaUFs is skipped, so the designer touches no database.
            if (this.Site != null && this.Site.DesignMode)
            {
                botaoPesquisar.Image = imageList.Images[0];
                botaoPesquisar.Cursor = Cursors.Hand;
                SetEspecializado(true);
            }
            else
            {
                // Without the file, icon 1 and the default cursor are shown. botaoPesquisar_Click
                // then ignores clicks, and the address panel goes on top.
                if (existeCEPsMDB())
                {
                    botaoPesquisar.Image = imageList.Images[0];
                    botaoPesquisar.Cursor = Cursors.Hand;
                    SetEspecializado(true);
                }
                else
                {
                    botaoPesquisar.Image = imageList.Images[1];
                    botaoPesquisar.Cursor = Cursors.Default;
                    SetEspecializado(false);
                }
                // Runs whether or not CEPs.mdb exists, because it uses DbSql's parameterless
                // constructor rather than BaseCEPs.
                carregaUFs();
            }
        }

        /// <summary>
        /// F4 always opens the selection form. Enter runs the direct query. When either returns OK,
        /// focus jumps to the number field, since the lookup has filled the street, district, city
        /// and UF.
        /// </summary>
        private void textCEP_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4)
            {
                if (pesquisarCEP(Resultado.Listar) == DialogResult.OK)
                    textNumero.Focus();
            }
            else
            {
                if (e.KeyCode == Keys.Return)
                {
                    // Enter does nothing while the CEP text holds a '_' character.
                    if (!textCEP.Text.Contains("_"))
                    {
                        if (pesquisarCEP(Resultado.ApenasSeEncontrarCEP) == DialogResult.OK)
                        {
                            textNumero.Focus();
                        }
                    }
                }
            }
        }

        #endregion

        #region Sistema

        private bool existeCEPsMDB()
        {
            return File.Exists(BaseCEPs);
        }

        /// <summary>
        /// Items are cleared first so that a second load does not add each state twice. The states
        /// are listed in Sigla order.
        /// </summary>
        private void carregaUFs()
        {
            comboUF.Items.Clear();
            using (var db = new DbSql())
            {
                using (var dt = db.Fill("SELECT Sigla FROM Tabela_UF ORDER BY Sigla"))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        comboUF.Items.Add(row["Sigla"].ToString());
                    }
                }
            }
        }

        private enum Resultado
        {
            SemOpcoes,
            ApenasSeEncontrarCEP,
            Listar,
        }

        /// <summary>
        /// Fills the UF, CEP, city, district and street from the chosen source and returns OK on
        /// success. A Cancel result leaves every field untouched. SemOpcoes lets the method choose
        /// a mode: a CEP with any text after the hyphen is removed gives the direct query, and an
        /// empty one gives the form.
        /// </summary>
        private DialogResult pesquisarCEP(Resultado resultado = Resultado.SemOpcoes)
        {
            DialogResult ret = DialogResult.Cancel;

            // In the designer there is no database or form to use, so it returns Cancel at once.
            if (this.Site != null && this.Site.DesignMode)
                return ret;

            // Used only to choose the mode. The query itself uses textCEP.Text, with its hyphen.
            string cep = textCEP.Text.Replace("-", string.Empty);

            if (resultado == Resultado.SemOpcoes)
            {
                if (!string.IsNullOrEmpty(cep))
                    resultado = Resultado.ApenasSeEncontrarCEP;
                else
                    resultado = Resultado.Listar;
            }

            string cidade = null;
            string uf = null;
            string rua = null;
            string bairro = null;
            string cepStr = null;

            if (resultado == Resultado.ApenasSeEncontrarCEP)
            {
                // The query matches street CEPs and city-wide CEPs. The left joins keep a city row
                // that has no streets, and its street columns are then null. When the city name
                // holds '(', the district comes from the text before it instead of the street row,
                // and the city from the text inside the parentheses. The city's CEP is preferred
                // over the street's when it is not null.
                string cmdCep = @"SELECT 
Tabela_Ruas.Nome AS Rua  
,IIF( INSTR(Tabela_Cidade.Nome,'(') = 0,Tabela_Ruas.Bairro, MID(Tabela_Cidade.Nome, 1, INSTR(Tabela_Cidade.Nome,'(') - 1)) AS Bairro
,IIF( INSTR(Tabela_Cidade.Nome,'(') = 0,Tabela_Cidade.Nome, MID(Tabela_Cidade.Nome, INSTR(Tabela_Cidade.Nome,'(') + 1, INSTR(Tabela_Cidade.Nome,')') - INSTR(Tabela_Cidade.Nome,'(') - 1) )  AS Cidade, Tabela_Cidade.UF
,IIF( ISNULL(tabela_cidade.cep) ,Tabela_Ruas.Cep,Tabela_Cidade.Cep) AS CEP
,Tabela_Tipo_Log.TIPO_LOGRADOURO
,Tabela_Tipo_Log.ABREVIATURA 
FROM (Tabela_Cidade LEFT JOIN Tabela_Ruas ON Tabela_Cidade.Codigo = Tabela_Ruas.Cidade)
LEFT JOIN Tabela_Tipo_Log ON Tabela_Ruas.COD_TP_LOG = Tabela_Tipo_Log.COD_TP_LOG 
WHERE Tabela_Ruas.Cep = '{0}' OR Tabela_Cidade.Cep = '{0}'
ORDER BY Tabela_Ruas.Nome";
                // Doubling each single quote keeps the CEP text inside the SQL string literal. The
                // same value fills both {0} placeholders.
                cmdCep = string.Format(cmdCep, textCEP.Text.Replace("'", "''"));

                // The wait cursor covers the file query and is set back to the default once the
                // using block ends.
                Cursor.Current = Cursors.WaitCursor;
                using (var db = new DbSql(BaseCEPs))
                {
                    using (var dtCEP = db.Fill(cmdCep))
                    {
                        // Any match counts as OK. For one row, the street and district are filled
                        // as well. For several rows, only the city, UF and CEP are taken from the
                        // first row in street-name order.
                        if (dtCEP != null && dtCEP.Rows.Count > 0)
                        {
                            // A city-wide CEP with no street gives null street columns. These
                            // become "" through ToString, so rua stays empty and textEndereco is
                            // left as it was.
                            if (dtCEP.Rows.Count == 1)
                            {
                                rua = dtCEP.Rows[0]["Rua"].ToString().Trim();
                                var tipoLogradouro = dtCEP.Rows[0]["TIPO_LOGRADOURO"].ToString();
                                var abreviatura = dtCEP.Rows[0]["ABREVIATURA"].ToString();
                                // For example, a 7-character type plus a 43-character street plus a
                                // space is 51, so the abbreviation is tried instead: 2 + 43 + 1 = 46.
                                if (!string.IsNullOrEmpty(tipoLogradouro) &&
                                    (tipoLogradouro.Length + rua.Length + 1) <= QuantidadeCaracteres_Endereco)
                                {
                                    rua = tipoLogradouro + " " + rua;
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(abreviatura) &&
                                        (abreviatura.Length + rua.Length + 1) <= QuantidadeCaracteres_Endereco)
                                    {
                                        rua = abreviatura + " " + rua;
                                    }
                                }
                                // The type and abbreviation come from the table untrimmed, so trim
                                // again. Cut to the limit for a street that is already too long on
                                // its own.
                                rua = rua.Trim();
                                if (rua.Length > QuantidadeCaracteres_Endereco)
                                    rua = rua.Substring(0, QuantidadeCaracteres_Endereco);
                                // Comes from the street row, or from the part of the city name
                                // before '(' when there is one.
                                bairro = dtCEP.Rows[0]["Bairro"].ToString();
                            }
                            // When there are several rows they share the CEP that was searched, so
                            // the first row's city and UF stand for all of them.
                            cidade = dtCEP.Rows[0]["Cidade"].ToString();
                            uf = dtCEP.Rows[0]["UF"].ToString();
                            cepStr = dtCEP.Rows[0]["CEP"].ToString();
                            ret = DialogResult.OK;
                        }
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            else
            {
                using (var frm = new FormSelecionarCEP())
                {
                    frm.PesquisaUF = comboUF.Text;
                    frm.PesquisaCidade = textCidade.Text;
                    frm.PesquisaEndereco = textEndereco.Text;
                    frm.PesquisaBairro = textBairro.Text;
                    frm.PesquisaCEP = textCEP.Text;
                    // The selection form is preloaded with the current field values, and
                    // ParentForm is passed as the owner. Its Resultado properties are read only
                    // when the dialog returns OK.
                    ret = TemaUtil.ShowDialog(frm, this.ParentForm);
                    if (ret == DialogResult.OK)
                    {
                        uf = frm.ResultadoUF;
                        cepStr = frm.ResultadoCEP;
                        cidade = frm.ResultadoCidade;
                        bairro = frm.ResultadoBairro;
                        rua = frm.ResultadoEndereco;
                    }
                }
            }

            // UF is always written, while the other fields are written only when non-empty. For
            // example, a multi-row query result leaves bairro and rua null, so the district and
            // street the user typed stay.
            if (ret == DialogResult.OK)
            {
                comboUF.Text = uf;
                if (!string.IsNullOrEmpty(cepStr))
                {
                    textCEP.Text = cepStr;
                }
                if (!string.IsNullOrEmpty(cidade))
                {
                    textCidade.Text = cidade;
                }
                if (!string.IsNullOrEmpty(bairro))
                {
                    textBairro.Text = bairro;
                }
                if (!string.IsNullOrEmpty(rua))
                {
                    textEndereco.Text = rua;
                }
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// A hand cursor is set only when CEPs.mdb was found or in the designer, so the button
        /// works only then. It reuses the F4 path through a synthetic key event.
        /// </summary>
        private void botaoPesquisar_Click(object sender, EventArgs e)
        {
            if (botaoPesquisar.Cursor == Cursors.Hand)
                textCEP_KeyDown(textCEP, new KeyEventArgs(Keys.F4));
        }
    }
}
