using System.ComponentModel;
using System.Windows.Forms;

namespace Garlavel.Controls
{
    /// <summary>
    /// Imagem que se clica como um botão; desabilitada, não recebe o clique.
    /// </summary>
    [ToolboxItem(true)]
    public class PictureButton : PictureBox
    {
    }
}
