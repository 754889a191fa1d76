/*
 * Panel that fills its whole client area with a linear gradient running from GradientStart to
 * GradientEnd at Angle degrees. Each property setter calls Invalidate, so a change made at design
 * time or run time is repainted at once. OnPaint builds a new brush from the current client
 * rectangle on every paint.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Garlavel.Controls
{
    public class GradientPanel : Panel
    {
        private Color fGradientStart = Color.FromArgb(255, 255, 255);
        private Color fGradientEnd = Color.FromArgb(192, 192, 192);
        private float fAngle = 90.0F;

        public GradientPanel()
        {
            // ResizeRedraw makes every resize repaint the whole panel, because the gradient is
            // stretched over ClientRectangle and a partial repaint would leave stale bands.
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        [Category("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color GradientStart
        {
            get
            {
                return fGradientStart;
            }
            set
            {
                fGradientStart = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Color GradientEnd
        {
            get
            {
                return fGradientEnd;
            }
            set
            {
                fGradientEnd = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public float Angle
        {
            get
            {
                return fAngle;
            }
            set
            {
                // Values outside 0 to 360 are reset to 0 rather than wrapped: 400 and -10 both
                // store 0, while 360 is kept.
                if (value > 360.0F)
                {
                    fAngle = 0.0F;
                }
                else if (value < 0.0F)
                {
                    fAngle = 0.0F;
                }
                else
                {
                    fAngle = value;
                }
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The brush is rebuilt from ClientRectangle on each paint so the gradient spans the
            // panel's present size, and it is disposed right after the fill.
            LinearGradientBrush pincel = new LinearGradientBrush(ClientRectangle, GradientStart, GradientEnd, Angle);
            e.Graphics.FillRectangle(pincel, ClientRectangle);
            pincel.Dispose();
        }
    }
}
