/*
 * Turns one activation point of a strategy project into generated code through snippet objects
 * that all write into the same code document. Its actions are first regrouped by execution order,
 * and each action is turned into a code string collected in a list. Sound actions may also declare
 * a parameter, a local and its setup as a side effect. The activation point's condition formula is
 * then converted to an expression, which records the data streams it uses. Finally the expression,
 * the action strings and the streams are handed to one snippet call that emits the activation
 * point. BeginDatasourceFilter and EndDatasourceFilter emit the start and end of a filter on a
 * data source.
 */
using System.Collections.Generic;
using System.Globalization;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets;
using AddLocalsDefinitionCodeSnippet = Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets.AddLocalsDefinitionCodeSnippet;
using AddVariableSetupCodeSnippet = Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets.AddVariableSetupCodeSnippet;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy
{
    /// <summary>
    /// Defines the StrategyActivationPointBuilder
    /// </summary>
    internal class StrategyActivationPointBuilder : ABuilder
    {
        #region fields

        /// <summary>
        /// Snippet helpers built in the constructor around the same document and notificator passed
        /// to the base class, so everything they emit lands in one document.
        /// </summary>
        private AddActivationPointCodeSnippet mAddActivationPointSnippet;
        private AddLocalsDefinitionCodeSnippet mAddLocalSnippet;
        private AddParameterCodeSnippet mAddParameterSnippet;
        private AddVariableSetupCodeSnippet mVarSetupSnippet;
        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StrategyActivationPointBuilder" /> class.
        /// </summary>
        /// <param name="document">The document<see cref="ICodeDocument" /></param>
        /// <param name="notificator">The notificator<see cref="ICodeBuildErrorNotificator" /></param>
        public StrategyActivationPointBuilder(ICodeDocument document, ICodeBuildErrorNotificator notificator) : base(document, notificator)
        {
            mAddActivationPointSnippet = new AddActivationPointCodeSnippet(document, notificator);
            mAddLocalSnippet = new AddLocalsDefinitionCodeSnippet(document, notificator);
            mAddParameterSnippet = new AddParameterCodeSnippet(document, notificator);
            mVarSetupSnippet = new AddVariableSetupCodeSnippet(document, notificator);
        }

        #endregion

        public void BeginDatasourceFilter(IDataSourceDefinition ds)
        {
            // The source is identified in the generated code by "id_" plus its name, for example
            // "id_ds1", together with its name and its timeframe's name.
            mAddActivationPointSnippet.AddDSFilterBegin(GetSourceId(ds), ds.Name, ds.TimeframeDefinition.Name);
        }

        public void EndDatasourceFilter()
        {
            mAddActivationPointSnippet.AddDSFilterEnd();
        }

        /// <summary>
        /// The AddActivationPoint
        /// </summary>
        /// <param name="activationPoint">The activationPoint<see cref="IActivationPointDefinition" /></param>
        public void AddActivationPoint(IActivationPointDefinition activationPoint, IStrategyProject project, IWizardOptions options)
        {
            // Reports progress through the notificator before any code is produced.
            mNotificator.OnInfo(new GeneratorEventArgs(string.
            Format(Properties.Resources.INF_ACTIVATIONPOINT_CODEGEN, activationPoint.Name)));

            // Local to each call, so the stop command is added at most once per activation point,
            // not once per project.
            bool bAddedAlert = false;
            List<string> lActions = new List<string>();
            // Variable names whose parameter, local and setup were already emitted in this call;
            // it keeps repeated sound actions from declaring the same variable twice.
            List<string> lSoundVarsAdded = new List<string>();

            // Actions are processed in grouped order (close, reverse, open, other) rather than in
            // the order they are defined.
            List<IAction> actions = SortByExecutionOrder(activationPoint.Actions);
            foreach (IAction action in actions)
            {
                switch (action.Type)
                {
                    case ActionTypes.OpenPosition:
                    case ActionTypes.CloseBuyOpenSell:
                    case ActionTypes.CloseSellOpenBuy:
                        // OpenPosition, CloseBuyOpenSell and CloseSellOpenBuy share one order
                        // template; the last argument is true for both reverse kinds, so only
                        // OpenPosition is emitted as a plain open.
                        IOpenPositionAction createAction = (IOpenPositionAction)action;
                        // When a quantity is a literal it is formatted with the invariant culture,
                        // so 1.5 becomes "1.5" on every locale; otherwise the name of the
                        // referenced entity is put into the code instead.
                        lActions.Add(
                            mAddActivationPointSnippet.GetCreateOrderActionCode(
                                createAction.OrderSide == OrderSides.Buy,
                                createAction.Volume.IsValue ? createAction.Volume.Value.ToString(CultureInfo.InvariantCulture) : createAction.Volume.Entity.Name,
                                createAction.Instrument.Name,
                                createAction.Stop.IsValue ? createAction.Stop.Value.ToString(CultureInfo.InvariantCulture) : createAction.Stop.Entity.Name,
                                createAction.IsTrailingStop,
                                createAction.Limit.IsValue ? createAction.Limit.Value.ToString(CultureInfo.InvariantCulture) : createAction.Limit.Entity.Name,
                                action.Type != ActionTypes.OpenPosition));
                        break;
                    case ActionTypes.ClosePosition:
                        IClosePositionAction closeAction = (IClosePositionAction)action;
                        // Only the side and the instrument name are passed; a close action carries
                        // no volume, stop or limit here.
                        lActions.Add(mAddActivationPointSnippet.GetCloseOrderActionCode(
                            closeAction.OrderSide == OrderSides.Buy,
                            closeAction.Instrument.Name));
                        break;
                    case ActionTypes.PlaySoundSignal:
                        {
                            IPlaySoundAction soundAction = (IPlaySoundAction)action;
                            // Returns "SoundFile" for SelectedByUser and "SoundFile_" plus the
                            // action name for every other option.
                            string soundVarName = GetSoundVarName(soundAction);
                            // Each individual sound file in this activation point adds its own
                            // parameter, local and setup once, under its own variable name.
                            if (!lSoundVarsAdded.Contains(soundVarName))
                            {
                                // SelectedByUser sounds use the shared variable name and declare
                                // nothing here.
                                if (soundAction.SoundFileOption == SoundFileOptions.SelectedByUserForActivationPoint)
                                {
                                    lSoundVarsAdded.Add(soundVarName);
                                    mAddParameterSnippet.AddSoundFile(soundVarName, activationPoint.Name);
                                    mAddLocalSnippet.AddLocal(soundVarName);
                                    mVarSetupSnippet.SetupVariableWithParameterValue(soundVarName, soundVarName);
                                }
                            }                            
                            // The play call is added for every sound action, including ones whose
                            // variable was declared earlier in this call or was not declared here
                            // at all.
                            lActions.Add(mAddActivationPointSnippet.GetSoundCode(soundVarName));
                        }
                        break;
                    case ActionTypes.SendEmailMessage:
                        {
                            ISendEmailAction emailAction = (ISendEmailAction)action;
                            lActions.Add(mAddActivationPointSnippet.GetEmailActionCode(
                                emailAction.Subject, emailAction.Message));
                            break;
                        }
                    case ActionTypes.ShowAlertMessage:
                        IShowAlertAction alertAction = (IShowAlertAction)action;

                        // The price accessor comes from the first data source on the alert's
                        // instrument. It is empty when no data source matches.
                        lActions.Add(
                            mAddActivationPointSnippet.GetAlertCode(
                                alertAction.Instrument.Name,
                                GetDSPriceAccessorNameByInstrument(alertAction.Instrument, project),
                                alertAction.Message));

                        if (!bAddedAlert && alertAction.AllowUserToStop)
                        {
                            // The stop command is registered only once, for the first alert in
                            // this activation point that lets the user stop it; later alerts reuse
                            // it.
                            mAddActivationPointSnippet.AddStopCommand(20002);
                            bAddedAlert = true;
                        }
                        break;
                }
            }

            // FormulaAdapter fills this list with the streams the condition reads while it builds
            // the expression, and the list is then passed along with the activation point.
            List<StreamUsage> streamsUsedInAP = new List<StreamUsage>();
            string conditionEx = FormulaAdapter.GenerateExpressionFromFormula(activationPoint.Condition,
                project, streamsUsedInAP, this.mNotificator);            

            // All action code is complete by this point, so the snippet receives the finished
            // action list in execution order.
            mAddActivationPointSnippet.AddActivationPoint(
                activationPoint.Name,
                conditionEx,
                lActions.ToArray(),
                streamsUsedInAP.ToArray());
        }

        /// <summary>
        /// Base name shared by all sound variables. Per-action names are built by appending "_" and
        /// the action name.
        /// </summary>
        public string GetCommonSoundVarName()
        {
            return "SoundFile";
        }

        /// <summary>
        /// Stable grouping: close, then CloseBuyOpenSell and CloseSellOpenBuy, then open, then all
        /// other actions; order within each group follows the input.
        /// </summary>
        private List<IAction> SortByExecutionOrder(IActionDefinitions actions)
        {
            List<IAction> close = new List<IAction>();
            List<IAction> reverse = new List<IAction>();
            List<IAction> create = new List<IAction>();
            List<IAction> other = new List<IAction>();

            foreach (IAction action in actions)
            {
                switch (action.Type)
                {
                    case ActionTypes.ClosePosition:
                        close.Add(action);
                        break;
                    case ActionTypes.CloseBuyOpenSell:
                    case ActionTypes.CloseSellOpenBuy:
                        reverse.Add(action);
                        break;
                    case ActionTypes.OpenPosition:
                        create.Add(action);
                        break;
                    default:
                        other.Add(action);
                        break;
                }
            }

            // Example: input [Open A, Close B, Email C, CloseBuyOpenSell D] comes out as [Close B,
            // CloseBuyOpenSell D, Open A, Email C].
            List<IAction> ret = new List<IAction>();
            ret.AddRange(close);
            ret.AddRange(reverse);
            ret.AddRange(create);
            ret.AddRange(other);
            return ret;
        }

        /// <summary>
        /// SelectedByUser maps to "SoundFile"; any other option gives "SoundFile_" plus the action
        /// name, e.g. "SoundFile_Alert1".
        /// </summary>
        private string GetSoundVarName(IPlaySoundAction action)
        {
            if (action.SoundFileOption == SoundFileOptions.SelectedByUser)
                return GetCommonSoundVarName();
            return string.Format("{0}_{1}", GetCommonSoundVarName(), action.Name);
        }

        private string GetSourceId(IDataSourceDefinition ds)
        {
            // For a data source named "ds1" this gives "id_ds1".
            return string.Format("id_{0}", ds.Name);
        }

        public IDataSourceDefinition GetSource(IActivationPointDefinition ap, IStrategyProject project)
        {
            foreach (IDataSourceDefinition ds in project.DataSources)
            {
                // Matches on the timeframe ID only and returns the first such data source in
                // project order, or null when none uses the activation point's event timeframe.
                if (ds.TimeframeDefinition.ID.Equals(ap.EventPeriodTimeframe.ID))
                    return ds;
            }
            return null;
        }

        private string GetDSPriceAccessorNameByInstrument(IInstrumentDefinition instrument, IStrategyProject project)
        {
            string result = string.Empty;
            foreach (IDataSourceDefinition ds in project.DataSources)            
            {
                // The first data source whose instrument ID matches decides the result; later
                // sources on the same instrument are ignored.
                if (ds.InstrumentDefinition.ID.Equals(instrument.ID))
                {
                    CalculatedDatasourceKinds calculatedKind = ds.CalculateKind();
                    if (calculatedKind == CalculatedDatasourceKinds.Tick)
                    {
                        result = ds.Name;
                    }
                    else if (calculatedKind == CalculatedDatasourceKinds.Undeterminate)
                    {
                        // For an Undeterminate source named "ds" this yields "selectStream(ds,
                        // ds.close)".
                        result = string.Format("selectStream({0}, {0}.close)", ds.Name);
                    }
                    else
                    {
                        // Any kind other than Tick and Undeterminate reads the close stream, for
                        // example "ds.close".
                        result = ds.Name + ".close";
                    }                    
                    return result;
                }
            }
            // Reached only when no data source uses the instrument.
            return string.Empty;
        }
    }
}
