using System;
using System.Globalization;
using System.Text;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets;
using AddLocalsDefinitionCodeSnippet = Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets.AddLocalsDefinitionCodeSnippet;
using AddVariableSetupCodeSnippet = Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets.AddVariableSetupCodeSnippet;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy
{
    internal class StrategyIndicatorBuilder : ABuilder
    {
        private AddParameterCodeSnippet mAddParameterSnippet = null;
        private AddIndicatorDefinitionCodeSnippet mAddIndicatorSnippet = null;
        private AddLocalsDefinitionCodeSnippet mAddLocalsSnippet = null;
        private AddIndicatorUpdateCodeSnippet mIndicatorUpdateSnippet = null;
        private AddVariableSetupCodeSnippet mSetupVariableSnippet = null;

        public StrategyIndicatorBuilder(ICodeDocument document, ICodeBuildErrorNotificator notificator) :
            base(document, notificator)
        {
            mAddParameterSnippet = new AddParameterCodeSnippet(document, notificator);
            mAddIndicatorSnippet = new AddIndicatorDefinitionCodeSnippet(document, notificator);
            mAddLocalsSnippet = new AddLocalsDefinitionCodeSnippet(document, notificator);
            mIndicatorUpdateSnippet = new AddIndicatorUpdateCodeSnippet(document, notificator);
            mSetupVariableSnippet = new AddVariableSetupCodeSnippet(document, notificator);
        }

        public void AddIndicator(IIndicatorDefinition indicator)
        {
            mNotificator.OnInfo(new GeneratorEventArgs(
                String.Format(Resources.INF_INDICATOR_CODEGEN, indicator.Name)));

            // Makes AddGroup run only before the first exposed parameter, so each indicator gets
            // at most one group; if every parameter already has a value, no group is emitted.
            bool isStartGroup = true;

            // Collects exactly one argument per platform parameter, in the platform's parameter
            // order, which the definition snippet receives as an array.
            List<string> lParamters = new List<string>();

            foreach (IPlatformIndicatorParameter prm in indicator.PlatformIndicatorConfiguration.Indicator.Parameters)
            {
                string paramName = GetIndicatorParameterName(indicator, prm);
                string localParamName = paramName;

                // Only required parameters get a local, because only they can be exposed as user
                // parameters; the local name equals the generated parameter name.
                if (!prm.IsOptional)
                {
                    mAddLocalsSnippet.AddLocal(localParamName);
                }

                ICustomParameterOrValue customValue =
                    indicator.PlatformIndicatorConfiguration.GetByID(prm.ID);

                // A parameter counts as unset when the configuration has no entry for its ID or
                // holds an empty value. For a required parameter this branch exposes it to the
                // user with the configured default.
                if (customValue == null ||
                    (customValue.IsValue && customValue.Value.IsEmpty))
                {
                    if (prm.IsOptional == false)
                    {
                        if (isStartGroup)
                        {
                            mAddParameterSnippet.AddGroup(
                                String.Format(Resources.STR_SRC_GROUP_NAME, indicator.Name));

                            isStartGroup = false;
                        }

                        // A nonzero FLAG on an IndicatorParameter selects the flag-aware overload.
                        // Other parameter classes, and FLAG 0, go straight to the plain overload.
                        if (prm is IndicatorParameter &&
                            ((IndicatorParameter)prm).FLAG != 0)
                        {
                            InsertIndicatorParameter(indicator, prm,
                                indicator.PlatformIndicatorConfiguration.GetDefaultByID(prm.ID),
                                ((IndicatorParameter)prm).FLAG);
                        }
                        else
                        {
                            InsertIndicatorParameter(indicator, prm,
                                indicator.PlatformIndicatorConfiguration.GetDefaultByID(prm.ID));
                        }

                        // The local is set from the exposed parameter and passed by name in place
                        // of a literal; continue skips the literal conversion below.
                        mSetupVariableSnippet.SetupVariableWithParameterValue(
                            localParamName, paramName);
                        lParamters.Add(localParamName);

                        continue;
                    }
                }

                // An optional parameter with no custom value reaches here with customValue null,
                // and gets its declared default.
                if (customValue == null || customValue.IsValue)
                {
                    IPlatformValue value = null;

                    // A required parameter reaching this point always has a non-null custom value,
                    // since the null and empty cases continued above; an optional one takes its
                    // declared default.
                    if (prm.IsOptional)
                    {
                        value = prm.Default;
                    }
                    else
                    {
                        value = customValue.Value;
                    }

                    // Each value type becomes a literal with no locale influence, e.g. a Double
                    // 1.5 gives "1.5", never "1,5". A type with no case stops generation with
                    // NotSupportedException.
                    switch (value.Type)
                    {
                        case PlatformValueTypes.Boolean:
                            lParamters.Add(value.GetBoolean() ? "true" : "false");
                            break;

                        case PlatformValueTypes.Color:
                            lParamters.Add(value.GetColor().ToString());
                            break;

                        case PlatformValueTypes.Date:
                            // Dates are written in a fixed US month/day pattern as a quoted
                            // string, with "/" and ":" whatever the machine locale.
                            lParamters.Add(String.Format("\"{0}\"",
                                value.GetDateTime().ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture)));
                            break;

                        case PlatformValueTypes.Double:
                            lParamters.Add(value.GetDouble().ToString(CultureInfo.InvariantCulture));
                            break;

                        case PlatformValueTypes.File:
                            lParamters.Add(String.Format("\"{0}\"", ACodeSnippet.EscapeString(value.GetFile())));
                            break;

                        case PlatformValueTypes.Integer:
                            lParamters.Add(value.GetInteger().ToString(CultureInfo.InvariantCulture));
                            break;

                        case PlatformValueTypes.Object:
                            // Object values cannot be written as literals; a placeholder is
                            // passed and a warning raised, but generation continues.
                            lParamters.Add("nil");
                            mNotificator.OnWarning(
                                new GeneratorEventArgs(String.Format(Resources.WARN_CODEGEN_OBJECT_PARAMETER_IGNORED, prm.Name)));
                            break;

                        case PlatformValueTypes.String:
                            // String values are quoted with embedded quotes and backslashes
                            // escaped.
                            lParamters.Add(String.Format("\"{0}\"", ACodeSnippet.EscapeString(value.GetString())));
                            break;

                        default:
                            throw new NotSupportedException(Resources.ERR_CODEGEN_PARAMETER_TYPE_NOT_SUPPORTED);
                    }
                }
                else
                {
                    // A non-value custom value refers to another entity, which is passed by its
                    // name rather than as a literal.
                    lParamters.Add(customValue.Entity.Name);
                }
            }

            // Must run after the parameter loop only for ordering of emitted output; the
            // expression it returns is passed as the indicator's source.
            string indicatorDSName = GetIndicatorDataSourceName(indicator);

            mAddIndicatorSnippet.AddIndicator(indicator.Name,
                indicator.PlatformIndicatorConfiguration.Indicator.ID,
                indicatorDSName, lParamters.ToArray());

            // After the definition, the indicator is declared as a local named after itself and
            // registered with the update snippet under the same name.
            mAddLocalsSnippet.AddLocal(indicator.Name);

            mIndicatorUpdateSnippet.Add(indicator.Name);
        }

        /// <summary>
        /// Chooses the source expression from the source's calculated kind: the plain name for tick
        /// sources, and a snippet-built expression for undeterminate sources. An unknown kind
        /// throws with the indicator's name in the message.
        /// </summary>
        private string GetIndicatorDataSourceName(IIndicatorDefinition indicator)
        {
            string indicatorDSName = indicator.Datasource.Name;

            switch (indicator.Datasource.CalculateKind())
            {
                case CalculatedDatasourceKinds.Bar:
                    // A bar source is reduced to the configured value type, e.g. its close
                    // stream, unless that type is Tick, which passes the source itself.
                    if (indicator.PlatformIndicatorConfiguration.DatasourceValueType != DatasourceValueTypes.Tick)
                    {
                        indicatorDSName = mAddIndicatorSnippet.GetTickValueOfBarDataSourceCode(indicator.Datasource.Name,
                            indicator.PlatformIndicatorConfiguration.DatasourceValueType);
                    }
                    else
                    {
                        indicatorDSName = indicator.Datasource.Name;
                    }
                    break;
                case CalculatedDatasourceKinds.Tick:
                    indicatorDSName = indicator.Datasource.Name;
                    break;
                // Undeterminate sources always go through the snippet, passing the configured
                // value type, since the code cannot tell here whether the source yields bars or
                // ticks.
                case CalculatedDatasourceKinds.Undeterminate:
                    indicatorDSName = mAddIndicatorSnippet.GetTickValueOfUndeterminatedDataSourceCode(
                        indicator.Datasource.Name,
                        indicator.PlatformIndicatorConfiguration.DatasourceValueType);
                    break;
                default:
                    throw new Exception(String.Format(Resources.ERR_CODEGEN_INVALID_DS_TYPE, indicator.Name));
            }

            return indicatorDSName;
        }

        /// <summary>
        /// Flag-aware overload. With flag 0 it falls through to the plain overload. The three
        /// indicator-related flags each emit their own parameter kind, with the default rendered as
        /// a string. A String parameter with any other flag carries the flag in a single call. Any
        /// other type is added as a plain parameter and then gets the flag attached in a second
        /// call.
        /// </summary>
        private void InsertIndicatorParameter(IIndicatorDefinition indDef, IPlatformIndicatorParameter prm,
            IPlatformValue defaultValue, int flag)
        {
            if (flag != 0)
            {
                IPlatformValue byDefaultValue;

                // The configured default wins and the parameter's declared default is the
                // fallback, the same rule the plain overload applies with its ternary.
                if (defaultValue != null)
                {
                    byDefaultValue = defaultValue;
                }
                else
                {
                    byDefaultValue = prm.Default;
                }

                // Flags are matched by equality, not by bit test, so a value combining several
                // flags matches none of these three and takes one of the later branches.
                if ((int)PARAMETER_FLAGS.FLAG_INDICATOR == flag)
                {
                    mAddParameterSnippet.AddIndicatorParameter(GetIndicatorParameterName(indDef, prm),
                        prm.Name,
                        prm.Description, byDefaultValue.GetString());
                    return;
                }
                else if ((int)PARAMETER_FLAGS.FLAG_ONLYINDICATORS == flag)
                {
                    mAddParameterSnippet.AddIndicatorsOnlyParameter(GetIndicatorParameterName(indDef, prm),
                        prm.Name,
                        prm.Description, byDefaultValue.GetString());
                    return;
                }
                else if ((int)PARAMETER_FLAGS.FLAG_ONLYOSCILL == flag)
                {
                    mAddParameterSnippet.AddOscilatorsOnlyParameter(GetIndicatorParameterName(indDef, prm),
                        prm.Name,
                        prm.Description, byDefaultValue.GetString());
                    return;
                }
                else if (prm.ValueType == PlatformValueTypes.String)
                {
                    mAddParameterSnippet.AddStringWithFlagParameter(GetIndicatorParameterName(indDef, prm),
                        prm.Name,
                        prm.Description, byDefaultValue.GetString(), flag);
                    return;
                }
                else
                {
                    InsertIndicatorParameter(indDef, prm, defaultValue);
                    mAddParameterSnippet.AddFlagForParameter(GetIndicatorParameterName(indDef, prm), flag);
                    return;
                }
            }

            InsertIndicatorParameter(indDef, prm, defaultValue);
            return;
        }

        /// <summary>
        /// Plain overload. Restrictions are emitted only when both Min and Max are non-empty; with
        /// only one bound set, the parameter is added unrestricted. The default is the configured
        /// value, else the parameter's own.
        /// </summary>
        private void InsertIndicatorParameter(IIndicatorDefinition indDef, IPlatformIndicatorParameter prm,
            IPlatformValue defaultValue)
        {
            if (prm.Min.IsEmpty == false &&
                prm.Max.IsEmpty == false)
            {
                mAddParameterSnippet.AddParameterWithRestrictions(prm.ValueType,
                    GetIndicatorParameterName(indDef, prm),
                        prm.Name,
                        prm.Description,
                        defaultValue != null ? defaultValue : prm.Default,
                        prm.Min,
                        prm.Max);
            }
            else
            {
                mAddParameterSnippet.AddParameter(
                    prm.ValueType, GetIndicatorParameterName(indDef, prm),
                        prm.Name,
                        prm.Description,
                        defaultValue != null ? defaultValue : prm.Default);
            }
        }

        /// <summary>
        /// Builds the name shared by the local, the exposed parameter and its setup, e.g. indicator
        /// "ma1" with parameter ID "N" gives "ma1_N". It is unique as long as parameter IDs are
        /// unique within an indicator.
        /// </summary>
        private string GetIndicatorParameterName(IIndicatorDefinition indDef, IPlatformIndicatorParameter prm)
        {
            return String.Format("{0}_{1}", indDef.Name, prm.ID);
        }
    }
}
