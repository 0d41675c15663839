// Stand-in for the ScintillaNet source-editor control: language configuration (kept, no effect).
namespace ScintillaNet
{
    /// <summary>
    /// Language configuration
    /// </summary>
    public class ConfigurationManager
    {
        public string Language { get; set; }
    }
}
