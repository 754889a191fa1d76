// Stand-in for the Codejock Xtreme CommandBars ActiveX control (AxXtremeCommandBars).
using System.Windows.Forms;

namespace AxXtremeCommandBars
{
    public class AxCommandBars : Control
    {
    }
}
