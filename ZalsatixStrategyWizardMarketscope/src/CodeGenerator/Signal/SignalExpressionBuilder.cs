/*
 * Writes expression variables into a signal script, one datasource filter block at a time. The
 * caller first groups expressions with GetSource, which picks a datasource by matching timeframes.
 * It then brackets each group with BeginDatasourceFilter and EndDatasourceFilter and calls
 * AddExpression in between. AddExpression declares a local for the expression and emits an
 * assignment of the formula code produced by FormulaAdapter, together with the streams that
 * formula uses.
 */
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal
{
    /// <summary>
    /// A builder that adds expression information to code
    /// </summary>
    internal class SignalExpressionBuilder : ABuilder
    {
        /// <summary>
        /// Writes the filter blocks and the expression assignment lines.
        /// </summary>
        private AddExpressionVarCodeSnippet mExpressionSnippet;
        /// <summary>
        /// Declares the local variable that holds each expression's value.
        /// </summary>
        private AddLocalsDefinitionCodeSnippet mLocalsSnippet;

        public SignalExpressionBuilder(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            :base(document, notificator)
        {
            mExpressionSnippet = new AddExpressionVarCodeSnippet(document, notificator);
            mLocalsSnippet = new AddLocalsDefinitionCodeSnippet(document, notificator);
        }

        /// <summary>
        /// Begins a filter on a datasource
        /// </summary>
        /// <param name="ds"></param>
        public void BeginDatasourceFilter(IDataSourceDefinition ds)
        {
            // The filter is identified by the id derived from the datasource name and labelled
            // with the datasource and timeframe names.
            mExpressionSnippet.AddDSFilterBegin(GetSourceId(ds), ds.Name, ds.TimeframeDefinition.Name);
        }

        /// <summary>
        /// Ending a datasource filter
        /// </summary>
        public void EndDatasourceFilter()
        {
            mExpressionSnippet.AddDSFilterEnd();
        }

        /// <summary>
        /// Adding an expression information to code
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="project"></param>
        public void AddExpression(IExpressionDefinition expression, IStrategyProject project)
        {
            mNotificator.OnInfo(new Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs(string.Format(Resources.INF_EXPRESSION_CODEGEN, expression.Name)));

            // A Boolean formula gets a local initialised to false. A missing formula, or any other
            // result type, gets 0.
            if (expression.Formula != null && expression.Formula.ResultType == PlatformValueTypes.Boolean)
            {
                mLocalsSnippet.AddLocalWithValue(expression.Name, false);
            }
            else
            {
                mLocalsSnippet.AddLocalWithValue(expression.Name, 0);
            }

            //Generate: Expression_Name[i] = Formula
            //If the expression uses indicators, they may contain false values.
            //So, expression value for them should be set to false
            List<StreamUsage> streamIDs = new List<StreamUsage>();
            // FormulaAdapter fills streamIDs with the streams the formula reads, and these are
            // handed to the snippet together with the generated code.
            string formulaCode = FormulaAdapter.GenerateExpressionFromFormula(expression.Formula, project, streamIDs, mNotificator);

            mExpressionSnippet.SetupExpressionVar(expression.Name, expression.Name, formulaCode, streamIDs.ToArray());
        }

        private string GetSourceId(IDataSourceDefinition ds)
        {
            // For example, a datasource named Main gives the id id_Main.
            return String.Format("id_{0}", ds.Name);
        }

        public IDataSourceDefinition GetSource(IExpressionDefinition expression, IStrategyProject project)
        {
            foreach (IDataSourceDefinition ds in project.DataSources)
            {
                // The first datasource whose timeframe ID equals the expression's calculation
                // timeframe ID wins, so when two datasources share a timeframe only the earlier
                // one receives expressions. Null is returned when no datasource matches.
                if (ds.TimeframeDefinition.ID.Equals(expression.CalculationTimeframe.ID))
                {
                    return ds;
                }
            }

            return null;
        }
    }
}
