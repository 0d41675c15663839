/*
 * Generates the code for one data source per call: a local named after the source, an index local
 * holding the given index, and an update subscription emitted by the data source snippet. All four
 * snippets write into the document given to the constructor. The first source with a user-selected
 * price type also emits a "PriceType" parameter, an "mPriceType" local and its setup. That happens
 * once per builder instance, because mPriceTypeParameterDefined guards it. Every later
 * user-selected source reuses "mPriceType" in its subscription.
 */
using System;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal
{
    internal class SignalDataSourceBuilder : ABuilder
    {
        private AddDatasourceCodeSnippet mDSSnippet = null;
        private AddVariableSetupCodeSnippet mSetupVarSnippet = null;
        private AddLocalsDefinitionCodeSnippet mLocalsSnippet = null;
        private AddParameterCodeSnippet mAddParamCodeSnippet = null;
        /// <summary>
        /// Set once the shared price type parameter has been emitted and never reset, so a second
        /// user-selected source does not add a duplicate parameter or local.
        /// </summary>
        private bool mPriceTypeParameterDefined = false;

        public SignalDataSourceBuilder(ICodeDocument document, ICodeBuildErrorNotificator notificator) :
            base(document, notificator)
        {
            mDSSnippet = new AddDatasourceCodeSnippet(document, notificator);
            mSetupVarSnippet = new AddVariableSetupCodeSnippet(document, notificator);
            mLocalsSnippet = new AddLocalsDefinitionCodeSnippet(document, notificator);
            mAddParamCodeSnippet = new AddParameterCodeSnippet(document, notificator);
            mPriceTypeParameterDefined = false;
        }

        public void AddDataSource(IDataSourceDefinition dsDef, int index)
        {
            mNotificator.OnInfo(new GeneratorEventArgs(
                String.Format(Resources.INF_DATASOURCE_CODEGEN, dsDef.Name)));

            mLocalsSnippet.AddLocal(dsDef.Name);

            // The index local is derived from the source name, e.g. a source named "src1" added
            // with index 2 gives a local "id_src1" with value 2.
            string sDSIndexLocal = String.Format("id_{0}", dsDef.Name);

            mLocalsSnippet.AddLocalWithValue(
                sDSIndexLocal, index);

            if (dsDef.PriceType == PriceTypes.UserSelected)
            {
                if (!mPriceTypeParameterDefined)
                {
                    mAddParamCodeSnippet.AddPriceTypeParameter(
                        "PriceType",
                        "Price type");
                    mLocalsSnippet.AddLocal("mPriceType");
                    // The local's setup code compares the PriceType parameter with the quoted
                    // literal "Bid", so it holds the same bool form that fixed price types pass
                    // below.
                    mSetupVarSnippet.SetupVariableWithCodePart(
                        "mPriceType",
                        mSetupVarSnippet.GetSourceForCompareWithParamValue("PriceType",
                            "\"Bid\""));
                    mPriceTypeParameterDefined = true;
                }
            }

            // The user-selected check is repeated outside the guard so that every such source
            // subscribes with the shared local, not only the first one.
            if (dsDef.PriceType == PriceTypes.UserSelected)
            {
                mDSSnippet.AddDataSourceUpdateSubscription(dsDef.Name,
                    sDSIndexLocal,
                    dsDef.InstrumentDefinition.Name,
                    dsDef.TimeframeDefinition.Name,
                    "mPriceType",
                    dsDef.StreamType);
            }
            else
            {
                // Fixed price types are passed as the isBid bool, like mPriceType above: true
                // only for Bid.
                mDSSnippet.AddDataSourceUpdateSubscription(dsDef.Name,
                    sDSIndexLocal,
                    dsDef.InstrumentDefinition.Name,
                    dsDef.TimeframeDefinition.Name,
                    dsDef.PriceType == PriceTypes.Bid,
                    dsDef.StreamType);
            }
        }
    }
}
