// Stand-in for the ScintillaNet source-editor control: the predefined text styles.
namespace ScintillaNet
{
    /// <summary>
    /// Predefined text styles
    /// </summary>
    public class Styles
    {
        /// <summary>
        /// Each only stores a font name; unlike ScintillaNet, setting one here changes nothing in
        /// the editor.
        /// </summary>
        private Style mBraceBad = new Style();
        private Style mBraceLight = new Style();
        private Style mControlChar = new Style();
        private Style mDefault = new Style();
        private Style mIndentGuide = new Style();
        private Style mLastPredefined = new Style();
        private Style mLineNumber = new Style();
        private Style mMax = new Style();

        public Style BraceBad { get { return mBraceBad; } }
        public Style BraceLight { get { return mBraceLight; } }
        public Style ControlChar { get { return mControlChar; } }
        public Style Default { get { return mDefault; } }
        public Style IndentGuide { get { return mIndentGuide; } }
        public Style LastPredefined { get { return mLastPredefined; } }
        public Style LineNumber { get { return mLineNumber; } }
        public Style Max { get { return mMax; } }
    }
}
