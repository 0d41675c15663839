/*
 * Generates Lua-style assignment statements and appends them to the document at the variable-setup
 * placeholder, taking the right-hand side from a raw expression, from a value rendered by the
 * inherited GetValueRepresentation, or from an instance.parameters field. Each writing method
 * catches any exception and reports its message through the notificator instead of throwing.
 * GetSourceForCompareWithParamValue only returns comparison text and writes nothing to the
 * document.
 */
using System;

using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets
{
    /// <summary>
    /// Setup variable
    /// </summary>
    internal class AddVariableSetupCodeSnippet : ACodeSnippet
    {
        public AddVariableSetupCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator) { }

        public void SetupVariableWithCodePart(string name, string source)
        {
            try
            {
                // The source is inserted verbatim, so it must already be a valid expression; for
                // example name "x" and source "a + 1" give "x = a + 1;".
                mDocument.AddCode(Placeholders.Prepare_VariableSetup, string.Format(msSetupVar, name, source));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        public void SetupVariable(string name, object value)
        {
            try
            {
                // Unlike SetupVariableWithCodePart, the value is first rendered by
                // GetValueRepresentation, so that method decides how it appears in the generated
                // code.
                mDocument.AddCode(Placeholders.Prepare_VariableSetup, string.Format(msSetupVar, name, GetValueRepresentation(value)));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        public void SetupVariableWithParameterValue(string name, string parameterName)
        {
            try
            {
                // For example name "mLimit" and parameterName "Limit" give "mLimit =
                // instance.parameters.Limit;".
                mDocument.AddCode(Placeholders.Prepare_VariableSetup, string.Format(msSetupVarWithParameter, name, parameterName));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        /// <summary>
        /// Copies the AllowTrade and AllowedSide parameters into mAllowTrade and mAllowedSide,
        /// which the order lines and createTrueMarketOrder test.
        /// </summary>
        public void SetupAllowedString()
        {
            SetupVariableWithParameterValue("mAllowTrade", "AllowTrade");
            SetupVariableWithParameterValue("mAllowedSide", "AllowedSide");
        }

        /// <summary>
        /// The value representation is inserted as is, so it must already be rendered; ("Side",
        /// "\"B\"") gives instance.parameters.Side == "B".
        /// </summary>
        public string GetSourceForCompareWithParamValue(string sParamName, string sValueRepresentation)
        {
            return string.Format("instance.parameters.{0} == {1}", sParamName, sValueRepresentation);
        }

        /// <summary>
        /// Here {0} is the variable name and {1} the right-hand side; in the template below {1} is
        /// a parameter name.
        /// </summary>
        private static string msSetupVar = "{0} = {1};";
        private static string msSetupVarWithParameter = "{0} = instance.parameters.{1};";
    }
}
