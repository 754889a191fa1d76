/*
 * A masked text box for an eleven-digit code, which also stores a DataField name to meet the
 * IDataField interface. The constructor fixes the mask and makes Text and clipboard output digits
 * only. The mask-related properties are hidden from the designer but pass straight to the base
 * control.
 */
#region Using directives

using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace Garlavel.Controls
{
    /// <summary>
    /// ToolboxItem(true) lists the control in the designer toolbox.
    /// </summary>
    [ToolboxItem(true)]
    public class CPFEdit : MaskedTextBox, IDataField
    {
        #region Declaração de Variáveis
        private string fDataField;
        #endregion

        public CPFEdit()
        {
            this.CutCopyMaskFormat = MaskFormat.ExcludePromptAndLiterals;
            this.TextMaskFormat = MaskFormat.ExcludePromptAndLiterals;
            // In this mask a '9' is an optional digit and a '0' is a required digit, so only the
            // last two positions must be filled.
            this.Mask = "999,999,999-00";
        }

        /// <summary>
        /// Hidden from the property grid so designer settings cannot replace the constructor's
        /// digits-only output.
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
