// Stand-in for the ScintillaNet source-editor control: the call tip, drawn as a small box under
// the caret inside the editor's form, with one highlighted range of its text.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ScintillaNet
{
    /// <summary>
    /// Call tip of a Scintilla editor: a single text or a list of overloads cycled one at a time
    /// </summary>
    public class CallTip
    {
        private Scintilla mOwner;
        private CallTipBox mBox;
        private OverloadList mOverloadList;
        private bool mIsActive;
        private string mText = string.Empty;
        private int mHighlightStart;
        private int mHighlightEnd;
        private Color mHighlightTextColor = Color.Blue;
        private Color mForeColor = SystemColors.InfoText;

        internal CallTip(Scintilla owner)
        {
            mOwner = owner;
        }

        /// <summary>
        /// Overloads shown by ShowOverload
        /// </summary>
        public OverloadList OverloadList
        {
            get { return mOverloadList; }
            set { mOverloadList = value; }
        }

        /// <summary>
        /// True while a tip is shown
        /// </summary>
        public bool IsActive
        {
            get { return mIsActive; }
        }

        /// <summary>
        /// Text shown at present
        /// </summary>
        public string Text
        {
            get { return mText; }
        }

        /// <summary>
        /// Colour of the highlighted range
        /// </summary>
        public Color HighlightTextColor
        {
            get { return mHighlightTextColor; }
            set { mHighlightTextColor = value; Redraw(); }
        }

        /// <summary>
        /// Colour of the text
        /// </summary>
        public Color ForeColor
        {
            get { return mForeColor; }
            set { mForeColor = value; Redraw(); }
        }

        /// <summary>
        /// First highlighted character of the shown text
        /// </summary>
        public int HighlightStart
        {
            get { return mHighlightStart; }
            set { mHighlightStart = value; Redraw(); }
        }

        /// <summary>
        /// Index after the last highlighted character of the shown text
        /// </summary>
        public int HighlightEnd
        {
            get { return mHighlightEnd; }
            set { mHighlightEnd = value; Redraw(); }
        }

        /// <summary>
        /// Shows a single tip; any overload list is dropped
        /// </summary>
        public void Show(string text)
        {
            mOverloadList = null;
            Display(text);
        }

        /// <summary>
        /// Shows the overload with the given index and makes it the current one
        /// </summary>
        public void ShowOverload(int index)
        {
            if (mOverloadList == null || mOverloadList.Count == 0)
                return;
            mOverloadList.CurrentIndex = index;
            // The prefix is 11 characters wide ("▲ 1 of 3 ▼ "), the offset callers add to highlights.
            Display(string.Format("\u25B2{0,2} of {1,-2}\u25BC {2}", index + 1, mOverloadList.Count, mOverloadList[index]));
        }

        /// <summary>
        /// Shows the overload with the given index and makes it the current one
        /// </summary>
        public void ShowOverload(uint index)
        {
            ShowOverload((int)index);
        }

        /// <summary>
        /// Hides the tip
        /// </summary>
        public void Hide()
        {
            mIsActive = false;
            if (mBox != null)
                mBox.Visible = false;
        }

        private void Display(string text)
        {
            mText = text ?? string.Empty;
            mHighlightStart = 0;
            mHighlightEnd = 0;
            mIsActive = true;
            Form form = mOwner.FindForm();
            if (form == null)
                return;
            if (mBox == null || mBox.IsDisposed)
            {
                mBox = new CallTipBox(this);
            }
            if (mBox.Parent != form)
                form.Controls.Add(mBox);
            int pos = mOwner.SelectionStart;
            Point caret = mOwner.GetPositionFromCharIndex(Math.Max(0, Math.Min(pos, mOwner.TextLength - 1)));
            Point location = form.PointToClient(mOwner.PointToScreen(new Point(caret.X, caret.Y + mOwner.Font.Height + 2)));
            mBox.Font = mOwner.Font;
            mBox.Size = TextRenderer.MeasureText(mText, mOwner.Font) + new Size(8, 6);
            mBox.Location = new Point(Math.Max(0, Math.Min(location.X, form.ClientSize.Width - mBox.Width)), location.Y);
            mBox.Visible = true;
            mBox.BringToFront();
            mBox.Invalidate();
        }

        private void Redraw()
        {
            if (mBox != null && mBox.Visible)
                mBox.Invalidate();
        }

        /// <summary>
        /// A click on the tip cycles the overloads (upwards when the up arrow is clicked)
        /// </summary>
        internal void OnBoxClick(int x)
        {
            int newIndex = 0;
            if (mOverloadList != null && mOverloadList.Count > 0)
            {
                int arrowWidth = TextRenderer.MeasureText("\u25B2", mOwner.Font).Width;
                int count = mOverloadList.Count;
                newIndex = x <= arrowWidth + 2
                    ? (mOverloadList.CurrentIndex + count - 1) % count
                    : (mOverloadList.CurrentIndex + 1) % count;
                ShowOverload(newIndex);
            }
            mOwner.RaiseCallTipClick(newIndex, mOverloadList);
        }

        /// <summary>
        /// Paints the text line by line, the highlighted range in its own colour
        /// </summary>
        internal void Paint(Graphics g, Font font)
        {
            // Typographic measuring that keeps trailing spaces, so the parts join up exactly.
            StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            int lineStart = 0;
            float y = 3;
            foreach (string line in mText.Split('\n'))
            {
                int start = Math.Max(0, Math.Min(mHighlightStart - lineStart, line.Length));
                int end = Math.Max(start, Math.Min(mHighlightEnd - lineStart, line.Length));
                string[] parts = new string[] { line.Substring(0, start), line.Substring(start, end - start), line.Substring(end) };
                Color[] colors = new Color[] { mForeColor, mHighlightTextColor, mForeColor };
                float x = 3;
                for (int i = 0; i < parts.Length; i++)
                {
                    if (parts[i].Length == 0)
                        continue;
                    using (Brush brush = new SolidBrush(colors[i]))
                        g.DrawString(parts[i], font, brush, x, y, format);
                    x += g.MeasureString(parts[i], font, int.MaxValue, format).Width;
                }
                lineStart += line.Length + 1;
                y += font.Height;
            }
            format.Dispose();
        }
    }
}
