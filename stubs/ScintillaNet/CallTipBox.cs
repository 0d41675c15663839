// Stand-in for the ScintillaNet source-editor control: the box that draws a call tip.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ScintillaNet
{
    /// <summary>
    /// Borderless box that paints a call tip and reports clicks to it
    /// </summary>
    internal class CallTipBox : Control
    {
        private CallTip mTip;

        public CallTipBox(CallTip tip)
        {
            mTip = tip;
            BackColor = SystemColors.Info;
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            mTip.Paint(e.Graphics, Font);
            e.Graphics.DrawRectangle(SystemPens.WindowFrame, 0, 0, Width - 1, Height - 1);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            mTip.OnBoxClick(e.X);
        }
    }
}
