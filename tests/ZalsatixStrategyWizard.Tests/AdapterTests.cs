/*
 * Checks what the core wizard reports for the loaded adapter: its identity, capabilities,
 * properties, instrument and timeframe lists, indicators with parameters and output streams, and
 * embedded functions. Each test gets a fresh wizard and looks the adapter up by its fixed ID in
 * SetUp. One test builds a project targeting the adapter to show formulas parse against its
 * indicators and functions. A public static helper inside the adapter's assembly is reached by
 * reflection.
 */
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Tests
{
    /// <summary>
    /// The Marketscope adapter as the wizard loads it: the core library's PlatformAdapters loads
    /// MarketscopeAdapter.dll from its own folder, with the Indicore stand-in beside it.
    /// </summary>
    [TestFixture]
    public class AdapterTests
    {
        /// <summary>
        /// The ID under which the wizard lists the adapter; SetUp looks it up with GetByID.
        /// </summary>
        private const string cAdapterID = "285086DF-A960-4715-A631-45BA34DEF37F";

        private IStrategyWizard mWizard;
        private IPlatformAdapter mAdapter;

        [SetUp]
        public void SetUp()
        {
            mWizard = FXSWCore.StrategyWizard.CreateStrategyWizard();
            mAdapter = mWizard.AvailablePlatforms.GetByID(cAdapterID);
        }

        [Test]
        public void WizardOffersTheAdapter()
        {
            // Single throws unless the wizard lists exactly one platform, so this also proves the
            // adapter is the only one loaded, and AreSame checks lookup by ID returns that same
            // object.
            IPlatformAdapter listed = mWizard.AvailablePlatforms.Single();
            Assert.AreSame(listed, mAdapter);
            Assert.AreEqual(cAdapterID, listed.PlatformAdapterID);
            Assert.AreEqual("Marketscope", listed.PlatformName);
            Assert.IsNotEmpty(listed.AdapterDescription);
            Assert.IsNotNull(listed.SourceCodeGenerator);
        }

        [Test]
        public void AdapterListsCapabilitiesPropertiesInstrumentsAndTimeframes()
        {
            // Three capabilities in all; two are checked by ID below.
            Assert.AreEqual(3, mAdapter.Capabilities.Count());
            Assert.IsTrue(mAdapter.Capabilities.GetByID(PlatformCapabilities.HasCurrentInstrumentContext).IsSupported);
            Assert.IsFalse(mAdapter.Capabilities.GetByID(PlatformCapabilities.HasCurrentTimeframeContext).IsSupported);
            Assert.AreEqual("Has current instrument context", mAdapter.Capabilities.GetByID(PlatformCapabilities.HasCurrentInstrumentContext).Name);

            Assert.AreEqual("lua", mAdapter.Properties.GetByID(PlatformSpecificProperies.StrategyFileExtension).GetString());
            // No machine here has the platform's registry key, so there is no default sound file.
            Assert.AreEqual(string.Empty, mAdapter.Properties.GetByID(PlatformSpecificProperies.DefaultSoundFile).GetString());

            // The current-instrument entry comes first because the capability is supported.
            IPlatformInstrument current = mAdapter.Instruments.First();
            Assert.AreEqual("/", current.ID);
            Assert.AreEqual("Current instrument", current.Name);
            // The current entry's ID "/" is the constant the instrument list exposes for it.
            Assert.AreEqual(current.ID, mAdapter.Instruments.CURRENT_INSTRUMENT_ID);
            // The count includes the current-instrument entry, so 48 platform instruments follow
            // it.
            Assert.AreEqual(49, mAdapter.Instruments.Count());
            Assert.AreEqual("EUR/USD", mAdapter.Instruments.GetByID("EUR/USD").Name);

            // No current-timeframe entry: the capability is not supported.
            Assert.AreEqual(14, mAdapter.Timeframes.Count());
            // Looking up the current-timeframe ID gives null rather than throwing, since that
            // entry is absent.
            Assert.IsNull(mAdapter.Timeframes.GetByID(mAdapter.Timeframes.CURRENT_TIMEFRAME_ID));
            Assert.IsTrue(mAdapter.Timeframes.GetByID("t1").IsTickTimeframe);
            Assert.AreEqual("Hour", mAdapter.Timeframes.GetByID("H1").Name);
            // Here "M1" is one month, not one minute.
            Assert.AreEqual("1 Month", mAdapter.Timeframes.GetByID("M1").Name);
        }

        [Test]
        public void AdapterListsIndicatorsWithParametersAndStreams()
        {
            // AreEqual compares in order, so the adapter must list indicators as MVA, RSI, ATR,
            // BB.
            CollectionAssert.AreEqual(new[] { "MVA", "RSI", "ATR", "BB" }, mAdapter.AvailableIndicators.Select(i => i.ID).ToArray());

            IPlatformIndicator mva = mAdapter.AvailableIndicators.GetByID("MVA");
            Assert.AreEqual("Moving Average", mva.Name);
            Assert.AreEqual(PlatformIndicatorTypes.Indicator, mva.IndicatorType);
            // MVA runs on a tick source, while ATR below needs bars.
            Assert.AreEqual(RequiredSourceTypes.Tick, mva.RequiredSourceType);
            IPlatformIndicatorParameter n = mva.Parameters.GetByID("N");
            Assert.AreEqual(PlatformValueTypes.Integer, n.ValueType);
            // N defaults to 14 within 1 to 1000 and must be given.
            Assert.AreEqual(14, n.Default.GetInteger());
            Assert.AreEqual(1, n.Min.GetInteger());
            Assert.AreEqual(1000, n.Max.GetInteger());
            Assert.IsFalse(n.IsOptional);
            // A color without a range gets empty bounds, and counts as optional.
            IPlatformIndicatorParameter clr = mva.Parameters.GetByID("clr");
            Assert.AreEqual(PlatformValueTypes.Color, clr.ValueType);
            Assert.IsTrue(clr.Min.IsEmpty);
            Assert.IsTrue(clr.IsOptional);
            IPlatformIndicatorOutputStream stream = mva.OutputStreams.Single();
            Assert.AreEqual("MVA", stream.ID);
            Assert.AreEqual(13, stream.GetFirstPeriod());

            IPlatformIndicator rsi = mAdapter.AvailableIndicators.GetByID("RSI");
            Assert.AreEqual(PlatformIndicatorTypes.Oscillator, rsi.IndicatorType);
            Assert.AreEqual(70.0, rsi.Parameters.GetByID("OB").Default.GetDouble());
            Assert.AreEqual(RequiredSourceTypes.Bar, mAdapter.AvailableIndicators.GetByID("ATR").RequiredSourceType);
            // BB's three output streams, by name and in order; the formula test reads TL.
            CollectionAssert.AreEqual(new[] { "TL", "AL", "BL" }, mAdapter.AvailableIndicators.GetByID("BB").OutputStreams.Select(s => s.Name).ToArray());
            // An unknown indicator ID gives null, not an exception.
            Assert.IsNull(mAdapter.AvailableIndicators.GetByID("XYZ"));
        }

        [Test]
        public void AdapterListsFunctionsThatProjectFormulasCall()
        {
            IPlatformFunction crossAt = mAdapter.EmbeddedFunctions.GetByID("crossesOverAt");
            // The function's ID and its name differ; formulas call it by the name.
            Assert.AreEqual("core.crossesOver", crossAt.Name);
            Assert.AreEqual(PlatformValueTypes.Boolean, crossAt.ResultType);
            CollectionAssert.AreEqual(new[] { PlatformValueTypes.Stream, PlatformValueTypes.Stream, PlatformValueTypes.Period },
                crossAt.Parameters.Select(p => p.ParameterType).ToArray());
            // Two embedded functions share the name core.crossesOver, told apart by ID.
            Assert.AreEqual(2, mAdapter.EmbeddedFunctions.FindByName("core.crossesOver").Count());
            Assert.AreEqual(PlatformValueTypes.Double, mAdapter.EmbeddedFunctions.GetByID("abs").ResultType);

            IStrategyProject project = mWizard.NewProject();
            // The project targets this adapter, whose indicators and functions the formula below
            // uses.
            project.TargetPlatformID = cAdapterID;
            AddIndicator(project, "Fast", "MVA");
            AddIndicator(project, "Bands", "BB");
            IExpressionDefinition expression = project.Expressions.Create();
            // Indicators are referenced by project name, Fast for MVA's single stream and Bands.TL
            // for one named stream of BB; the result must be Boolean.
            Assert.IsTrue(expression.Formula.TryParse("core.crossesOver(Fast, Bands.TL) .and. math.abs(2.5) > 1.0"));
            Assert.AreEqual(PlatformValueTypes.Boolean, expression.Formula.ResultType);
            // A call to core.crossesOver with one argument must fail to parse.
            Assert.IsFalse(expression.Formula.TryParse("core.crossesOver(Fast)"));
        }

        /// <summary>
        /// Words are split at capitals and underscores, a run of capitals such as ATR stays one
        /// word, a letter after an underscore is capitalised, and the first letter keeps its case.
        /// </summary>
        [TestCase("maxATRLevel", "max ATR Level")]
        [TestCase("stop_lossValue", "stop Loss Value")]
        [TestCase("Lots", "Lots")]
        public void ParameterLabelIsSpacedFromItsName(string sName, string sLabel)
        {
            // GetType gives null for an unknown type name, so a renamed class fails here with a
            // NullReferenceException rather than an assertion.
            MethodInfo makeReadableName = mAdapter.GetType().Assembly.GetType("Zalsatix.StrategyWizard.MarketscopeAdapter.Utils")
                .GetMethod("MakeReadableName", BindingFlags.Public | BindingFlags.Static);
            Assert.AreEqual(sLabel, makeReadableName.Invoke(null, new object[] { sName }));
        }

        private void AddIndicator(IStrategyProject project, string sName, string sPlatformIndicatorID)
        {
            IIndicatorDefinition indicator = project.Indicators.Create();
            indicator.Name = sName;
            // The configuration is built from the adapter's indicator of that ID; Add's result
            // must be true.
            indicator.PlatformIndicatorConfiguration = indicator.CreatePlatformIndicatorConfiguration(mAdapter.AvailableIndicators.GetByID(sPlatformIndicatorID));
            Assert.IsTrue(project.Indicators.Add(indicator));
        }
    }
}
