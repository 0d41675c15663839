// Stand-in for the ScintillaNet source-editor control: one text style (kept, no effect).
namespace ScintillaNet
{
    /// <summary>
    /// Text style
    /// </summary>
    public class Style
    {
        public string FontName { get; set; }
    }
}
