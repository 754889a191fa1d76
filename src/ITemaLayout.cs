/*
 * Single-method contract letting implementers recalculate their layout when asked.
 */
using XtremeCommandBars;

namespace Garlavel
{
    public interface ITemaLayout
    {
        void RecalcLayout();
    }
}
