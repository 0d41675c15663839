/*
 * Lists the kinds a token can take, ending with a separate None member.
 */
namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
    internal enum TokenTypes
    {
        Literal,   
        Operator,  
        Function,  
        Parenthess,
        Expression,

        None       
    };
}
