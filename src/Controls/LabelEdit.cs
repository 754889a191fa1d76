using System.ComponentModel;
using System.Windows.Forms;

namespace Garlavel.Controls
{
    /// <summary>
    /// Rótulo dos editores; o tema o deixa com fundo transparente.
    /// </summary>
    [ToolboxItem(true)]
    public class LabelEdit : Label
    {
    }
}
