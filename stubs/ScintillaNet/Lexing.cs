// Stand-in for the ScintillaNet source-editor control: lexer settings (kept; the stand-in does
// not colour the text).
namespace ScintillaNet
{
    /// <summary>
    /// Lexer settings and keyword lists
    /// </summary>
    public class Lexing
    {
        private string[] mKeywords = new string[9];

        public Lexer Lexer { get; set; }

        public string LexerName { get; set; }

        public string LineCommentPrefix { get; set; }

        public string StreamCommentPrefix { get; set; }

        public string StreamCommentSufix { get; set; }

        public string WordChars { get; set; }

        /// <summary>
        /// Space-separated keyword lists, by keyword set
        /// </summary>
        public string[] Keywords
        {
            get { return mKeywords; }
        }
    }
}
