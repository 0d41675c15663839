using System;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets
{
    /// <summary>
    /// Helper for signal generator, which generates local variable (api)
    /// </summary>
    internal class AddLocalsDefinitionCodeSnippet : ACodeSnippet
    {
        /// <summary>
        /// This declaration has no initializer, so the Lua variable starts as nil.
        /// </summary>
        private static string msLocals = "local {0};";
        /// <summary>
        /// This template ends with a line break, unlike msLocals and the matching template in
        /// AddExpressionVarCodeSnippet.
        /// </summary>
        private static string msLocalsWithValue = "local {0} = {1};\r\n";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="document">document</param>
        /// <param name="notificator">notificator</param>
        public AddLocalsDefinitionCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator):
            base(document, notificator)
        {
        }

        /// <summary>
        /// Add local variable
        /// </summary>
        /// <param name="sVarName">variable name</param>
        public void AddLocal(string sVarName)
        {
            try
            {
                // string.Format writes a null name as empty text, which gives "local ;".
                mDocument.AddCode(Placeholders.Local_VariableDefinition, string.Format(msLocals, sVarName));
            }
            catch (Exception ex)
            {
                mNotificator.OnError(new GeneratorEventArgs(ex.Message));
            }
        }

        /// <summary>
        /// Creates local variable with value
        /// </summary>
        /// <param name="sVarName">name of variable</param>
        /// <param name="value">default value</param>
        public void AddLocalWithValue(string sVarName, object value)
        {
            try
            {
                // This shares the Local_VariableDefinition placeholder with AddLocal and with
                // AddExpressionVarCodeSnippet.AddLocalWithValue. Declarations appear in call
                // order.
                mDocument.AddCode(Placeholders.Local_VariableDefinition, string.Format(msLocalsWithValue, sVarName, GetValueRepresentation(value)));
            }
            catch (Exception ex)
            {
                mNotificator.OnError(new GeneratorEventArgs(ex.Message));
            }
        }

    }
}
