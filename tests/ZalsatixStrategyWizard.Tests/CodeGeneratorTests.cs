/*
 * Builds wizard projects in memory, runs the adapter's source code generator on them and checks
 * the Lua script it writes, both as text and with "luac -p". SetUp makes a fresh wizard, looks up
 * the adapter by cAdapterID and picks a unique temp target. It also hooks the generator's Info,
 * Warning and Error events, so every message lands in mEvents with a one-letter prefix. TearDown
 * unhooks the events and deletes the target. CreateProject builds the shared base project through
 * AddDataSource and AddActivationPoint. The variant test then patches that project, partly by
 * wrapping the Fast indicator's configuration in ReplacedValuesConfiguration and
 * ExtraParameterIndicator, and generates under a German culture.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using NUnit.Framework;
using Zalsatix.StrategyWizard.FXSWCore.Model;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Tests
{
    /// <summary>
    /// The Marketscope adapter's code generator as the wizard calls it at Finish: a project made
    /// through the wizard is written as a Strategy or a Signal Lua script.
    /// </summary>
    [TestFixture]
    public class CodeGeneratorTests
    {
        /// <summary>
        /// SetUp looks the adapter up by this ID, and CreateProject stores it as each project's
        /// TargetPlatformID, so generation and the indicator lookup go through the same adapter.
        /// </summary>
        private const string cAdapterID = "285086DF-A960-4715-A631-45BA34DEF37F";

        private IStrategyWizard mWizard;
        private IPlatformAdapter mAdapter;
        /// <summary>
        /// TearDown deletes this file, and File.Delete does not throw when the file was never
        /// written, as in the failure test.
        /// </summary>
        private string mTarget;
        /// <summary>
        /// Holds the generator's messages in arrival order, each prefixed "I ", "W " or "E ".
        /// Asserts join them with newlines as their failure text, so a failing run shows what the
        /// generator reported.
        /// </summary>
        private List<string> mEvents;

        [SetUp]
        public void SetUp()
        {
            mWizard = FXSWCore.StrategyWizard.CreateStrategyWizard();
            mAdapter = mWizard.AvailablePlatforms.GetByID(cAdapterID);
            // The GUID in "N" form is 32 hex digits without hyphens, so each test gets its own
            // file name and runs never share a target.
            mTarget = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".lua");
            mEvents = new List<string>();
            // These handlers are removed again in TearDown, so they never outlive the test that
            // added them.
            mAdapter.SourceCodeGenerator.Info += OnInfo;
            mAdapter.SourceCodeGenerator.Warning += OnWarning;
            mAdapter.SourceCodeGenerator.Error += OnError;
        }

        [TearDown]
        public void TearDown()
        {
            mAdapter.SourceCodeGenerator.Info -= OnInfo;
            mAdapter.SourceCodeGenerator.Warning -= OnWarning;
            mAdapter.SourceCodeGenerator.Error -= OnError;
            File.Delete(mTarget);
        }

        /// <summary>
        /// The prefix lets the asserts count Info messages with StartsWith("I ") and find errors
        /// with StartsWith("E ").
        /// </summary>
        private void OnInfo(object sender, GeneratorEventArgs e) { mEvents.Add("I " + e.Message); }
        private void OnWarning(object sender, GeneratorEventArgs e) { mEvents.Add("W " + e.Message); }
        private void OnError(object sender, GeneratorEventArgs e) { mEvents.Add("E " + e.Message); }

        /// <summary>
        /// The strategy case expects the open-position order call and the signal case the alert
        /// trace. Both expect the project name Cross "A" with its quotes escaped as \" inside the
        /// Lua string.
        /// </summary>
        [TestCase(true, "strategy:name(\"Cross \\\"A\\\"\");", "createTrueMarketOrder(\"B\", Lots, EURUSD, 20.5, false,0);")]
        [TestCase(false, "indicator:name(\"Cross \\\"A\\\"\");", "core.host:trace(\"Alert: \"..EURUSD")]
        public void FullProjectIsWrittenAsValidLua(bool bStrategy, string sNameLine, string sActionCall)
        {
            IStrategyProject project = CreateProject(bStrategy);

            CodeGenerationResults result = mAdapter.SourceCodeGenerator.Generate(mTarget, project, mWizard.UserOptions);

            // If the result is not OK, the failure message lists the generator's own reports.
            Assert.AreEqual(CodeGenerationResults.OK, result, string.Join("\n", mEvents));
            string sScript = File.ReadAllText(mTarget);
            StringAssert.Contains(sNameLine, sScript);
            // Splitting on the name line gives one more piece than there are occurrences, so
            // Length - 1 counts them. For example, one occurrence gives 2 pieces and a count of 1,
            // which catches a name line written twice.
            Assert.AreEqual(1, sScript.Split(new[] { sNameLine }, StringSplitOptions.None).Length - 1, "name lines");
            StringAssert.Contains(sActionCall, sScript);
            // The default 1 that CreateProject sets on Lots appears as the last argument of the
            // declaration.
            StringAssert.Contains("parameters:addInteger(\"Lots\", \"Lots\", \"\", 1);", sScript);
            // Fast reads the close stream because CreateProject sets BarClosePrice. The
            // indicator's parameter N becomes the script parameter Fast_N: indicator name,
            // underscore, parameter ID, as Fast_F in the variant test also shows.
            StringAssert.Contains("Fast = core.indicators:create(\"MVA\", EURUSD_H1.close, Fast_N, ", sScript);
            // The formula's EURUSD_H1.close(2) turns into an index counted back from the last bar,
            // size() - 1 - 2, which is passed through getClosedPeriod.
            StringAssert.Contains("EURUSD_H1.close[getClosedPeriod(EURUSD_H1.close, EURUSD_H1.close:size() - 1 - 2)] > Fast.DATA[", sScript);
            // The Bid source subscribes to bid prices (isBid true); the instance name shows the chosen timeframe.
            StringAssert.Contains("EURUSD_H1 = ExtSubscribe(id_EURUSD_H1, EURUSD, H1, true, \"bar\");", sScript);
            // The user-chosen timeframe TF is joined into text at run time with Lua's ".."
            // operator instead of being fixed like H1.
            StringAssert.Contains("\"(\" .. TF ", sScript);
            StringAssert.DoesNotContain("{$", sScript);
            // One Info per entity: general data, 2 timeframes, 2 instruments, 2 data sources, a
            // parameter, an indicator, an expression and 2 activation points.
            Assert.AreEqual(12, mEvents.FindAll(s => s.StartsWith("I ")).Count, string.Join("\n", mEvents));
            // Luac gives back empty text only when luac exits with 0, so on failure the assert
            // shows the compiler's complaints.
            Assert.AreEqual(string.Empty, Luac(mTarget));
        }

        /// <summary>
        /// Each case names one variant that is patched into the base project, and one line the
        /// script must then contain. Most variants run for both strategy and signal output.
        /// </summary>
        [TestCase(true, "NoDescription", "strategy:name(\"Cross \\\"A\\\"\");")]
        [TestCase(false, "NoDescription", "indicator:name(\"Cross \\\"A\\\"\");")]
        [TestCase(true, "ContextInstrument", "Chosen = instance.bid:instrument();")]
        [TestCase(false, "ContextInstrument", "Chosen = mSource:instrument();")]
        [TestCase(false, "ContextActions", "showSignal(true);")]
        [TestCase(true, "StringParameter", "parameters:addString(\"Fast_F\", \"F\", \"\", \"say \\\"hi\\\" \\\\\");")]
        [TestCase(false, "StringParameter", "parameters:addString(\"Fast_F\", \"F\", \"\", \"say \\\"hi\\\" \\\\\");")]
        [TestCase(true, "FileParameter", "parameters:addFile(\"Fast_F\", \"F\", \"\", \"C:\\\\s \\\"a\\\".wav\");")]
        [TestCase(false, "FileParameter", "parameters:addFile(\"Fast_F\", \"F\", \"\", \"C:\\\\s \\\"a\\\".wav\");")]
        [TestCase(true, "TwoSounds", "SoundFile_Beep2 = instance.parameters.SoundFile_Beep2;")]
        [TestCase(true, "NoColorEntry", "Fast = core.indicators:create(\"MVA\", EURUSD_H1.close, Fast_N, ")]
        [TestCase(false, "NoColorEntry", "Fast = core.indicators:create(\"MVA\", EURUSD_H1.close, Fast_N, ")]
        [TestCase(true, "StringValue", "EURUSD_H1.close, \"say \\\"hi\\\" \\\\\", ")]
        [TestCase(false, "StringValue", "EURUSD_H1.close, \"say \\\"hi\\\" \\\\\", ")]
        [TestCase(true, "DateValue", "EURUSD_H1.close, \"03/07/2024 14:05:00\", ")]
        [TestCase(false, "DateValue", "EURUSD_H1.close, \"03/07/2024 14:05:00\", ")]
        public void ProjectVariantIsWrittenAsValidLua(bool bStrategy, string sVariant, string sExpected)
        {
            IStrategyProject project = CreateProject(bStrategy);
            IIndicatorDefinition fast = (IIndicatorDefinition)project.Indicators.GetByName("Fast");
            // This value is made before the switch for the StringValue and DateValue cases. It is
            // of Date type only for DateValue.
            ParameterValue value = new ParameterValue(sVariant == "DateValue" ? PlatformValueTypes.Date : PlatformValueTypes.String);
            switch (sVariant)
            {
                case "NoDescription":
                    // With an empty description, the script must still be valid and still carry
                    // the name line.
                    project.Properties.GetByID(ProjectProperties.Description).Value = string.Empty;
                    break;
                // An instrument taken from the current context is read differently by the two
                // outputs: strategies read it from instance.bid and signals from mSource, as the
                // expected lines show.
                case "ContextInstrument":
                    ((IInstrumentDefinition)project.Instruments.GetByName("Chosen")).PlatformInstrumentID = project.Instruments.CURRENT_CONTEXT_INSTRUMENT_ID;
                    break;
                // EURUSD is the instrument the activation points' actions use. Once it comes from
                // the context, the signal output must call showSignal(true).
                case "ContextActions":
                    ((IInstrumentDefinition)project.Instruments.GetByName("EURUSD")).PlatformInstrumentID = project.Instruments.CURRENT_CONTEXT_INSTRUMENT_ID;
                    break;
                case "StringParameter":
                case "FileParameter":
                    ParameterValue defaultValue = new ParameterValue(sVariant == "FileParameter" ? PlatformValueTypes.File : PlatformValueTypes.String);
                    // The default's type sets F's value type, because ExtraParameterIndicator
                    // reports ValueType from it. The backslash and quotes test escaping: the path
                    // C:\s "a".wav must appear as "C:\\s \"a\".wav".
                    if (sVariant == "FileParameter")
                        defaultValue.SetFile("C:\\s \"a\".wav");
                    else
                        defaultValue.SetString("say \"hi\" \\");
                    // The replaced configuration has a null entry for F, and the indicator gains
                    // the required parameter F. The generator must therefore declare F as the
                    // script parameter Fast_F with this default.
                    fast.PlatformIndicatorConfiguration = new ReplacedValuesConfiguration(fast.PlatformIndicatorConfiguration, "F", null,
                        new ExtraParameterIndicator(fast.PlatformIndicatorConfiguration.Indicator, defaultValue));
                    break;
                case "TwoSounds":
                    IActivationPointDefinition point = (IActivationPointDefinition)project.ActivationPoints.GetByName("Notify");
                    // Two sounds whose files are chosen by the user at this activation point. Each
                    // must be read from its own parameter, and the second one's parameter,
                    // SoundFile_Beep2, is the one checked.
                    foreach (string sName in new[] { "Beep1", "Beep2" })
                    {
                        IPlaySoundAction sound = (IPlaySoundAction)point.Actions.Create(ActionTypes.PlaySoundSignal);
                        sound.Name = sName;
                        sound.SoundFileOption = SoundFileOptions.SelectedByUserForActivationPoint;
                        // Actions.Add reports success as a bool; the sound's name is the failure
                        // label.
                        Assert.IsTrue(point.Actions.Add(sound), sName);
                    }
                    break;
                case "NoColorEntry":
                    // A null entry for "clr" checks that a configuration with no entry for that
                    // parameter still produces the create call.
                    fast.PlatformIndicatorConfiguration = new ReplacedValuesConfiguration(fast.PlatformIndicatorConfiguration, "clr", null);
                    break;
                case "StringValue":
                    value.SetString("say \"hi\" \\");
                    // A quoted string with a backslash replaces N's value. It must be escaped like
                    // the string parameter: say "hi" \ becomes "say \"hi\" \\".
                    fast.PlatformIndicatorConfiguration = new ReplacedValuesConfiguration(fast.PlatformIndicatorConfiguration, "N", new CustomParameterOrValue(value));
                    break;
                case "DateValue":
                    // 7 March 2024 14:05 is expected as "03/07/2024 14:05:00", month first. Under
                    // de-DE the culture's own short date would be 07.03.2024, so a match shows the
                    // date text does not follow the current culture.
                    value.SetDateTime(new DateTime(2024, 3, 7, 14, 5, 0));
                    fast.PlatformIndicatorConfiguration = new ReplacedValuesConfiguration(fast.PlatformIndicatorConfiguration, "N", new CustomParameterOrValue(value));
                    break;
            }
            // The culture is saved so the finally block can put it back; otherwise de-DE would
            // stay on this thread for later tests.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // A locale with other date separators than "/".
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            CodeGenerationResults result;
            try
            {
                result = mAdapter.SourceCodeGenerator.Generate(mTarget, project, mWizard.UserOptions);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.AreEqual(CodeGenerationResults.OK, result, string.Join("\n", mEvents));
            StringAssert.Contains(sExpected, File.ReadAllText(mTarget));
            // A variant can keep the expected line and still break the script's syntax elsewhere,
            // so every variant is also parsed.
            Assert.AreEqual(string.Empty, Luac(mTarget));
        }

        [Test]
        public void ExceptionInBuilderIsReportedAndFails()
        {
            IStrategyProject project = CreateProject(true);
            // A data source with no instrument and timeframe has no kind an indicator can use.
            IIndicatorDefinition indicator = (IIndicatorDefinition)project.Indicators.GetByName("Fast");
            // The new source is only created, never added to the project, and it replaces the
            // source Fast was calculated on.
            indicator.Datasource = project.DataSources.Create();

            CodeGenerationResults result = mAdapter.SourceCodeGenerator.Generate(mTarget, project, mWizard.UserOptions);

            // The builder's exception must come back as a Failed result and an Error event that
            // names the indicator.
            Assert.AreEqual(CodeGenerationResults.Failed, result);
            Assert.IsTrue(mEvents.Exists(s => s.StartsWith("E ") && s.Contains("Fast")), string.Join("\n", mEvents));
            // No partial script may be left at the target after a failure.
            Assert.IsFalse(File.Exists(mTarget));
        }

        /// <summary>
        /// A project with a fixed and a user-chosen instrument and timeframe, a data source on each,
        /// an integer parameter, a moving average, a cross expression and activation points with
        /// every action type; the name, description and messages hold quotes and a backslash.
        /// </summary>
        private IStrategyProject CreateProject(bool bStrategy)
        {
            IStrategyProject project = mWizard.NewProject();
            // Ties the project to the adapter under test, the same one SetUp took the generator
            // from.
            project.TargetPlatformID = cAdapterID;
            project.Name = "Cross \"A\"";
            project.Properties.GetByID(ProjectProperties.Description).Value = "Crosses of a \"moving\" average";
            project.Properties.GetByID(ProjectProperties.Author).Value = "Tester";
            project.Properties.GetByID(ProjectProperties.GenerateStrategy).Value = bStrategy;

            IInstrumentDefinition eurusd = project.Instruments.Create();
            eurusd.Name = "EURUSD";
            eurusd.PlatformInstrumentID = "EUR/USD";
            Assert.IsTrue(project.Instruments.Add(eurusd), "add 1");
            IInstrumentDefinition chosen = project.Instruments.Create();
            chosen.Name = "Chosen";
            // The user picks this instrument; together with the TF timeframe it makes the
            // Chosen_TF source.
            chosen.PlatformInstrumentID = project.Instruments.SELECTED_BY_USER_INSTRUMENT_ID;
            Assert.IsTrue(project.Instruments.Add(chosen), "add 2");

            ITimeframeDefinition h1 = project.Timeframes.Create();
            h1.Name = "H1";
            h1.PlatformTimeframeID = "H1";
            Assert.IsTrue(project.Timeframes.Add(h1), "add 3");
            ITimeframeDefinition userTf = project.Timeframes.Create();
            userTf.Name = "TF";
            userTf.PlatformTimeframeID = project.Timeframes.SELECTED_BY_USER_TIMEFRAME_ID;
            Assert.IsTrue(project.Timeframes.Add(userTf), "add 4");

            // Only EURUSD_H1 is kept, because Fast is calculated on it and the formula refers to
            // its close.
            IDataSourceDefinition source = AddDataSource(project, "EURUSD_H1", eurusd, h1, PriceTypes.Bid);
            // A second source with a user-chosen instrument, timeframe and price type, so all
            // three user choices reach the script.
            AddDataSource(project, "Chosen_TF", chosen, userTf, PriceTypes.UserSelected);

            ICustomParameter lots = project.CustomParameters.Create();
            lots.Name = "Lots";
            lots.ValueType = PlatformValueTypes.Integer;
            lots.DefaultValue.SetInteger(1);
            Assert.IsTrue(project.CustomParameters.Add(lots), "add 5");

            IIndicatorDefinition fast = project.Indicators.Create();
            fast.Name = "Fast";
            fast.Datasource = source;
            // MVA comes from the adapter's own indicator list. The variant test replaces entries
            // of this configuration by the IDs N and clr.
            fast.PlatformIndicatorConfiguration = fast.CreatePlatformIndicatorConfiguration(mAdapter.AvailableIndicators.GetByID("MVA"));
            fast.PlatformIndicatorConfiguration.DatasourceValueType = DatasourceValueTypes.BarClosePrice;
            Assert.IsTrue(project.Indicators.Add(fast), "add 6");

            IExpressionDefinition up = project.Expressions.Create();
            up.Name = "Up";
            up.CalculationTimeframe = h1;
            // The formula refers to a data source, an indicator and a parameter by name, and uses
            // a bar offset of 2. The generator must therefore resolve each kind of reference.
            Assert.IsTrue(up.Formula.TryParse("core.crossesOver(EURUSD_H1.close, Fast, 1) .and. EURUSD_H1.close(2) > Fast(0) .and. Lots > 0"), "core.crossesOver(EURUSD_H1.close, Fast) .and. Lots > 0");
            Assert.IsTrue(project.Expressions.Add(up), "add 7");

            // Enter carries the four position actions, and Notify the alert, sound and e-mail
            // actions. Notify's condition is the negation of Up.
            AddActivationPoint(project, "Enter", "Up", h1, eurusd,
                ActionTypes.OpenPosition, ActionTypes.ClosePosition, ActionTypes.CloseBuyOpenSell, ActionTypes.CloseSellOpenBuy);
            AddActivationPoint(project, "Notify", ".not. Up", h1, eurusd,
                ActionTypes.ShowAlertMessage, ActionTypes.PlaySoundSignal, ActionTypes.SendEmailMessage);
            return project;
        }

        /// <summary>
        /// Creates, configures and adds one bar data source. Every call uses the same "add 8"
        /// assert message.
        /// </summary>
        private IDataSourceDefinition AddDataSource(IStrategyProject project, string sName, IInstrumentDefinition instrument, ITimeframeDefinition timeframe, PriceTypes priceType)
        {
            IDataSourceDefinition source = project.DataSources.Create();
            source.InstrumentDefinition = instrument;
            source.TimeframeDefinition = timeframe;
            // Bar streams appear as "bar" in the ExtSubscribe call.
            source.StreamType = DataSourceStreamTypes.Bar;
            source.PriceType = priceType;
            source.Name = sName;
            Assert.IsTrue(project.DataSources.Add(source), "add 8");
            return source;
        }

        /// <summary>
        /// Each action is created by type and then filled according to the interfaces it
        /// implements. The checks are separate ifs, not else-ifs, so an action matching several
        /// interfaces gets every matching setting.
        /// </summary>
        private void AddActivationPoint(IStrategyProject project, string sName, string sCondition, ITimeframeDefinition timeframe, IInstrumentDefinition instrument, params ActionTypes[] actionTypes)
        {
            IActivationPointDefinition point = project.ActivationPoints.Create();
            point.Name = sName;
            point.EventPeriodTimeframe = timeframe;
            Assert.IsTrue(point.Condition.TryParse(sCondition), sCondition);
            foreach (ActionTypes type in actionTypes)
            {
                IAction action = point.Actions.Create(type);
                if (action is ICreateOrderAction)
                {
                    ((ICreateOrderAction)action).Instrument = instrument;
                }
                // Taking the volume from Lots gives the Lots argument of createTrueMarketOrder.
                // Stop 20.5 appears as its fourth argument.
                if (action is IOpenPositionAction)
                {
                    ((IOpenPositionAction)action).Volume.Entity = (ICustomParameter)project.CustomParameters.GetByName("Lots");
                    ((IOpenPositionAction)action).Stop.Value = 20.5;
                }
                // The messages hold quotes and a trailing backslash, so the alert and e-mail texts
                // test escaping in Lua strings.
                if (action is IShowAlertAction)
                {
                    ((IShowAlertAction)action).Instrument = instrument;
                    ((IShowAlertAction)action).Message = "Crossed \"up\" \\";
                    ((IShowAlertAction)action).AllowUserToStop = true;
                }
                if (action is ISendEmailAction)
                {
                    ((ISendEmailAction)action).Subject = "Cross \"up\"";
                    ((ISendEmailAction)action).Message = "Crossed \"up\" \\";
                }
                Assert.IsTrue(point.Actions.Add(action), type.ToString());
            }
            Assert.IsTrue(project.ActivationPoints.Add(point), "add 9");
        }

        /// <summary>
        /// An indicator's configuration with the entry of one parameter replaced, and the indicator
        /// too when one is given; a null entry stands for a parameter the configuration has no
        /// entry for.
        /// </summary>
        private class ReplacedValuesConfiguration : IPlatformIndicatorConfiguration
        {
            private IPlatformIndicatorConfiguration mConfiguration;
            private string mParameterID;
            private ICustomParameterOrValue mValue;
            private IPlatformIndicator mIndicator;

            public ReplacedValuesConfiguration(IPlatformIndicatorConfiguration configuration, string sParameterID, ICustomParameterOrValue value, IPlatformIndicator indicator = null)
            {
                mConfiguration = configuration;
                mParameterID = sParameterID;
                mValue = value;
                mIndicator = indicator;
            }

            /// <summary>
            /// Every member except Indicator and GetByID passes straight through to the wrapped
            /// configuration. Setting DatasourceValueType therefore changes the wrapped object.
            /// When no indicator is given, the wrapped one is kept.
            /// </summary>
            public IPlatformIndicator Indicator { get { return mIndicator ?? mConfiguration.Indicator; } }
            public DatasourceValueTypes DatasourceValueType { get { return mConfiguration.DatasourceValueType; } set { mConfiguration.DatasourceValueType = value; } }
            /// <summary>
            /// Only the one replaced ID is answered here. A null mValue makes that parameter look
            /// unset.
            /// </summary>
            public ICustomParameterOrValue GetByID(string sID) { return sID == mParameterID ? mValue : mConfiguration.GetByID(sID); }
            /// <summary>
            /// Defaults still come from the wrapped configuration, even for the replaced ID.
            /// </summary>
            public IParameterValue GetDefaultByID(string sID) { return mConfiguration.GetDefaultByID(sID); }
            public string CreateDigest(string sDatasourceName) { return mConfiguration.CreateDigest(sDatasourceName); }
            public bool ValidateFor(IDataSourceDefinition dataSource) { return mConfiguration.ValidateFor(dataSource); }
            public bool Validate() { return mConfiguration.Validate(); }
        }

        /// <summary>
        /// An indicator with one more required parameter "F" of the default's type, which no
        /// configuration entry sets, so the script declares it as a parameter with that default.
        /// </summary>
        private class ExtraParameterIndicator : IPlatformIndicator, IPlatformIndicatorParameters, IPlatformIndicatorParameter
        {
            /// <summary>
            /// This one object acts as the indicator, its parameter list and the extra parameter.
            /// Parameters returns this object, and both lookup and enumeration add it as F.
            /// </summary>
            private IPlatformIndicator mIndicator;
            private IPlatformValue mDefault;

            public ExtraParameterIndicator(IPlatformIndicator indicator, IPlatformValue defaultValue)
            {
                mIndicator = indicator;
                mDefault = defaultValue;
            }

            public string ID { get { return mIndicator.ID; } }
            public string Name { get { return mIndicator.Name; } }
            public string Description { get { return mIndicator.Description; } }
            public RequiredSourceTypes RequiredSourceType { get { return mIndicator.RequiredSourceType; } }
            public IPlatformIndicatorParameters Parameters { get { return this; } }
            public PlatformIndicatorTypes IndicatorType { get { return mIndicator.IndicatorType; } }
            public IPlatformIndicatorOutputStreams OutputStreams { get { return mIndicator.OutputStreams; } }
            public string GroupName { get { return mIndicator.GroupName; } }
            /// <summary>
            /// Asking for F returns this object, and other IDs go to the wrapped list. F is
            /// therefore found both by ID and by enumeration.
            /// </summary>
            public IPlatformIndicatorParameter GetByID(string sID) { return sID == "F" ? this : mIndicator.Parameters.GetByID(sID); }
            /// <summary>
            /// The wrapped parameters are copied into a new list with F appended last, so the
            /// wrapped list itself is left unchanged.
            /// </summary>
            public IEnumerator<IPlatformIndicatorParameter> GetEnumerator() { return new List<IPlatformIndicatorParameter>(mIndicator.Parameters) { this }.GetEnumerator(); }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
            /// <summary>
            /// These are explicit implementations because the indicator interface has members with
            /// the same names that return the wrapped indicator's values. Through the parameter
            /// interface, this object is named F.
            /// </summary>
            string IPlatformIndicatorParameter.ID { get { return "F"; } }
            string IPlatformIndicatorParameter.Name { get { return "F"; } }
            string IPlatformIndicatorParameter.Description { get { return string.Empty; } }
            public IPlatformValue Default { get { return mDefault; } }
            /// <summary>
            /// Min and Max are new ParameterValue objects of the default's type, made again on each
            /// read.
            /// </summary>
            public IPlatformValue Min { get { return new ParameterValue(mDefault.Type); } }
            public IPlatformValue Max { get { return new ParameterValue(mDefault.Type); } }
            public PlatformValueTypes ValueType { get { return mDefault.Type; } }
            /// <summary>
            /// F is required, so the script must supply a value for it.
            /// </summary>
            public bool IsOptional { get { return false; } }
        }

        /// <summary>
        /// Runs "luac -p" on the file and gives its complaints, empty when the file is valid Lua.
        /// </summary>
        private static string Luac(string sFile)
        {
            // The path is quoted in case it contains spaces, and luac is found through the PATH.
            // The -p option only parses and writes no output file.
            ProcessStartInfo info = new ProcessStartInfo("luac", "-p \"" + sFile + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            using (Process luac = Process.Start(info))
            {
                // Standard error is read to the end before WaitForExit, so a full error pipe
                // cannot stall luac while the test waits for it to exit.
                string sErrors = luac.StandardError.ReadToEnd();
                luac.WaitForExit();
                // The exit code decides the result; the error text is returned only on failure.
                return luac.ExitCode == 0 ? string.Empty : sErrors;
            }
        }
    }
}
