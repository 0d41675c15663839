/*
 * Turns activation points of a strategy project into signal code through an activation point
 * snippet that shares the builder's document and notificator. BeginDatasourceFilter and
 * EndDatasourceFilter emit the opening and closing parts of a per-datasource filter, and
 * activation points are added between them. AddActivationPoint reorders the point's actions so
 * closes come before opens. It maps each action to command text and converts the condition formula
 * into an expression while collecting the streams it uses. It then hands name, condition, commands
 * and streams to the snippet in one call.
 */
using System;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.MarketscopeAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal
{
    internal class SignalActivationPointBuilder : ABuilder
    {
        /// <summary>
        /// Produces the filter begin and end, the per-action command strings and the final
        /// activation point block.
        /// </summary>
        CodeSnippets.AddActivationPointCodeSnippet mAddActivationPointSnippet;
        CodeSnippets.AddLocalsDefinitionCodeSnippet mAddLocalSnippet;

        public SignalActivationPointBuilder(ICodeDocument document, ICodeBuildErrorNotificator notificator) : base (document, notificator)
        {
            mAddActivationPointSnippet = new AddActivationPointCodeSnippet(document, notificator);
            mAddLocalSnippet = new AddLocalsDefinitionCodeSnippet(document, notificator);
        }

        public void BeginDatasourceFilter (IDataSourceDefinition ds)
        {
            // The id is "id_" followed by the datasource name, so a datasource named m5 gives
            // id_m5.
            string sID = GetSourceId(ds);
            mAddActivationPointSnippet.AddDSFilterBegin(sID, ds.Name, ds.TimeframeDefinition.Name);
        }

        public void EndDatasourceFilter()
        {
            mAddActivationPointSnippet.AddDSFilterEnd();
        }

        public void AddActivationPoint (IActivationPointDefinition activationPoint, IStrategyProject project, IWizardOptions options)
        { 
            mNotificator.OnInfo(new GeneratorEventArgs(
                string.Format(Properties.Resources.INF_ACTIVATIONPOINT_CODEGEN, activationPoint.Name)));

            List<string> commands = new List<string>();
            // Actions are processed in grouped order, so every close command is emitted before any
            // open command of the same point.
            List<IAction> aSortedActions = SortByExecutionOrder(activationPoint.Actions);

            foreach (IAction action in aSortedActions)
            {
                switch (action.Type)
                {
                    case ActionTypes.ClosePosition:
                        ICreateOrderAction createOrder = (ICreateOrderAction)action;
                        // On the current context instrument a signal is closed, and the bool
                        // argument is true for the Buy side. On any other instrument an alert with
                        // text such as "Close Buy positions" is raised instead.
                        if (createOrder.Instrument.PlatformInstrumentID == project.Instruments.CURRENT_CONTEXT_INSTRUMENT_ID)
                        {
                            commands.Add(mAddActivationPointSnippet.GetCloseSignalActionCode(createOrder.OrderSide == OrderSides.Buy));
                        }
                        else
                        {
                            // If no datasource uses the instrument, the price accessor passed here
                            // is an empty string.
                            commands.Add(mAddActivationPointSnippet.GetAlertCode(createOrder.Instrument.Name,
                                GetDSPriceAccessorNameByInstrument(createOrder.Instrument, project), 
                                string.Format("Close {0} positions", createOrder.OrderSide.ToString())));
                        }
                        break;
                    case ActionTypes.CloseSellOpenBuy:
                    case ActionTypes.CloseBuyOpenSell:
                    case ActionTypes.OpenPosition:
                        IOpenPositionAction openPos = (IOpenPositionAction)action;
                        if (openPos.Instrument.PlatformInstrumentID == project.Instruments.CURRENT_CONTEXT_INSTRUMENT_ID)
                        {
                            // CloseSellOpenBuy and CloseBuyOpenSell first close the current signal
                            // for that side; OpenPosition keeps the existing signal and only shows
                            // another.
                            if (action.Type != ActionTypes.OpenPosition) commands.Add (mAddActivationPointSnippet.GetCloseSignalActionCode(openPos.OrderSide == OrderSides.Buy));
                            commands.Add(mAddActivationPointSnippet.GetShowSignalActionCode(openPos.OrderSide == OrderSides.Buy));
                        }
                        else
                        {
                            // On other instruments a close-and-open action first raises a close
                            // alert and then the order alert, mirroring the close-then-show
                            // sequence used on the current instrument.
                            if (action.Type != ActionTypes.OpenPosition) commands.Add(mAddActivationPointSnippet.GetAlertCode(openPos.Instrument.Name, 
                                GetDSPriceAccessorNameByInstrument(openPos.Instrument, project),
                                string.Format("Close {0} positions", openPos.OrderSide.ToString())));

                            string vol;
                            // The volume text is the literal value when one is set, otherwise the
                            // name of the entity supplying it.
                            if (openPos.Volume.IsValue) vol = openPos.Volume.Value.ToString();
                            else vol = openPos.Volume.Entity.Name;
                            commands.Add(mAddActivationPointSnippet.GetAlertCode (openPos.Instrument.Name, 
                                GetDSPriceAccessorNameByInstrument (openPos.Instrument, project),
                                string.Format(Properties.Resources.STR_SIGNAL_CREATEORDER_ALERT, openPos.OrderSide.ToString(), vol)));
                        }
                        break;
                    // Alerts are emitted for any instrument. Action types not listed in this
                    // switch produce no command.
                    case ActionTypes.ShowAlertMessage:
                        IShowAlertAction alert = (IShowAlertAction)action;
                        commands.Add(mAddActivationPointSnippet.GetAlertCode(alert.Instrument.Name,
                            GetDSPriceAccessorNameByInstrument(alert.Instrument, project),
                            alert.Message));
                        break;
                }
            }

            // GenerateExpressionFromFormula fills this list with the streams referenced by the
            // condition.
            List<StreamUsage> aReferencedStreams = new List<StreamUsage> ();
            string sConditionExpression = FormulaAdapter.GenerateExpressionFromFormula(activationPoint.Condition, project, aReferencedStreams, mNotificator);

            mAddActivationPointSnippet.AddActivationPoint(activationPoint.Name, sConditionExpression, commands.ToArray(), aReferencedStreams.ToArray());            
        }

        /// <summary>
        /// Stable grouping: ClosePosition, then CloseSellOpenBuy and CloseBuyOpenSell, then
        /// OpenPosition, then everything else, keeping the original order inside each group.
        /// </summary>
        private List<IAction> SortByExecutionOrder (IActionDefinitions actions)
        {
            List<IAction> aClosePositionActions = new List<IAction>();
            List<IAction> aOpenPositionActions = new List<IAction>();
            List<IAction> aAddPositionActions = new List<IAction>();
            List<IAction> aOtherActions = new List<IAction>();

            foreach (IAction action in actions)
                switch (action.Type)
                {
                    case ActionTypes.ClosePosition: aClosePositionActions.Add(action); break;
                    case ActionTypes.CloseSellOpenBuy:
                    case ActionTypes.CloseBuyOpenSell: aOpenPositionActions.Add(action); break;
                    case ActionTypes.OpenPosition: aAddPositionActions.Add(action); break;
                    default: aOtherActions.Add(action); break;
                }
            
            // Example: actions [OpenPosition A, ShowAlert B, ClosePosition C, CloseBuyOpenSell D]
            // come out as [C, D, A, B].
            List<IAction> aOut = new List<IAction>();
            aOut.AddRange(aClosePositionActions);
            aOut.AddRange(aOpenPositionActions);
            aOut.AddRange(aAddPositionActions);
            aOut.AddRange(aOtherActions);

            return aOut;
        }

        private string GetSourceId (IDataSourceDefinition ds)
        {
            return string.Format ("id_{0}", ds.Name);
        }

        /// <summary>
        /// Returns the first datasource whose timeframe ID equals the activation point's event
        /// period timeframe ID, or null when none matches, so callers must handle null.
        /// </summary>
        public IDataSourceDefinition GetSource (IActivationPointDefinition ap, IStrategyProject project)
        {            
            foreach (IDataSourceDefinition dsd in project.DataSources)            
                if (dsd.TimeframeDefinition.ID.Equals (ap.EventPeriodTimeframe.ID))
                    return dsd;

            return null;
        }

        /// <summary>
        /// The first datasource whose instrument ID matches wins. A Tick datasource is used
        /// directly, and an undetermined one for a datasource named eur yields selectStream(eur,
        /// eur.close). Any other kind yields eur.close.
        /// </summary>
        private string GetDSPriceAccessorNameByInstrument (IInstrumentDefinition instrument, IStrategyProject project)
        {
            foreach (IDataSourceDefinition dsd in project.DataSources)
            {
                if (dsd.InstrumentDefinition.ID.Equals (instrument.ID))
                {
                    CalculatedDatasourceKinds kind = dsd.CalculateKind ();
                    if (kind == CalculatedDatasourceKinds.Tick)
                        return dsd.Name;
                    if (kind == CalculatedDatasourceKinds.Undeterminate)
                        return "selectStream(" + dsd.Name + ", " + dsd.Name + ".close)";
                    return dsd.Name + ".close";
                }
            }

            // Reached when no datasource uses the instrument.
            return string.Empty;
        }
    }
}
