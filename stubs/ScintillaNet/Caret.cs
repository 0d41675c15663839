// Stand-in for the ScintillaNet source-editor control: caret settings (kept, no effect).
namespace ScintillaNet
{
    /// <summary>
    /// Caret settings
    /// </summary>
    public class Caret
    {
        public bool IsSticky { get; set; }
    }
}
