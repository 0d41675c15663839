/*
 * Builds parameter-definition statements for the generated strategy script by filling static
 * format templates and passing the text to the shared document's Init_ParameterDefinition section.
 * The period parameter may also add an assert to the Prepare_Validation section. Each void Add
 * method catches every exception and reports its message through the notificator instead of
 * throwing, so a failed call adds nothing and the caller continues. The two Get methods only
 * return formatted expressions and do not touch the document. Only default values pass through
 * EscapeString; names, labels and descriptions are inserted into quoted slots as given.
 */
using System;
using System.Globalization;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using GeneratorEventArgs = Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets
{
    class AddParameterCodeSnippet: ACodeSnippet
    {
        public AddParameterCodeSnippet (ICodeDocument document, ICodeBuildErrorNotificator notificator) : base (document, notificator)
        {

        }

        /// <summary>
        /// {0} is the group title, inserted between quotes.
        /// </summary>
        private static string msGroup = "strategy.parameters:addGroup(\"{0}\")";


        /// <summary>
        /// Slot layout shared by most templates: {0} internal id, {1} readable name, {2}
        /// description, {3} default, with the default left unquoted so it must already be a numeric
        /// literal.
        /// </summary>
        private static string msInteger = "strategy.parameters:addInteger(\"{0}\", \"{1}\", \"{2}\", {3});";

        /// <summary>
        /// Same as the plain integer form, with {4} as the minimum and {5} as the maximum.
        /// </summary>
        private static string msIntegerWithRestrictions = "strategy.parameters:addInteger(\"{0}\", \"{1}\", \"{2}\", {3}, {4}, {5});";
        
        /// <summary>
        /// The default goes in unquoted, so it must use "." as the decimal mark; callers format it
        /// with the invariant culture.
        /// </summary>
        private static string msDouble = "strategy.parameters:addDouble(\"{0}\", \"{1}\", \"{2}\", {3});";

        private static string msDoubleWithRestrictions = "strategy.parameters:addDouble(\"{0}\", \"{1}\", \"{2}\", {3}, {4}, {5});";
        
        /// <summary>
        /// {0} fills both the id and the label, {1} is the description, and the default is the
        /// fixed "m1". The second statement, after "\r\n" and four spaces, marks the parameter as a
        /// period choice.
        /// </summary>
        private static string msTimeframe = "strategy.parameters:addString(\"{0}\", \"{0}\", \"{1}\", \"m1\");\r\n    strategy.parameters:setFlag(\"{0}\", core.FLAG_PERIODS);";

        /// <summary>
        /// {1} and {2} are pasted in raw, so the caller must add the quotes itself;
        /// AddPeriodParameter passes "\"t1\"" and a quoted message.
        /// </summary>
        private static string msValidationNotEqual = "assert(instance.parameters.{0}~={1},{2});";
        
        /// <summary>
        /// The default is "Bid", with two alternatives, Bid and Ask.
        /// </summary>
        private static string msPriceType = "strategy.parameters:addString(\"{0}\", \"{0}\", \"{1}\", \"Bid\");\r\n    strategy.parameters:addStringAlternative(\"{0}\", \"Bid\", \"\", \"Bid\");\r\n    strategy.parameters:addStringAlternative(\"{0}\", \"Ask\", \"\", \"Ask\");";

        /// <summary>
        /// {0} fills both the id and the label, the default is the fixed "EUR/USD", and an
        /// instruments flag is set.
        /// </summary>
        private static string msInstrument = "strategy.parameters:addString(\"{0}\", \"{0}\", \"{1}\", \"EUR/USD\");\r\n    strategy.parameters:setFlag(\"{0}\", core.FLAG_INSTRUMENTS);";

        /// <summary>
        /// Uses the four-slot string layout plus an indicator flag; the two templates below differ
        /// only in the flag they set.
        /// </summary>
        private static string msIndicator = "strategy.parameters:addString(\"{0}\", \"{1}\", \"{2}\", \"{3}\");\r\n    strategy.parameters:setFlag(\"{0}\", core.FLAG_INDICATOR);";

        private static string msIndicatorOnlyInd = "strategy.parameters:addString(\"{0}\", \"{1}\", \"{2}\", \"{3}\");\r\n    strategy.parameters:setFlag(\"{0}\", core.FLAG_ONLYINDICATORS);";

        private static string msIndicatorOnlyOsc = "strategy.parameters:addString(\"{0}\", \"{1}\", \"{2}\", \"{3}\");\r\n    strategy.parameters:setFlag(\"{0}\", core.FLAG_ONLYOSCILLATORS);";

        /// <summary>
        /// The slots are used out of order: {0} is an unquoted expression naming the indicator, {2}
        /// is the data source, and {1} is the quoted parameter id whose custom parameters are read.
        /// </summary>
        private static string msIndicatorParamsWrapper = "core.indicators:create({0},{2}, instance.parameters:getCustomParameters(\"{1}\"))";

        /// <summary>
        /// Unlike the variable wrapper, {0} is quoted here, so it is a fixed indicator name rather
        /// than an expression.
        /// </summary>
        private static string msIndicatorParamsValueWrapper = "core.indicators:create(\"{0}\",{1})";

        /// <summary>
        /// {4} receives the flag as a raw number.
        /// </summary>
        private static string msStringWithFlag = "strategy.parameters:addString(\"{0}\", \"{1}\", \"{2}\", \"{3}\");\r\n    strategy.parameters:setFlag(\"{0}\", {4});";

        private static string msString = "strategy.parameters:addString(\"{0}\", \"{1}\", \"{2}\", \"{3}\");";
        
        /// <summary>
        /// {3} is unquoted and must be the literal true or false.
        /// </summary>
        private static string msBoolean = "strategy.parameters:addBoolean(\"{0}\", \"{1}\", \"{2}\", {3});";
        
        /// <summary>
        /// {3} is unquoted, so it can be a number or an expression such as core.rgb(...).
        /// </summary>
        private static string msColor = "strategy.parameters:addColor(\"{0}\", \"{1}\", \"{2}\", {3});";
        
        /// <summary>
        /// {3} is the default file path, placed between quotes.
        /// </summary>
        private static string msFile = "strategy.parameters:addFile(\"{0}\", \"{1}\", \"{2}\", \"{3}\");";

        private static string msAddFlag = "strategy.parameters:setFlag(\"{0}\", {1});";

        /// <summary>
        /// Uses the fixed ids AllowTrade and AllowedSide, and takes no slots, so the block is
        /// emitted as is.
        /// </summary>
        private static string msAllowTrade = "strategy.parameters:addBoolean(\"AllowTrade\", \"Allow trade\", \"\", false);\r\n    strategy.parameters:setFlag(\"AllowTrade\", core.FLAG_ALLOW_TRADE);\r\n    strategy.parameters:addString(\"AllowedSide\", \"Allowed side\", \"Allowed side for trading or signaling, can be Sell, Buy or Both\", \"Both\");\r\n    strategy.parameters:addStringAlternative(\"AllowedSide\", \"Both\", \"\", \"Both\");\r\n    strategy.parameters:addStringAlternative(\"AllowedSide\", \"Buy\", \"\", \"Buy\");\r\n    strategy.parameters:addStringAlternative(\"AllowedSide\", \"Sell\", \"\", \"Sell\");";


        private static string msShowAlert = "strategy.parameters:addBoolean(\"SHOWALERT\", \"Show Alert\", \"\", false);";
        
        /// <summary>
        /// Adds two fixed booleans, PLAY and RECURRENTSOUND, both defaulting to false.
        /// </summary>
        private static string msPlaySound = "strategy.parameters:addBoolean(\"PLAY\",\"Play sound\", \"\", false);\r\n    strategy.parameters:addBoolean(\"RECURRENTSOUND\", \"Reccurent\", \"\", false);";
        
        /// <summary>
        /// {0} is the id and {1} is appended to the label "Sound ".
        /// </summary>
        private static string msSoundFile = "strategy.parameters:addFile(\"{0}\", \"Sound {1}\", \"\", \"\");\r\n    strategy.parameters:setFlag(\"{0}\", core.FLAG_SOUND);";

        /// <summary>
        /// Adds the SENDEMAIL switch and the EMAIL address field, whose default is empty, and sets
        /// the email flag on EMAIL.
        /// </summary>
        private static string msSendEmail = "strategy.parameters:addBoolean(\"SENDEMAIL\", \"Send Email\", \"\", false);\r\n    strategy.parameters:addString(\"EMAIL\", \"Email address\", \"Note that to receive e-mails, SMTP settings must be defined (see Signals Options).\",\"\");\r\n    strategy.parameters:setFlag(\"EMAIL\", core.FLAG_EMAIL);";


        /// <summary>
        /// Example: ("SoundUp", "Up") produces a file parameter with the id SoundUp, the label
        /// "Sound Up" and an empty default, flagged as a sound.
        /// </summary>
        public void AddSoundFile (string soundVarName, string readableNameAddition)
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format (msSoundFile, soundVarName, readableNameAddition));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }

        }

        /// <summary>
        /// No state is kept, so each call emits the fixed PLAY/RECURRENTSOUND block again.
        /// </summary>
        public void AddPlaySound()
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, msPlaySound);
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }

        }


        /// <summary>
        /// Emits the fixed SHOWALERT boolean each time it is called.
        /// </summary>
        public void AddShowAlert()
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, msShowAlert);
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }

        }



        /// <summary>
        /// Emits the fixed SENDEMAIL and EMAIL definitions each time it is called.
        /// </summary>
        public void AddSendEmail()
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, msSendEmail);
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }

        }


        /// <summary>
        /// Adds a group heading to the parameter-definition section.
        /// </summary>
        public void AddGroup (string groupName)
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format (msGroup, groupName));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }

        }

        /// <summary>
        /// Emits the fixed AllowTrade and AllowedSide block each time it is called.
        /// </summary>
        public void AddAllowTrade()
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, msAllowTrade);
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }

        }


        /// <summary>
        /// The flag is formatted as a decimal integer, so the caller passes its numeric value
        /// rather than a core.FLAG_ name.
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

        /// <summary>
        /// Adds a period parameter defaulting to "m1". When isTickAllowed is false it also adds a
        /// validation check that rejects the tick period "t1".
        /// </summary>
        public void AddPeriodParameter (string name, string description, bool isTickAllowed)
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msTimeframe, name, description));

                // Example: for the name "TF", the validation section gets
                // assert(instance.parameters.TF~="t1","<message>"), where the message is the
                // resource text formatted with "TF".
                if (!isTickAllowed)
                {
                    mDocument.AddCode(Placeholders.Prepare_Validation, string.Format (msValidationNotEqual, name, "\"t1\"", "\"" + string.Format (Properties.Resources.ERR_CODEGEN_TICK_NOT_ALLOWED, name) + "\""));
                }
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }

        }

        /// <summary>
        /// Adds a Bid/Ask choice defaulting to Bid.
        /// </summary>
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

        /// <summary>
        /// Adds an instrument parameter whose default is fixed.
        /// </summary>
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

        /// <summary>
        /// sDefault is placed between quotes, so it is passed as plain text.
        /// </summary>
        public void AddIndicatorParameter (string name, string readableName, string description, string sDefault)
        {
            try
            {
                mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msIndicator, name, readableName, description, sDefault));
            }
            catch(Exception e)
            {
                mNotificator.OnError (new GeneratorEventArgs(e.Message));
            }
        }

        /// <summary>
        /// Example: ("ind", "P1", "src") returns core.indicators:create(ind,src,
        /// instance.parameters:getCustomParameters("P1")).
        /// </summary>
        public string GetIndicatorParameterVariableWrapper (string varName, string paramName, string dataSrcVarName)
        {
            return string.Format(msIndicatorParamsWrapper, varName, paramName, dataSrcVarName);
        }

        /// <summary>
        /// Example: ("MVA", "src") returns core.indicators:create("MVA",src).
        /// </summary>
        public string GetIndicatorParameterValueWrapper(string passedIndicatorName, string dataSrcVarName)
        {
            return string.Format(msIndicatorParamsValueWrapper, passedIndicatorName, dataSrcVarName);
        }

        /// <summary>
        /// Same as AddIndicatorParameter, but sets the flag that limits the choice to indicators.
        /// </summary>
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

        /// <summary>
        /// Same as AddIndicatorParameter, but sets the flag that limits the choice to oscillators.
        /// </summary>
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

        /// <summary>
        /// Lets the caller pick the flag as a number, where the other string adders fix it.
        /// </summary>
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
        /// The fifth format argument is the empty string, so the default path is always "".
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

        /// <summary>
        /// A null defaultValue falls back per type: 0, empty text, false, or the yellow core.rgb
        /// expression. Any other type raises an error.
        /// </summary>
        public void AddParameter (PlatformValueTypes type, string name, string readableName, string description, IPlatformValue defaultValue)
        {
            try
            {
                // Each case formats the default so it fits the template's slot: numbers go
                // unquoted, text and file paths are escaped and quoted, and booleans become true
                // or false.
                switch (type)
                {
                    case PlatformValueTypes.Integer:
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msInteger, name, readableName, description, defaultValue != null ? defaultValue.GetInteger ().ToString () : "0"));
                        break;
                    case PlatformValueTypes.Double:
                        // Using the invariant culture keeps a value such as 0.5 as "0.5" even
                        // under a culture that would write "0,5".
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msDouble, name, readableName, description, defaultValue != null ? defaultValue.GetDouble ().ToString (CultureInfo.InvariantCulture) : "0"));
                        break;
                    case PlatformValueTypes.String:
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msString, name, readableName, description, defaultValue != null ? EscapeString(defaultValue.GetString ()) : ""));
                        break;
                    case PlatformValueTypes.Boolean:
                        // The nested ternary gives "false" for a null value; otherwise it gives
                        // the value's own true or false.
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msBoolean, name, readableName, description, defaultValue != null ? defaultValue.GetBoolean() ? "true" : "false" : "false"));
                        break;
                    case PlatformValueTypes.Color:
                        // The fallback is a script expression, which works because the colour slot
                        // is unquoted.
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msColor, name, readableName, description, defaultValue != null ? defaultValue.GetColor().ToString (CultureInfo.InvariantCulture) : "core.rgb(255, 255, 0)"));
                        break;
                    case PlatformValueTypes.File:
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msFile, name, readableName, description, defaultValue != null ? EscapeString(defaultValue.GetFile()) : ""));
                        break;
                    // An unsupported type is reported without throwing, and nothing is added to
                    // the document.
                    default:
                        mNotificator.OnError(new GeneratorEventArgs(Properties.Resources.ERR_CODEGEN_PARAMETER_TYPE_NOT_SUPPORTED));
                        break;


                }
            }
            catch(Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        /// <summary>
        /// Only Integer and Double get the min/max form; every other type falls through to
        /// AddParameter, and minValue and maxValue are dropped.
        /// </summary>
        public void AddParameterWithRestrictions(PlatformValueTypes type, string name, string readableName, string description, IPlatformValue defaultValue, IPlatformValue minValue, IPlatformValue maxValue)
        {
            try
            {
                switch (type)
                {
                    case PlatformValueTypes.Integer:
                        // A null minimum or maximum becomes 0, so passing null for both gives the
                        // range 0 to 0.
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msIntegerWithRestrictions, name, readableName, description, defaultValue != null ? defaultValue.GetInteger().ToString() : "0", minValue != null ? minValue.GetInteger().ToString() : "0", maxValue != null ? maxValue.GetInteger().ToString() : "0"));
                        break;
                    case PlatformValueTypes.Double:
                        mDocument.AddCode(Placeholders.Init_ParameterDefinition, string.Format(msDoubleWithRestrictions, name, readableName, description, defaultValue != null ? defaultValue.GetDouble().ToString(CultureInfo.InvariantCulture) : "0", minValue != null ? minValue.GetDouble().ToString(CultureInfo.InvariantCulture) : "0", maxValue != null ? maxValue.GetDouble().ToString(CultureInfo.InvariantCulture) : "0"));
                        break;
                    default:
                        // AddParameter catches and reports its own errors, so an error in that
                        // path is reported once and never reaches the catch below.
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
