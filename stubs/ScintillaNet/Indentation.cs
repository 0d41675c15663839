// Stand-in for the ScintillaNet source-editor control: indentation settings (kept, no effect).
namespace ScintillaNet
{
    /// <summary>
    /// Indentation settings
    /// </summary>
    public class Indentation
    {
        public bool TabIndents { get; set; }

        public bool UseTabs { get; set; }
    }
}
