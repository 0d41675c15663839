/*
 * Declares instrument variables in a signal script. Each instrument is classified by comparing its
 * platform instrument ID with two special IDs from the project's instrument collection. The
 * context instrument is read from a code part, the user-selected one becomes an instrument
 * parameter, and any other instrument becomes a local that holds its platform ID directly.
 */
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;
using System;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal
{
    /// <summary>
    /// This builder add instrument data
    /// </summary>
    internal class SignalInstrumentsBuilder : ABuilder
    {
        /// <summary>
        /// Declares the local for every instrument, with or without an initial value.
        /// </summary>
        private AddLocalsDefinitionCodeSnippet mAddLocalSnippet;
        private AddVariableSetupCodeSnippet mSetupVarSnippet;
        private AddParameterCodeSnippet mAddParameterSnippet;

        public SignalInstrumentsBuilder(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            :base(document, notificator)
        {
            mAddLocalSnippet = new AddLocalsDefinitionCodeSnippet(document, notificator);
            mSetupVarSnippet = new AddVariableSetupCodeSnippet(document, notificator);
            mAddParameterSnippet = new AddParameterCodeSnippet(document, notificator);
        }

        /// <summary>
        /// Adds an instrument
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
                // The local is declared without a value here and then assigned from the indicator
                // instrument name code part.
                mAddLocalSnippet.AddLocal(instrument.Name);
                mSetupVarSnippet.SetupVariableWithCodePart(instrument.Name, CodePartFactory.IndicatorInstrumentNamePart);
            }
            else if (instrument.PlatformInstrumentID.Equals(project.Instruments.SELECTED_BY_USER_INSTRUMENT_ID))
            {
                mAddLocalSnippet.AddLocal(instrument.Name);
                // The parameter is declared under the instrument's name, and the setup line then
                // copies that parameter's value into the local of the same name.
                mAddParameterSnippet.AddInstrumentParameter(instrument.Name, Resources.STR_CODEGEN_INSTRUMENT);
                mSetupVarSnippet.SetupVariableWithParameterValue(instrument.Name, instrument.Name);
            }
            else
            {
                // A fixed instrument needs no setup step because its platform ID is written as the
                // local's initial value.
                mAddLocalSnippet.AddLocalWithValue(instrument.Name, instrument.PlatformInstrumentID);
            }
        }
    }
}
