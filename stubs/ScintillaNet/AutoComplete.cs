// Stand-in for the ScintillaNet source-editor control: auto-completion settings and word list
// (kept, not shown: the stand-in has no completion popup).
using System.Collections.Generic;

namespace ScintillaNet
{
    /// <summary>
    /// Auto-completion settings and word list
    /// </summary>
    public class AutoComplete
    {
        private List<string> mList = new List<string>();

        /// <summary>
        /// Words offered for completion
        /// </summary>
        public List<string> List
        {
            get { return mList; }
        }

        /// <summary>
        /// Words offered for completion, separated by spaces
        /// </summary>
        public string ListString
        {
            get { return string.Join(" ", mList); }
            set { mList.Clear(); if (!string.IsNullOrEmpty(value)) mList.AddRange(value.Split(' ')); }
        }

        public bool DropRestOfWord { get; set; }

        public string FillUpCharacters { get; set; }

        public bool IsCaseSensitive { get; set; }
    }
}
