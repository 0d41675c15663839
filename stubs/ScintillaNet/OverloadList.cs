// Stand-in for the ScintillaNet source-editor control: the overloads a call tip cycles through.
using System.Collections.Generic;

namespace ScintillaNet
{
    /// <summary>
    /// Overload texts of a call tip and the index of the one shown
    /// </summary>
    public class OverloadList : List<string>
    {
        private int mCurrentIndex;

        /// <summary>
        /// Creates the list from the overload texts
        /// </summary>
        public OverloadList(IEnumerable<string> overloads)
            : base(overloads)
        {
        }

        /// <summary>
        /// Index of the overload shown
        /// </summary>
        public int CurrentIndex
        {
            get { return mCurrentIndex; }
            internal set { mCurrentIndex = value; }
        }
    }
}
