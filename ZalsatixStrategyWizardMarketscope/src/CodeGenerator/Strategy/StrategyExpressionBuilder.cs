/*
 * Emits code for strategy expressions. Each expression gets a local whose initial value depends on
 * the formula's result type, and its value is set from code that FormulaAdapter generates while it
 * collects the streams the formula reads. BeginDatasourceFilter and EndDatasourceFilter write the
 * opening and closing of a per-datasource filter block. GetSource finds the datasource that
 * matches an expression's calculation timeframe.
 */
using System;
using Zalsatix.StrategyWizard.Interfaces.Model;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets;
using AddLocalsDefinitionCodeSnippet = Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets.AddLocalsDefinitionCodeSnippet;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy
{
  internal class StrategyExpressionBuilder : ABuilder
  {
    private AddExpressionVarCodeSnippet mExpressionSnippet;
    private AddLocalsDefinitionCodeSnippet mLocalsSnippet;

    public StrategyExpressionBuilder(ICodeDocument document, ICodeBuildErrorNotificator notificator) 
      : base(document, notificator)
    {
      mExpressionSnippet = new AddExpressionVarCodeSnippet(document, notificator);
      mLocalsSnippet = new AddLocalsDefinitionCodeSnippet(document, notificator);
    }

    public void BeginDatasourceFilter(IDataSourceDefinition ds)
    {
      mExpressionSnippet.AddDSFilterBegin(GetSourceId(ds), ds.Name, ds.TimeframeDefinition.Name);
    }

    public void EndDatasourceFilter()
    {
      mExpressionSnippet.AddDSFilterEnd();
    }

    /// <summary>
    /// A Boolean formula starts its local at false. Any other result type, or a null formula,
    /// starts it at 0. The streams list is filled by the formula translation and then passed to the
    /// variable setup.
    /// </summary>
    public void AddExpression(IExpressionDefinition expression, IStrategyProject project, ICodeBuildErrorNotificator notificator)
    {
      mNotificator.OnInfo(new GeneratorEventArgs(String.Format(Resources.INF_EXPRESSION_CODEGEN, expression.Name)));
      if (expression.Formula != null && expression.Formula.ResultType == PlatformValueTypes.Boolean)
        mLocalsSnippet.AddLocalWithValue(expression.Name, false);
      else
        mLocalsSnippet.AddLocalWithValue(expression.Name, 0);
      List<StreamUsage> streams = new List<StreamUsage>();
      String exprCode = FormulaAdapter.GenerateExpressionFromFormula(expression.Formula, project, streams, notificator);
      mExpressionSnippet.SetupExpressionVar(expression.Name, expression.Name, exprCode, streams.ToArray());
    }

    /// <summary>
    /// For example, a datasource named "Main" gets the id "id_Main".
    /// </summary>
    private string GetSourceId(IDataSourceDefinition ds)
    {
      return String.Format("id_{0}", ds.Name);
    }

    /// <summary>
    /// Returns the first datasource in project order whose timeframe ID equals the expression's
    /// calculation timeframe ID, so when several datasources share a timeframe the earliest one
    /// wins. Returns null if none matches.
    /// </summary>
    public IDataSourceDefinition GetSource(IExpressionDefinition expression, IStrategyProject project)
    {
      foreach (IDataSourceDefinition ds in project.DataSources)
        if (ds.TimeframeDefinition.ID.Equals(expression.CalculationTimeframe.ID))
          return ds;
      return null;
    }
  }
}
