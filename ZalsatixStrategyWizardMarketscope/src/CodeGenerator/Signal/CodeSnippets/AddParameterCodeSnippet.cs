/*
 * Builds Lua parameter declarations from typed values. Most methods fill one template and add it
 * to Init_ParameterDefinition. AddPeriodParameter can also add an assert to Prepare_Validation.
 * AddParameter chooses a template by PlatformValueTypes and turns the default value into Lua text.
 * AddParameterWithRestrictions handles only the numeric bounded cases and hands every other type
 * to AddParameter. GetIndicatorParameterVariableWrapper returns a Lua expression and writes
 * nothing.
 */
using System;
using System.Globalization;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets
{
    /// <summary>
    /// Emits parameter declarations into the Init_ParameterDefinition placeholder. Errors go to the
    /// notificator instead of being thrown, so generation goes on after a failed parameter. Names,
    /// descriptions and indicator defaults are put between double quotes without escaping, so they
    /// must not contain a double quote or a line break; string and file defaults are escaped.
    /// </summary>
    internal class AddParameterCodeSnippet : ACodeSnippet
    {
        /// <summary>
        /// The group name is placed between quotes without escaping.
        /// </summary>
        private static string msGroup = "indicator.parameters:addGroup(\"{0}\")";
        private static string msInteger = "indicator.parameters:addInteger(\"{0}\", \"{1}\", \"{2}\", {3});";
        private static string msIntegerWithRestrictions = "indicator.parameters:addInteger(\"{0}\", \"{1}\", \"{2}\", {3}, {4}, {5});";
        private static string msDouble = "indicator.parameters:addDouble(\"{0}\", \"{1}\", \"{2}\", {3});";
        private static string msDoubleWithRestrictions = "indicator.parameters:addDouble(\"{0}\", \"{1}\", \"{2}\", {3}, {4}, {5});";
        /// <summary>
        /// The name serves as both the id and the label, the default period is "m1", and
        /// FLAG_PERIODS marks the value as a timeframe.
        /// </summary>
        private static string msTimeframe = "indicator.parameters:addString(\"{0}\", \"{0}\", \"{1}\", \"m1\");\r\n    indicator.parameters:setFlag(\"{0}\", core.FLAG_PERIODS);";
        /// <summary>
        /// {1} and {2} are inserted as raw Lua, so the caller has to add the quotes that make them
        /// strings.
        /// </summary>
        private static string msValidationNotEqual = "assert(instance.parameters.{0}~={1},{2});";
        /// <summary>
        /// The parameter offers only the two alternatives Bid and Ask, with Bid as the default.
        /// </summary>
        private static string msPriceType = "indicator.parameters:addString(\"{0}\", \"{0}\", \"{1}\", \"Bid\");\r\n    indicator.parameters:addStringAlternative(\"{0}\", \"Bid\", \"\", \"Bid\");\r\n    indicator.parameters:addStringAlternative(\"{0}\", \"Ask\", \"\", \"Ask\");";
        /// <summary>
        /// The name serves as both id and label, and the fixed default is "EUR/USD".
        /// </summary>
        private static string msInstrument = "indicator.parameters:addString(\"{0}\", \"{0}\", \"{1}\", \"EUR/USD\");\r\n    indicator.parameters:setFlag(\"{0}\", core.FLAG_INSTRUMENTS);";
        private static string msIndicator = "indicator.parameters:addString(\"{0}\", \"{1}\", \"{2}\", \"{3}\");\r\n    indicator.parameters:setFlag(\"{0}\", core.FLAG_INDICATOR);";
        private static string msIndicatorOnlyInd = "indicator.parameters:addString(\"{0}\", \"{1}\", \"{2}\", \"{3}\");\r\n    indicator.parameters:setFlag(\"{0}\", core.FLAG_ONLYINDICATORS);";
        private static string msIndicatorOnlyOsc = "indicator.parameters:addString(\"{0}\", \"{1}\", \"{2}\", \"{3}\");\r\n    indicator.parameters:setFlag(\"{0}\", core.FLAG_ONLYOSCILLATORS);";
        /// <summary>
        /// This reads the custom parameters attached to an indicator parameter at run time rather
        /// than declaring anything.
        /// </summary>
        private static string msIndicatorParamsWrapper = "instance.parameters:getCustomParameters(\"{0}\")";
        /// <summary>
        /// The flag in {4} is written as a number, not as a core.FLAG constant name.
        /// </summary>
        private static string msStringWithFlag = "indicator.parameters:addString(\"{0}\", \"{1}\", \"{2}\", \"{3}\");\r\n    indicator.parameters:setFlag(\"{0}\", {4});";
        private static string msString = "indicator.parameters:addString(\"{0}\", \"{1}\", \"{2}\", \"{3}\");";
        private static string msBoolean = "indicator.parameters:addBoolean(\"{0}\", \"{1}\", \"{2}\", {3});";
        private static string msColor = "indicator.parameters:addColor(\"{0}\", \"{1}\", \"{2}\", {3});";
        private static string msFile = "indicator.parameters:addFile(\"{0}\", \"{1}\", \"{2}\", \"{3}\");";
        /// <summary>
        /// This sets a flag on a parameter declared earlier, so the declaration has to be emitted
        /// first.
        /// </summary>
        private static string msAddFlag = "indicator.parameters:setFlag(\"{0}\", {1});";

        public AddParameterCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator)
        {            
        }        

        public void AddGroup(string groupName)
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msGroup, groupName));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        /// <summary>
        /// The flag is written in its decimal form.
        /// </summary>
        public void AddFlagForParameter(string name, int flag)
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msAddFlag, name, flag));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        public void AddPeriodParameter(string name, string description, bool isTickAllowed)
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msTimeframe, name, description));
                // When ticks are not allowed, the generated validation fails if the chosen period
                // is "t1", the tick timeframe. The resource message is wrapped in quotes here
                // without escaping.
                if (!isTickAllowed)
                {
                    mDocument.AddCode(Placeholders.Prepare_Validation, string.Format(msValidationNotEqual, name, "\"t1\"",
                        "\"" + String.Format(Resources.ERR_CODEGEN_TICK_NOT_ALLOWED, name) + "\""));
                }
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        public void AddPriceTypeParameter(string name, string description)
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msPriceType, name, description));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        public void AddInstrumentParameter(string name, string description)
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msInstrument, name, description));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        public void AddIndicatorParameter(string name, string readableName, string description, string sDefault)
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msIndicator, name, readableName, description, sDefault));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        /// <summary>
        /// For example, the name "ind" yields instance.parameters:getCustomParameters("ind").
        /// </summary>
        public string GetIndicatorParameterVariableWrapper(string name)
        {
            return string.Format(msIndicatorParamsWrapper, name);
        }

        public void AddIndicatorsOnlyParameter(string name, string readableName, string description, string sDefault)
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msIndicatorOnlyInd, name, readableName, description, sDefault));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        public void AddOscilatorsOnlyParameter(string name, string readableName, string description, string sDefault)
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msIndicatorOnlyOsc, name, readableName, description, sDefault));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        public void AddStringWithFlagParameter(string name, string readableName, string description, string sDefault, int flag)
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msStringWithFlag, name, readableName, description, sDefault, flag));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        /// <summary>
        /// The default is always an empty string. Callers that need a default must use AddParameter
        /// with PlatformValueTypes.File, which escapes it.
        /// </summary>
        public void AddFileParameter(string name, string readableName, string description)
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msFile, name, readableName, description, ""));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        public void AddParameter(PlatformValueTypes type, string name, string readableName, string description, IPlatformValue defaultValue)
        {
            try
            {
                switch (type)
                {
                    case PlatformValueTypes.Integer:
                        // A null default becomes 0.
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msInteger, name, readableName, description, defaultValue != null ? defaultValue.GetInteger().ToString() : "0"));
                        break;
                    case PlatformValueTypes.Double:
                        // InvariantCulture keeps the decimal point a dot, so 1.5 is written as
                        // "1.5" even in a culture that would give "1,5" and break the Lua argument
                        // list.
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msDouble, name, readableName, description, defaultValue != null ? defaultValue.GetDouble().ToString(CultureInfo.InvariantCulture) : "0"));
                        break;
                    case PlatformValueTypes.String:
                        // The default string is escaped because it is placed inside quotes. A null
                        // default gives an empty string.
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msString, name, readableName, description, defaultValue != null ? EscapeString(defaultValue.GetString()) : ""));
                        break;
                    case PlatformValueTypes.Boolean:
                        // A null default gives false, and other values map to the bare Lua
                        // literals true or false.
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msBoolean, name, readableName, description, defaultValue != null ? (defaultValue.GetBoolean() ? "true" : "false") : "false"));
                        break;
                    case PlatformValueTypes.Color:
                        // A set color is written as a number, while a null default becomes the Lua
                        // expression core.rgb(255, 255, 0).
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msColor, name, readableName, description, defaultValue != null ? (defaultValue.GetColor().ToString(CultureInfo.InvariantCulture)) : "core.rgb(255, 255, 0)"));
                        break;
                    // Stream and Object types emit no code and raise only a warning, so generation
                    // continues.
                    case PlatformValueTypes.Stream:
                        mNotificator.OnWarning(new GeneratorEventArgs(Resources.ERR_CODEGEN_PARAMETER_TYPE_NOT_SUPPORTED));
                        break;
                    case PlatformValueTypes.File:
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msFile, name, readableName, description, defaultValue != null ? EscapeString(defaultValue.GetFile()) : ""));
                        break;
                    case PlatformValueTypes.Object:
                        mNotificator.OnWarning(new GeneratorEventArgs(Resources.ERR_CODEGEN_PARAMETER_TYPE_NOT_SUPPORTED));
                        break;
                    // Any type not listed above is reported as an error rather than a warning.
                    default:
                        mNotificator.OnError(new GeneratorEventArgs(Resources.ERR_CODEGEN_PARAMETER_TYPE_NOT_SUPPORTED));
                        break;
                }
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        /// <summary>
        /// Only Integer and Double get min and max bounds. Every other type falls through to
        /// AddParameter, and minValue and maxValue are dropped.
        /// </summary>
        public void AddParameterWithRestrictions(PlatformValueTypes type, string name, string readableName, string description, IPlatformValue defaultValue, IPlatformValue minValue, IPlatformValue maxValue)
        {
            try
            {
                switch (type)
                {
                    // A missing bound becomes 0. For example, null min and max with default 5 give
                    // "5, 0, 0" as the last three arguments.
                    case PlatformValueTypes.Integer:
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msIntegerWithRestrictions, name, readableName, description, 
                            defaultValue != null ? defaultValue.GetInteger().ToString() : "0", 
                            minValue != null ? minValue.GetInteger().ToString() : "0",
                            maxValue != null ? maxValue.GetInteger().ToString() : "0"));
                        break;
                    case PlatformValueTypes.Double:
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msDoubleWithRestrictions, name, readableName, description, 
                            defaultValue != null ? defaultValue.GetDouble().ToString(CultureInfo.InvariantCulture) : "0",
                            minValue != null ? minValue.GetDouble().ToString(CultureInfo.InvariantCulture) : "0",
                            maxValue != null ? maxValue.GetDouble().ToString(CultureInfo.InvariantCulture) : "0"));
                        break;
                    // AddParameter catches its own exceptions, so failures for these types never
                    // reach the catch below.
                    default:
                        AddParameter(type, name, readableName, description, defaultValue);
                        break;
                }
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }
    }
}
