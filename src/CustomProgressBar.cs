/*
 * A progress bar that paints caller-supplied text over itself after each normal paint, centred on
 * one line in black 8.25-point Arial, with an ellipsis when it is too wide.
 */
using System.Windows.Forms;
using System.Drawing;

namespace NVSlimmer
{
    class CustomProgressBar : ProgressBar
    {
        //Text drawn over the bar
        private string m_CustomText;
        public string CustomText
        {
            get { return m_CustomText; }
            set
            {
                m_CustomText = value;
                // Invalidate forces a repaint, so new text shows at once instead of waiting for
                // some other repaint.
                this.Invalidate();
            }
        }

        private const int WM_PAINT = 0xF;
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            //After the base class has painted, draw the custom text on top. Leave all other messages alone.
            switch (m.Msg)
            {
                case WM_PAINT:
                    {
                        TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;

                        // A Graphics from the window handle draws over what the base class just
                        // painted, and the rectangle spans the whole control, so the centring
                        // flags centre on the full bar.
                        using (Graphics g = Graphics.FromHwnd(this.Handle))
                        {
                            using (Font font = new Font("Arial", 8.25f, FontStyle.Regular))
                            {
                                TextRenderer.DrawText(g, CustomText, font, new Rectangle(0, 0, this.Width, this.Height), Color.Black, flags);
                            }
                        }
                    } break;
            }
        }
    }
}
