using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Garlavel.Controls
{
    /// <summary>
    /// Mês e ano no formato MM/yyyy.
    /// </summary>
    [ToolboxItem(true)]
    public class MonthYearEdit : MaskedTextBox
    {
        public MonthYearEdit()
        {
            this.Mask = "00/0000";
        }

        /// <summary>
        /// Primeiro dia do mês digitado; DateTime.MinValue quando o texto não é um mês válido.
        /// </summary>
        [Browsable(false)]
        public DateTime Value
        {
            get
            {
                DateTime valor;
                DateTime.TryParseExact("01/" + Text, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out valor);
                return valor;
            }
        }
    }
}
