/*
 * Turns one custom strategy parameter into generated code: a parameter declaration, with or
 * without bounds, then a local variable, then a setup line that assigns the parameter value to
 * that local. The local and setup snippets are the signal generator's, reused here through
 * aliases.
 */
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets;
using AddLocalsDefinitionCodeSnippet = Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets.AddLocalsDefinitionCodeSnippet;
using AddVariableSetupCodeSnippet = Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets.AddVariableSetupCodeSnippet;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy
{
    class StrategyParameterBuilder : ABuilder
    {
        private AddParameterCodeSnippet mAddParameterSnippet;
        private AddVariableSetupCodeSnippet mSetupVarSnippet;
        private AddLocalsDefinitionCodeSnippet mLocalSnippet;

        public StrategyParameterBuilder(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator)
        {
            mAddParameterSnippet = new AddParameterCodeSnippet(document, notificator);
            mSetupVarSnippet = new AddVariableSetupCodeSnippet(document, notificator);
            mLocalSnippet = new AddLocalsDefinitionCodeSnippet(document, notificator);
        }

        public void AddCustomParameter(ICustomParameter data)
        {
            // Logs the parameter name as an info message before any code is emitted.
            mNotificator.OnInfo(new GeneratorEventArgs(
                string.Format(Properties.Resources.INF_CUSTOMPARAM_CODEGEN, data.Name)
                ));
            // File parameters get no parameter declaration here, yet they still get the local
            // and its setup below.
            if (data.ValueType != PlatformValueTypes.File)
            {
                // Bounds are written only when both minimum and maximum are set; a parameter with
                // just a minimum, for example, goes to the plain branch and is emitted without
                // limits.
                if (data.HasMinValueRestriction && data.HasMaxValueRestriction)
                {
                    // The display label is derived from the name, and the description passed is
                    // always empty.
                    mAddParameterSnippet.AddParameterWithRestrictions(
                        data.ValueType, 
                        data.Name, 
                        Utils.MakeReadableName(data.Name), 
                        string.Empty,
                        data.DefaultValue,
                        data.MinValue,
                        data.MaxValue);
                }
                else
                {
                    mAddParameterSnippet.AddParameter(
                        data.ValueType,
                        data.Name,
                        Utils.MakeReadableName(data.Name),
                        string.Empty,
                        data.DefaultValue);
                }
            }
            // Runs for every value type, File included; the local and its source parameter share
            // the same name.
            mLocalSnippet.AddLocal(data.Name);
            mSetupVarSnippet.SetupVariableWithParameterValue(data.Name, data.Name);
        }
    }
}
