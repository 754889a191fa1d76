using System.ComponentModel;
using System.Windows.Forms;

namespace Garlavel.Controls
{
    /// <summary>
    /// Caixa de texto ligada a um campo de dados.
    /// </summary>
    [ToolboxItem(true)]
    public class TextoEdit : TextBox, IDataField
    {
        #region Declaração de Variáveis
        private string fDataField;
        #endregion

        [Category("Data")]
        public string DataField
        {
            get { return fDataField; }
            set { fDataField = value; }
        }
    }
}
