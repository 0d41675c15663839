/*
 * Drives the Indicators step and IndicatorDialog through real WinForms controls, finding buttons
 * and fields by control name and clicking them as a user would. NewProject builds a project on the
 * first available platform adapter, with one instrument, an hour and a tick data source and an
 * integer custom parameter; SetUp keeps both sources for the tests. Buttons that open modal
 * windows block until those windows close, so WithDialogs answers them from a timer. Handlers such
 * as SelectAndOK, Choose and Answer are passed to it in the order the windows appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using Zalsatix.StrategyWizard.Controllers;
using Zalsatix.StrategyWizard.Dialogs;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Views;

namespace Zalsatix.StrategyWizard.Tests
{
    /// <summary>
    /// The Indicators step through its controller and view, and IndicatorDialog's rules, with the
    /// dialogs driven as a user drives them. Also holds the helpers FormulaEditorTests uses.
    /// Needs a display (xvfb-run).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class IndicatorsStepTests
    {
        /// <summary>
        /// Fresh per test from NewProject; mBars is the hour source and mTicks the tick source.
        /// </summary>
        private IStrategyProject mProject;
        private IDataSourceDefinition mBars;
        private IDataSourceDefinition mTicks;

        #region Helpers (shared with FormulaEditorTests)

        /// <summary>
        /// A project on the Marketscope adapter with EUR/USD, an hour and a tick data source and an
        /// integer custom parameter Period.
        /// </summary>
        internal static IStrategyProject NewProject(out IDataSourceDefinition bars, out IDataSourceDefinition ticks)
        {
            // The controller is a process-wide singleton, so it is initialized only the first time
            // any fixture needs it.
            if (MainController.Instance == null)
                MainController.Initialize(new MainView());
            IStrategyProject project = FXSWCore.StrategyWizard.CreateStrategyWizard().NewProject();
            // The first available adapter is the platform used throughout, and Choose looks
            // indicators up on the same one.
            project.TargetPlatformID = MainController.Instance.AvailablePlatforms.First().PlatformAdapterID;
            IInstrumentDefinition instrument = project.Instruments.Create();
            instrument.PlatformInstrumentID = "EUR/USD";
            project.Instruments.Add(instrument);
            // Each data source gets its own timeframe, "H1" for bars and "t1" for ticks.
            bars = AddDataSource(project, instrument, "H1");
            ticks = AddDataSource(project, instrument, "t1");
            ICustomParameter period = project.CustomParameters.Create();
            period.Name = "Period";
            period.ValueType = PlatformValueTypes.Integer;
            project.CustomParameters.Add(period);
            return project;
        }

        private static IDataSourceDefinition AddDataSource(IStrategyProject project, IInstrumentDefinition instrument, string sTimeframe)
        {
            ITimeframeDefinition timeframe = project.Timeframes.Create();
            timeframe.PlatformTimeframeID = sTimeframe;
            project.Timeframes.Add(timeframe);
            IDataSourceDefinition ds = project.DataSources.Create();
            ds.InstrumentDefinition = instrument;
            ds.TimeframeDefinition = timeframe;
            project.DataSources.Add(ds);
            return ds;
        }

        internal static T Find<T>(Control root, string name) where T : Control
        {
            // The search includes nested children; First throws, failing the test, if no control
            // has that name.
            return (T)root.Controls.Find(name, true).First();
        }

        internal static void Click(Control root, string name)
        {
            Find<Button>(root, name).PerformClick();
        }

        /// <summary>
        /// Runs the action; each modal window it opens (nested ones too) is handed, in order, to
        /// the next handler. Fails unless every handler got a window.
        /// </summary>
        internal static void WithDialogs(Action action, params Action<Form>[] handlers)
        {
            int next = 0;
            HashSet<Form> seen = new HashSet<Form>();
            // A WinForms timer ticks on the UI thread; a modal window's message loop keeps it
            // ticking while action is blocked inside ShowDialog.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // LastOrDefault takes the newest modal window not yet handled, so a dialog opened
                // from another dialog is found before its parent is looked at again.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !seen.Contains(f));
                // Windows beyond the handler count are left alone, and an action that opens no
                // window leaves next short, which the assert below reports.
                if (form != null && next < handlers.Length)
                {
                    seen.Add(form);
                    // Posted, so a window the handler opens in turn gets its own tick.
                    Action<Form> handler = handlers[next++];
                    form.BeginInvoke(new Action(() => handler(form)));
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Stopped in finally, so a failing action leaves no timer answering windows in
                // later tests.
                timer.Stop();
            }
            Assert.AreEqual(handlers.Length, next, "windows handled");
        }

        /// <summary>
        /// Answers a yes/no question with the given button.
        /// </summary>
        internal static Action<Form> Answer(bool yes)
        {
            // The "&" of a mnemonic is stripped, so "&Yes" matches "Yes"; First throws if the form
            // has no such button.
            return f => f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == (yes ? "Yes" : "No")).PerformClick();
        }

        /// <summary>
        /// Handles IndicatorDialog: Select..., then OK; the next handler gets SelectIndicatorDialog.
        /// </summary>
        private static void SelectAndOK(Form dlg)
        {
            // The click blocks until the selector dialog is closed by the next handler, so OK is
            // pressed only after an indicator is chosen.
            Click(dlg, "btnSelect");
            Click(dlg, "btnOK");
        }

        private static Action<Form> Choose(string sIndicatorID)
        {
            return f =>
            {
                SelectIndicatorDialog dlg = (SelectIndicatorDialog)f;
                // The indicator is set directly on the selector by its ID rather than picked from
                // its list.
                dlg.SelectedIndicator = MainController.Instance.AvailablePlatforms.First().AvailableIndicators.GetByID(sIndicatorID);
                Click(dlg, "btnOK");
            };
        }

        #endregion

        [SetUp]
        public void SetUp()
        {
            mProject = NewProject(out mBars, out mTicks);
        }

        [Test]
        public void Step_AddsAndConfiguresAnIndicator_AsksBeforeRemovingAUsedOne_AndKeepsItInTheFile()
        {
            // The view and controller both work on the project's Indicators collection, as the
            // step is used in the program.
            IndicatorsStepView view = new IndicatorsStepView(mProject, mProject.Indicators);
            IndicatorsStepController step = new IndicatorsStepController(mProject, view, "i", "Indicators", new ChildViewPlacement(new Panel()));
            step.Activate();

            Click(view, "btnAdd");
            Assert.IsFalse(step.IsValid(), "no data source, no indicator");
            Find<TextBox>(view, "txtName").Text = "Fast";
            // Choice 0 is expected to be the hour source, which the assert on Datasource below
            // checks.
            Find<ComboBox>(view, "cmbChoice").SelectedIndex = 0;
            // btnOpen opens IndicatorDialog, whose Select button opens the selector; the two
            // handlers answer them in that order.
            WithDialogs(() => Click(view, "btnOpen"), SelectAndOK, Choose("MVA"));

            IIndicatorDefinition def = (IIndicatorDefinition)mProject.Indicators.GetByIndex(0);
            Assert.AreSame(mBars, def.Datasource);
            Assert.AreEqual("MVA", def.PlatformIndicatorConfiguration.Indicator.ID);
            // An indicator picked on a bar source takes the bar close price by default.
            Assert.AreEqual(DatasourceValueTypes.BarClosePrice, def.PlatformIndicatorConfiguration.DatasourceValueType);
            Assert.AreEqual(def.PlatformIndicatorConfiguration.CreateDigest(mBars.Name), Find<TextBox>(view, "txtSummary").Text);
            Assert.IsTrue(step.IsValid());

            // A separate wizard saves and reloads the project, so the check goes through the file
            // and not through objects in memory.
            IStrategyWizard wizard = FXSWCore.StrategyWizard.CreateStrategyWizard();
            string sFile = System.IO.Path.GetTempFileName();
            Assert.IsTrue(wizard.SaveProject(mProject, sFile));
            IIndicatorDefinition loaded = (IIndicatorDefinition)wizard.LoadProject(sFile).Indicators.GetByName("Fast");
            // Both digests use the same placeholder source name, so only the configuration itself
            // is compared.
            Assert.AreEqual(def.PlatformIndicatorConfiguration.CreateDigest("x"), loaded.PlatformIndicatorConfiguration.CreateDigest("x"));
            Assert.AreEqual(mBars.Name, loaded.Datasource.Name);
            System.IO.File.Delete(sFile);

            IExpressionDefinition expression = mProject.Expressions.Create();
            // The expression calls the indicator by name, which makes it a used one.
            Assert.IsTrue(expression.Formula.TryParse("Fast( 1 ) > 1.0"));
            mProject.Expressions.Add(expression);
            // Removing a used indicator asks first: No keeps it, and Yes on a second try removes
            // it.
            WithDialogs(() => Click(view, "btnRemove"), Answer(false));
            Assert.AreEqual(1, mProject.Indicators.Count);
            WithDialogs(() => Click(view, "btnRemove"), Answer(true));
            Assert.AreEqual(0, mProject.Indicators.Count);
        }

        [Test]
        public void Dialog_NeedsAFittingIndicator_AndMarksACustomParameterOfTheWrongType()
        {
            IIndicatorDefinition def = mProject.Indicators.Create();
            def.Datasource = mBars;
            IndicatorDialog dlg = new IndicatorDialog(def, mProject);
            // Shown without blocking, so the test can read the dialog's state and click it
            // directly.
            dlg.Show();
            Assert.IsFalse(Find<Button>(dlg, "btnOK").Enabled, "no indicator yet");
            // ATR is picked here, and after OK the usage combo shows "Bar".
            WithDialogs(() => Click(dlg, "btnSelect"), Choose("ATR"));
            Assert.IsTrue(Find<Button>(dlg, "btnOK").Enabled);
            Click(dlg, "btnOK");
            Assert.AreEqual("Bar", Find<ComboBox>(dlg, "cmbDataSourceUsage").Text, "a bar indicator takes the whole bar");

            // A bar indicator on the tick source does not fit: the dialog shows it and keeps OK off.
            def.PlatformIndicatorConfiguration = dlg.PlatformIndicatorConfiguration;
            // The chosen configuration was copied to the definition above, so a new dialog can be
            // opened on it with the tick source.
            dlg.Close();
            def.Datasource = mTicks;
            dlg = new IndicatorDialog(def, mProject);
            // Reading controls works without showing the dialog; the tick source offers only the
            // Tick usage.
            Assert.AreEqual("Tick", Find<ComboBox>(dlg, "cmbDataSourceUsage").Text, "the only usage the tick source offers");
            Assert.IsFalse(Find<Button>(dlg, "btnOK").Enabled);
            dlg.Dispose();

            // A fitting indicator stored with a bar usage gets the tick usage it shows.
            def.PlatformIndicatorConfiguration = def.CreatePlatformIndicatorConfiguration(MainController.Instance.AvailablePlatforms.First().AvailableIndicators.GetByID("MVA"));
            // A bar usage is stored on purpose; pressing OK is expected to replace it with the
            // Tick usage the dialog shows.
            def.PlatformIndicatorConfiguration.DatasourceValueType = DatasourceValueTypes.BarClosePrice;
            dlg = new IndicatorDialog(def, mProject);
            dlg.Show();
            Click(dlg, "btnOK");
            Assert.AreEqual(DatasourceValueTypes.Tick, dlg.PlatformIndicatorConfiguration.DatasourceValueType);
            dlg.Dispose();

            // An integer parameter bound to a custom parameter that became a double is marked.
            def.Datasource = mBars;
            // MVA's parameter "N" is bound to the integer custom parameter Period, whose type then
            // changes to Double.
            IPlatformIndicatorConfiguration conf = def.CreatePlatformIndicatorConfiguration(MainController.Instance.AvailablePlatforms.First().AvailableIndicators.GetByID("MVA"));
            ICustomParameter period = (ICustomParameter)mProject.CustomParameters.GetByName("Period");
            conf.GetByID("N").SetupAsCustomParameter(period);
            def.PlatformIndicatorConfiguration = conf;
            period.ValueType = PlatformValueTypes.Double;
            dlg = new IndicatorDialog(def, mProject);
            // The first parameter view in the dialog's parameter table is taken to be the one for
            // N.
            IndicatorParameterValueView parameter = dlg.Controls.Find("tlpParameters", true)[0].Controls.OfType<IndicatorParameterValueView>().First();
            Assert.IsTrue(parameter.HasError());
        }
    }
}
