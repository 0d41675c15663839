/*
 * Turns one indicator definition from the strategy model into generated code by driving five
 * code-snippet writers that share one document and notificator. AddIndicator walks the indicator's
 * platform parameters in order and builds one argument per parameter. A required parameter with no
 * value becomes a user-facing parameter plus a local filled from it, a set value becomes a
 * literal, and a reference passes the referenced entity's name. It then picks the source argument
 * from the datasource kind and emits the indicator definition, a local for the indicator and its
 * update call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Zalsatix.StrategyWizard.Interfaces.Model;
using System.IO;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal
{
  internal class SignalIndicatorBuilder : ABuilder
  {
    private AddParameterCodeSnippet mAddParameterSnippet;
    private AddIndicatorDefinitionCodeSnippet mAddIndicatorSnippet;
    private AddLocalsDefinitionCodeSnippet mAddLocalsSnippet;
    private AddIndicatorUpdateCodeSnippet mIndicatorUpdateSnippet;
    private AddVariableSetupCodeSnippet mSetupVariableSnippet;

    /// <summary>
    /// Every snippet is built over the same document and notificator, so all code written by
    /// AddIndicator ends up in one document.
    /// </summary>
    public SignalIndicatorBuilder(ICodeDocument document, ICodeBuildErrorNotificator notificator) 
      : base(document, notificator)
    {
      mAddParameterSnippet = new AddParameterCodeSnippet(document, notificator);
      mAddIndicatorSnippet = new AddIndicatorDefinitionCodeSnippet(document, notificator);
      mAddLocalsSnippet = new AddLocalsDefinitionCodeSnippet(document, notificator);
      mIndicatorUpdateSnippet = new AddIndicatorUpdateCodeSnippet(document, notificator);
      mSetupVariableSnippet = new AddVariableSetupCodeSnippet(document, notificator);
    }

    /// <summary>
    /// Each parameter adds exactly one entry to prmValues, or throws, so argument positions match
    /// the platform's parameter order.
    /// </summary>
    public void AddIndicator(IIndicatorDefinition indicator)
    {
      mNotificator.OnInfo(new GeneratorEventArgs(String.Format(Resources.INF_INDICATOR_CODEGEN, indicator.Name)));
      // The parameter group header is written at most once per indicator, and only if some
      // required parameter has no value.
      bool bNeedCreateParametersGroup = true;
      List<String> prmValues = new List<String>();
      foreach (IPlatformIndicatorParameter prm in indicator.PlatformIndicatorConfiguration.Indicator.Parameters)
      {
        String localParam = GetIndicatorParameterName(indicator, prm);
        // Optional parameters are never exposed as user parameters, so they need no local; their
        // value is written inline below.
        if (!prm.IsOptional)
          mAddLocalsSnippet.AddLocal(localParam);

        ICustomParameterOrValue val = indicator.PlatformIndicatorConfiguration.GetByID(prm.ID);
        // A missing entry and an empty value are both treated as unset.
        if (val == null || (val.IsValue && val.Value.IsEmpty))
        {
          if (!prm.IsOptional)
          {
            if (bNeedCreateParametersGroup)
            {
              mAddParameterSnippet.AddGroup(String.Format(Resources.STR_SRC_GROUP_NAME, indicator.Name));
              bNeedCreateParametersGroup = false;
            }
            // A nonzero FLAG on an IndicatorParameter goes through the flag-aware overload; any
            // other parameter goes through the plain overload.
            if (prm is IndicatorParameter && ((IndicatorParameter) prm).FLAG != 0)
              InsertIndicatorParameter(indicator, prm, indicator.PlatformIndicatorConfiguration.GetDefaultByID(prm.ID), ((IndicatorParameter) prm).FLAG);
            else
              InsertIndicatorParameter(indicator, prm, indicator.PlatformIndicatorConfiguration.GetDefaultByID(prm.ID));

            // The local is assigned from the generated parameter of the same name, and that name
            // is passed as the argument.
            mSetupVariableSnippet.SetupVariableWithParameterValue(localParam, localParam);
            prmValues.Add(localParam);
            continue;
          }
        }
        // val can be null here only for an optional parameter, because a required one with no
        // entry already hit the continue above, so val.Value is never read through null.
        if (val == null || val.IsValue)
        {
          IPlatformValue toUse;
          // Optional parameters always use the parameter's own default, even when the model holds
          // a value for them or has no entry for them.
          if (prm.IsOptional)
            toUse = prm.Default;
          else
            toUse = val.Value;
          switch (toUse.Type)
          {
            case PlatformValueTypes.Boolean:
              prmValues.Add(toUse.GetBoolean() ? "true" : "false");
              break;
            case PlatformValueTypes.Color:
              prmValues.Add(toUse.GetColor().ToString());
              break;
            case PlatformValueTypes.Date:
              // Dates are passed as a quoted month-first string, e.g. 03/07/2024 14:05:00, whatever
              // the machine locale's separators.
              prmValues.Add(String.Format("\"{0}\"", toUse.GetDateTime().ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture)));
              break;
            case PlatformValueTypes.Double:
              // The invariant culture keeps '.' as the decimal separator, so 1.5 is never written
              // as 1,5 under a comma-decimal locale.
              prmValues.Add(toUse.GetDouble().ToString(CultureInfo.InvariantCulture));
              break;
            case PlatformValueTypes.File:
              // File paths are escaped before quoting, so quotes or backslashes in the path cannot
              // end the literal early.
              prmValues.Add(String.Format("\"{0}\"", ACodeSnippet.EscapeString(toUse.GetFile())));
              break;
            case PlatformValueTypes.Integer:
              prmValues.Add(toUse.GetInteger().ToString(CultureInfo.InvariantCulture));
              break;
            case PlatformValueTypes.Object:
              // Object values cannot be expressed as literals; a placeholder is written so the
              // argument positions stay aligned, and a warning is raised.
              prmValues.Add("nil");
              mNotificator.OnWarning(new GeneratorEventArgs(
                String.Format(Resources.WARN_CODEGEN_OBJECT_PARAMETER_IGNORED, prm.Name)));
              break;
            case PlatformValueTypes.String:
              prmValues.Add(String.Format("\"{0}\"", ACodeSnippet.EscapeString(toUse.GetString())));
              break;
            default:
              // An unknown value type stops generation for this indicator with an exception.
              throw new NotSupportedException(Resources.ERR_CODEGEN_PARAMETER_TYPE_NOT_SUPPORTED);
          }
        }
        else
        {
          // A non-value entry refers to another model entity, and that entity's name is passed as
          // the argument.
          prmValues.Add(val.Entity.Name);
        }
      }
      // The initial value is replaced in every branch of the switch that does not throw.
      string datasourceId = indicator.Datasource.Name;
      // The source argument depends on the datasource kind; Bar sources are reduced to a tick
      // stream of the configured bar value unless the whole bar (Bar) is requested.
      switch (indicator.Datasource.CalculateKind())
      {
        case CalculatedDatasourceKinds.Bar:
          if (indicator.PlatformIndicatorConfiguration.DatasourceValueType != DatasourceValueTypes.Bar)
            datasourceId = mAddIndicatorSnippet.GetTickValueOfBarDataSourceCode(indicator.Datasource.Name, indicator.PlatformIndicatorConfiguration.DatasourceValueType);
          else
            datasourceId = indicator.Datasource.Name;
          break;
        case CalculatedDatasourceKinds.Tick:
          datasourceId = indicator.Datasource.Name;
          break;
        case CalculatedDatasourceKinds.Undeterminate:
          datasourceId = mAddIndicatorSnippet.GetTickValueOfUndeterminatedDataSourceCode(indicator.Datasource.Name, indicator.PlatformIndicatorConfiguration.DatasourceValueType);
          break;
        default:
          throw new Exception(String.Format(Resources.ERR_CODEGEN_INVALID_DS_TYPE, indicator.Name));
      }
      // The indicator is defined with the collected arguments first; then its local and its update
      // call are registered under the indicator's name.
      mAddIndicatorSnippet.AddIndicator(indicator.Name, indicator.PlatformIndicatorConfiguration.Indicator.ID, datasourceId, prmValues.ToArray());
      mAddLocalsSnippet.AddLocal(indicator.Name);
      mIndicatorUpdateSnippet.Add(indicator.Name);
    }

    /// <summary>
    /// Three specific flag values map to dedicated parameter kinds that take the default as a
    /// string. String parameters with any other flag become flagged string parameters. Other types
    /// are added as plain parameters, and the flag is attached afterwards. A null defaultValue
    /// falls back to the parameter's own default.
    /// </summary>
    private void InsertIndicatorParameter(IIndicatorDefinition indDef, IPlatformIndicatorParameter prm, IPlatformValue defaultValue, int flag)
    {
      if (flag != 0)
      {
        IPlatformValue valueToWrite = defaultValue;
        if (valueToWrite == null)
          valueToWrite = prm.Default;
        if ((int)PARAMETER_FLAGS.FLAG_INDICATOR == flag)
          mAddParameterSnippet.AddIndicatorParameter(GetIndicatorParameterName(indDef, prm), prm.Name, prm.Description, valueToWrite.GetString());
        else if ((int)PARAMETER_FLAGS.FLAG_ONLYINDICATORS == flag)
          mAddParameterSnippet.AddIndicatorsOnlyParameter(GetIndicatorParameterName(indDef, prm), prm.Name, prm.Description, valueToWrite.GetString());
        else if ((int)PARAMETER_FLAGS.FLAG_ONLYOSCILL == flag)
          mAddParameterSnippet.AddOscilatorsOnlyParameter(GetIndicatorParameterName(indDef, prm), prm.Name, prm.Description, valueToWrite.GetString());
        else if (prm.ValueType == PlatformValueTypes.String)
          mAddParameterSnippet.AddStringWithFlagParameter(GetIndicatorParameterName(indDef, prm), prm.Name, prm.Description, valueToWrite.GetString(), flag);
        else
        {
          this.InsertIndicatorParameter(indDef, prm, defaultValue);
          mAddParameterSnippet.AddFlagForParameter(GetIndicatorParameterName(indDef, prm), flag);
        }
      }
      else
        this.InsertIndicatorParameter(indDef, prm, defaultValue);
    }

    /// <summary>
    /// Restrictions are written only when both Min and Max are set; a parameter with only one bound
    /// is added without any range.
    /// </summary>
    private void InsertIndicatorParameter(IIndicatorDefinition indDef, IPlatformIndicatorParameter prm, IPlatformValue defaultValue)
    {
      if (!prm.Min.IsEmpty && !prm.Max.IsEmpty)
      mAddParameterSnippet.AddParameterWithRestrictions(prm.ValueType, GetIndicatorParameterName(indDef, prm), prm.Name, prm.Description, defaultValue ?? prm.Default, prm.Min, prm.Max);
      else
        mAddParameterSnippet.AddParameter(prm.ValueType, GetIndicatorParameterName(indDef, prm), prm.Name, prm.Description, defaultValue ?? prm.Default);
    }

    /// <summary>
    /// For example, indicator "MVA1" with parameter ID "N" gives "MVA1_N". The same name links the
    /// parameter, its local and its setup code.
    /// </summary>
    private string GetIndicatorParameterName(IIndicatorDefinition indDef, IPlatformIndicatorParameter prm)
    {
      return String.Format("{0}_{1}", indDef.Name, prm.ID);
    }
  }
}
