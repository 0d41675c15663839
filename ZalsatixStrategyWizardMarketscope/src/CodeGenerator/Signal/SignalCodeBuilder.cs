/*
 * Generates a complete signal script by running one specialised builder after another over the
 * same code document. The order is general project data, then timeframes, instruments,
 * datasources, custom parameters, indicators, expressions and finally activation points. Every
 * builder receives the shared document and error notificator and writes its own section into that
 * document. The finished text is read back with AsString at the end. Expressions and activation
 * points are first grouped by the datasource each resolves to, so that every group is written
 * inside a single datasource filter block.
 */
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal
{
    /// <summary>
    /// See <see cref="ICodeBuilder"/>
    /// </summary>
    class SignalCodeBuilder : ICodeBuilder
    {
        /// <summary>
        /// Wizard options, which are passed on only to the activation point builder.
        /// </summary>
        private IWizardOptions mOptions;

        public SignalCodeBuilder(IWizardOptions options)
        {
            mOptions = options;
        }

        /// <summary>
        /// All builders write into the one document they share, so the order of these steps sets
        /// the order of the sections in the generated script.
        /// </summary>
        public string Build(IStrategyProject project, ICodeDocument document, ICodeBuildErrorNotificator notificator)
        {
            //Adding general data
            SignalProjectGeneralDataBuilder generalData = new SignalProjectGeneralDataBuilder(document, notificator);
            generalData.AddGenericData(project);

            //Adding custom timeframes
            SignalTimeframeProcessor timeframeProcessor = new SignalTimeframeProcessor(document, notificator);
            foreach (ITimeframeDefinition timeframe in project.Timeframes)
            {
                timeframeProcessor.AddTimeframeDefinition(timeframe, project);
            }

            //Adding instruments
            SignalInstrumentsBuilder instrumentsBuilder = new SignalInstrumentsBuilder(document, notificator);
            foreach (IInstrumentDefinition instrument in project.Instruments)
            {
                instrumentsBuilder.AddInstrument(instrument, project);
            }

            //Adding datasources
            SignalDataSourceBuilder datasourceBuilder = new SignalDataSourceBuilder(document, notificator);
            // Datasource ids start above 100 because the counter is incremented before each use.
            // For example, three datasources receive 101, 102 and 103 in project order.
            int sourceCounter = 100;
            foreach (IDataSourceDefinition ds in project.DataSources)
            {
                sourceCounter++;
                datasourceBuilder.AddDataSource(ds, sourceCounter);
            }

            //Processing custom parameters
            SignalParameterBuilder parameterBuilder = new SignalParameterBuilder(document, notificator);
            foreach (ICustomParameter parameter in project.CustomParameters)
            {
                parameterBuilder.AddCustomParameter(parameter);
            }

            //Processing indicators
            SignalIndicatorBuilder indicatorBuilder = new SignalIndicatorBuilder(document, notificator);
            foreach (IIndicatorDefinition indicator in project.Indicators)
            {
                indicatorBuilder.AddIndicator(indicator);
            }

            //Processing expressions
            SignalExpressionBuilder expressionBuilder = new SignalExpressionBuilder(document, notificator);
            //preparing a map: [datasource=>expression list];
            Dictionary<IDataSourceDefinition, List<IExpressionDefinition>> sourceMap = new Dictionary<IDataSourceDefinition, List<IExpressionDefinition>>();
            // Groups expressions by the datasource that GetSource resolves for each one.
            // Expressions sharing a datasource keep their project order within its list.
            foreach (IExpressionDefinition expr in project.Expressions)
            {
                IDataSourceDefinition ds = expressionBuilder.GetSource(expr, project);

                if (sourceMap.ContainsKey(ds))
                {
                    sourceMap[ds].Add(expr);
                }
                else
                {
                    List<IExpressionDefinition> list = new List<IExpressionDefinition>();
                    list.Add(expr);
                    sourceMap.Add(ds, list);
                }
            }
            //and using this map to add expression
            foreach (IDataSourceDefinition ds in sourceMap.Keys)
            {
                // Each group is wrapped in a Begin/End filter pair so that all its expressions are
                // emitted inside one filter for that datasource. Every Begin must be followed by
                // its End before the next group starts.
                expressionBuilder.BeginDatasourceFilter(ds);

                foreach (IExpressionDefinition expr in sourceMap[ds])
                {
                    expressionBuilder.AddExpression(expr, project);
                }

                expressionBuilder.EndDatasourceFilter();
            }

            //Processing activation points
            SignalActivationPointBuilder activationPointBuilder =
                new SignalActivationPointBuilder(document, notificator);
            //preparing the map: [datasource=>signal_list]
            Dictionary<IDataSourceDefinition, List<IActivationPointDefinition>> ap_sourceMap =
                new Dictionary<IDataSourceDefinition, List<IActivationPointDefinition>>();
            // Uses the same grouping as for expressions, but resolves sources through the
            // activation point builder's own GetSource.
            foreach (IActivationPointDefinition ap in project.ActivationPoints)
            {
                IDataSourceDefinition ds = activationPointBuilder.GetSource(ap, project);

                if (ap_sourceMap.ContainsKey(ds))
                {
                    ap_sourceMap[ds].Add(ap);
                }
                else
                {
                    List<IActivationPointDefinition> list = new List<IActivationPointDefinition>();
                    list.Add(ap);
                    ap_sourceMap.Add(ds, list);
                }
            }
            //and using the map to add activation points
            foreach (IDataSourceDefinition ds in ap_sourceMap.Keys)
            {
                activationPointBuilder.BeginDatasourceFilter(ds);

                foreach (IActivationPointDefinition ap in ap_sourceMap[ds])
                {
                    // Unlike expressions, activation points also receive the wizard options passed
                    // to the constructor.
                    activationPointBuilder.AddActivationPoint(ap, project, mOptions);
                }

                activationPointBuilder.EndDatasourceFilter();
            }

            // The script text is read from the shared document only after every builder has
            // written to it.
            return document.AsString();
        }
    }
}
