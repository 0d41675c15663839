/*
 * Turns each custom project parameter into script code. Supported value types get a platform
 * parameter declaration, and every parameter gets a local variable and a setup line that copies
 * the parameter value into that local. The parameter, the local and the setup line all use the
 * parameter's name. The parameter's display name is derived from that name through
 * Utils.MakeReadableName.
 */
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;
using System;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal
{
    /// <summary>
    /// This builder adds custom parameters to signal script
    /// </summary>
    internal class SignalParameterBuilder:ABuilder
    {
        /// <summary>
        /// Writes the parameter declarations, with or without min/max restrictions.
        /// </summary>
        private AddParameterCodeSnippet mAddParameterSnippet;
        private AddVariableSetupCodeSnippet mSetupVarSnippet;
        /// <summary>
        /// Declares the local that receives the parameter value.
        /// </summary>
        private AddLocalsDefinitionCodeSnippet mLocalSnippet;

        public SignalParameterBuilder(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            :base(document, notificator)
        {
            mAddParameterSnippet = new AddParameterCodeSnippet(document, notificator);
            mSetupVarSnippet = new AddVariableSetupCodeSnippet(document, notificator);
            mLocalSnippet = new AddLocalsDefinitionCodeSnippet(document, notificator);
        }

        /// <summary>
        /// ADdding a custom parameter
        /// </summary>
        /// <param name="data"></param>
        public void AddCustomParameter(ICustomParameter data)
        {
            mNotificator.OnInfo(new Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs(string.Format(Resources.INF_CUSTOMPARAM_CODEGEN, data.Name)));
            // Date, Enum and Object values get no platform parameter here; they still
            // get a local and a setup line below, so the generated script reads a parameter this
            // builder never declared.
            if (data.ValueType != Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.PlatformValueTypes.Date &&
                data.ValueType != Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.PlatformValueTypes.Enum &&
                data.ValueType != Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.PlatformValueTypes.Object)
            {
                // Range limits are written only when both a minimum and a maximum exist. A
                // parameter with just one of them is declared without any restriction.
                if (data.HasMinValueRestriction && data.HasMaxValueRestriction)
                {
                    mAddParameterSnippet.AddParameterWithRestrictions(data.ValueType, data.Name, Utils.MakeReadableName(data.Name), String.Empty, data.DefaultValue, data.MinValue, data.MaxValue);
                }
                else
                {
                    mAddParameterSnippet.AddParameter(data.ValueType, data.Name, Utils.MakeReadableName(data.Name), String.Empty, data.DefaultValue);
                }
            }
            // These two steps run for every parameter regardless of its value type, after any
            // declaration above.
            mLocalSnippet.AddLocal(data.Name);
            mSetupVarSnippet.SetupVariableWithParameterValue(data.Name, data.Name);
        }
    }
}
