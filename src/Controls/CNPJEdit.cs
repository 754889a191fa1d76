/*
 * A masked text box for entering a fixed-layout digit code, which also stores a DataField name to
 * meet the IDataField interface. The constructor sets the mask and switches Text and clipboard
 * output to plain digits. The three mask properties are re-declared only to hide them from the
 * designer. Their getters and setters pass straight to the base control.
 */
#region Using directives

using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace Garlavel.Controls
{
    public class CNPJEdit: MaskedTextBox, IDataField
    {
        #region Declaração de Variáveis
        private string fDataField;
        #endregion


        public CNPJEdit()
        {
            // With prompt and literal characters excluded, Text and cut/copy hold only the 14
            // typed digits, not the 18-character formatted string.
            this.CutCopyMaskFormat = MaskFormat.ExcludePromptAndLiterals;
            this.TextMaskFormat = MaskFormat.ExcludePromptAndLiterals;
            this.Mask = "00,000,000/0000-00";
        }

        /// <summary>
        /// Browsable(false) keeps this out of the property grid, so the mask set in the constructor
        /// is not edited there.
        /// </summary>
        [Browsable(false)]
        public new MaskFormat CutCopyMaskFormat
        {
            get
            {
                return base.CutCopyMaskFormat;
            }
            set
            {
                base.CutCopyMaskFormat = value;
            }
        }

        [Browsable(false)]
        public new MaskFormat TextMaskFormat
        {
            get
            {
                return base.TextMaskFormat;
            }
            set
            {
                base.TextMaskFormat = value;
            }
        }

        [Browsable(false)]
        public new string Mask
        {
            get
            {
                return base.Mask;
            }
            set
            {
                base.Mask = value;
            }
        }

        [Category("Data")]
        public string DataField
        {
            get
            {
                return fDataField;
            }
            set
            {
                fDataField = value;
            }
        }
    }
}
