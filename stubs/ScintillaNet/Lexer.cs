// Stand-in for the ScintillaNet source-editor control: the lexers the callers name.
namespace ScintillaNet
{
    /// <summary>
    /// Lexer of the editor
    /// </summary>
    public enum Lexer
    {
        Null,
        Lua
    }
}
