/*
 * A TextBox for whole numbers. OnKeyPress discards typed characters other than digits and control
 * keys. Value parses Text and falls back to 0. EditValue adds null for an empty box on top of
 * Value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Garlavel.Controls
{
    /// <summary>
    /// Caixa de número inteiro: aceita só dígitos, e vazia vale 0.
    /// </summary>
    [ToolboxItem(true)]
    public class InteiroEdit : TextBox, IDataField
    {
        #region Declaração de Variáveis
        private string fDataField;
        private bool fZeroAsEmpty;
        #endregion

        [Category("Data")]
        public string DataField
        {
            get { return fDataField; }
            set { fDataField = value; }
        }

        /// <summary>
        /// Mostra o zero como caixa vazia.
        /// </summary>
        [DefaultValue(false), Category("Behavior")]
        public bool ZeroAsEmpty
        {
            get { return fZeroAsEmpty; }
            set { fZeroAsEmpty = value; }
        }

        [Browsable(false)]
        public int Value
        {
            get
            {
                int valor;
                // Text that is pasted can still hold non-digits, and a number beyond int range
                // also fails the parse; for example, "99999999999" reads as 0.
                return int.TryParse(Text, out valor) ? valor : 0;
            }
            // With ZeroAsEmpty set, assigning 0 empties the box, so EditValue then reads null
            // rather than 0.
            set { Text = fZeroAsEmpty && value == 0 ? string.Empty : value.ToString(); }
        }

        /// <summary>
        /// Nulo quando a caixa está vazia.
        /// </summary>
        [Browsable(false)]
        public object EditValue
        {
            get { return string.IsNullOrEmpty(Text) ? null : (object)Value; }
            set
            {
                if (value == null)
                    ResetText();
                else
                    Value = Convert.ToInt32(value);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Control characters such as Backspace get through, so the box can still be edited.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
                e.Handled = true;
            base.OnKeyPress(e);
        }
    }
}
