/*
 * Kinds of formula term a syntax entity can be; explicit numbers keep each value fixed if members
 * are reordered.
 */
namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// Defines syntax entity type.
    /// </summary>
    public enum SyntaxEntityTypes
    {
        Constant = 0,
        Variable = 1,
        UnaryOperator = 2,
        BinaryOperator = 3,
        Brackets = 4,
        Function = 5,
        Value = 6,
        None = 7
    }
}
