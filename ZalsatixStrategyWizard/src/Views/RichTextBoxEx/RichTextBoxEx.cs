/*
 * Extends RichTextBox to keep a blinking caret line visible after the control loses focus with
 * nothing selected. After each Win32 paint message it runs OnPaint on a fresh Graphics, so the
 * drawn line sits on top of the control's own painting. A 500 ms timer toggles whether the line
 * shows and asks for a repaint; the repaint draws the line and restarts the timer. Regaining focus
 * turns the drawn caret off and stops the timer.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zalsatix.StrategyWizard.Views.RichTextBoxEx
{
    public class RichTextBoxEx : RichTextBox
    {
        private const int WM_PAINT = 0x0F;

        /// <summary>
        /// Set when focus is lost with no selection and cleared when focus returns.
        /// </summary>
        private bool mManualDrawCursor = false;
        private bool mBlinkStateVisible = false;

        private Timer mBlinkTimer = new Timer();

        public RichTextBoxEx():base()
        {
            mBlinkTimer.Enabled = false;
            mBlinkTimer.Interval = 500;
            mBlinkTimer.Tick += new System.EventHandler(mBlinkTimer_Tick);

            LostFocus += new System.EventHandler(RichTextBoxEx_LostFocus);
            GotFocus += new System.EventHandler(RichTextBoxEx_GotFocus);
            
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT)
            {
                using (Graphics Gr = this.CreateGraphics())
                {
                    OnPaint(new PaintEventArgs(Gr, this.ClientRectangle));
                }
            }
        }

        private void RichTextBoxEx_GotFocus(object sender, System.EventArgs e)
        {
            mManualDrawCursor = false;
            mBlinkTimer.Stop();
            Invalidate();
        }

        private void RichTextBoxEx_LostFocus(object sender, System.EventArgs e)
        {
            if (SelectionLength == 0)
            {
                mBlinkStateVisible = false;
                mManualDrawCursor = true;
                mBlinkTimer.Start();
            }
        }

        /// <summary>
        /// The timer is stopped here and restarted by OnPaint, so one blink phase lasts the 500 ms
        /// interval plus the time until the repaint runs.
        /// </summary>
        private void mBlinkTimer_Tick(object sender, System.EventArgs e)
        {
            mBlinkTimer.Stop();
            mBlinkStateVisible = !mBlinkStateVisible;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (mManualDrawCursor)
            {
                mBlinkTimer.Stop();
                PaintManualCursor(e.Graphics);
                mBlinkTimer.Start();
            }
        }

        private void PaintManualCursor(Graphics gr)
        {
            if (SelectionLength > 0 || !mManualDrawCursor || !mBlinkStateVisible)
                return;
            
            Pen markerPen = new Pen(Color.Black, 1);
            // Font size plus 2 points, converted to pixels. Example: a 10 pt font at 96 DPI gives
            // (12 * 96) / 72 = 16 pixels.
            int cursorHeight = ((int) ((Font.SizeInPoints + 2)*gr.DpiX))/72;

            Point caretPos = GetPositionFromCharIndex(SelectionStart);
            gr.DrawLine(markerPen, caretPos, Point.Add(caretPos, new Size(0, cursorHeight)));
            markerPen.Dispose();

        }
    }


}
