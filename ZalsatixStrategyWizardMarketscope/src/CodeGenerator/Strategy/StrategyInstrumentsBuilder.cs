/*
 * Declares instrument variables in a strategy script. It reuses the local and setup snippets from
 * the signal generator through using aliases, while the parameter snippet and code parts come from
 * the strategy side. Each instrument is classified by its platform instrument ID. The context
 * instrument is set from the instrument name code part, the user-selected one becomes an
 * instrument parameter copied into a local, and any other ID is stored directly as the local's
 * initial value.
 */
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets;
using AddLocalsDefinitionCodeSnippet = Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets.AddLocalsDefinitionCodeSnippet;
using AddVariableSetupCodeSnippet = Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets.AddVariableSetupCodeSnippet;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;
using System;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy
{
    /// <summary>
    /// This builder adds an instrument information to code
    /// </summary>
    internal class StrategyInstrumentsBuilder : ABuilder
    {
        /// <summary>
        /// These are the signal snippet types, made available here by the aliases above.
        /// </summary>
        private AddLocalsDefinitionCodeSnippet mAddLocalSnippet;
        private AddVariableSetupCodeSnippet mSetupVarSnippet;
        /// <summary>
        /// This is the strategy-side parameter snippet, a different type from the signal one of the
        /// same name.
        /// </summary>
        private AddParameterCodeSnippet mAddParameterSnippet;

        public StrategyInstrumentsBuilder(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            :base(document, notificator)
        {
            mAddLocalSnippet = new AddLocalsDefinitionCodeSnippet(document, notificator);
            mSetupVarSnippet = new AddVariableSetupCodeSnippet(document, notificator);
            mAddParameterSnippet = new AddParameterCodeSnippet(document, notificator);
        }

        /// <summary>
        /// Adding an instrument information
        /// </summary>
        /// <param name="instrument"></param>
        /// <param name="project"></param>
        public void AddInstrument(IInstrumentDefinition instrument, IStrategyProject project)
        {
            mNotificator.OnInfo(new Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs(string.Format(Resources.INF_INSTRUMENT_CODEGEN, instrument.Name)));

            // The context instrument and the user-selected one are both matched by platform ID; the
            // first match wins.
            if (instrument.PlatformInstrumentID.Equals(project.Instruments.CURRENT_CONTEXT_INSTRUMENT_ID))
            {
                mAddLocalSnippet.AddLocal(instrument.Name);
                // Here the code part is InstrumentNamePart, whereas the signal builder uses
                // IndicatorInstrumentNamePart.
                mSetupVarSnippet.SetupVariableWithCodePart(instrument.Name, CodePartFactory.InstrumentNamePart);
            }
            else if (instrument.PlatformInstrumentID.Equals(project.Instruments.SELECTED_BY_USER_INSTRUMENT_ID))
            {
                mAddLocalSnippet.AddLocal(instrument.Name);
                // The parameter and the local share the instrument's name, and the setup line
                // copies the parameter's value into the local.
                mAddParameterSnippet.AddInstrumentParameter(instrument.Name, Resources.STR_CODEGEN_INSTRUMENT);
                mSetupVarSnippet.SetupVariableWithParameterValue(instrument.Name, instrument.Name);
            }
            else
            {
                // Any other platform ID is treated as a fixed instrument and written straight into
                // the local's initial value.
                mAddLocalSnippet.AddLocalWithValue(instrument.Name, instrument.PlatformInstrumentID);
            }
        }
    }
}
