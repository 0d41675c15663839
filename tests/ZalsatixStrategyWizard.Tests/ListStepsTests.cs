/*
 * Exercises the General, Instruments, Timeframes, Data sources and Custom parameters steps. Each
 * test builds a step's real view and controller on a fresh project, activates the step, sets
 * controls or clicks buttons by name and checks both the model and the step's validity.
 * OneTimeSetUp makes sure the main controller singleton exists, since the platform adapter comes
 * from it. SetUp gives each test a new project and placement and resets the change counter. Count,
 * hooked to OnStepDataChanged, counts change notifications. AnswerNextDialog clicks the Yes or No
 * of the question a removal or platform change raises. The Add helpers create entities directly in
 * the model, so a step has entities in use to guard.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using Zalsatix.StrategyWizard.Controllers;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Views;

namespace Zalsatix.StrategyWizard.Tests
{
    /// <summary>
    /// The steps General, Instruments, Timeframes, Data sources and Custom parameters, each
    /// through its step controller and real view joined as ProjectController joins them. Needs a
    /// display (xvfb-run).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ListStepsTests
    {
        private IStrategyProject mProject;
        private IChildViewPlacement mPlacement;
        private IPlatformAdapter mAdapter;
        /// <summary>
        /// Number of OnStepDataChanged events since Count was hooked; reset to 0 in SetUp.
        /// </summary>
        private int mDataChanges;

        [OneTimeSetUp]
        public void InitMainController()
        {
            // Initialized once per process, shared with other fixtures that make the same check.
            if (MainController.Instance == null)
                MainController.Initialize(new MainView());
        }

        [SetUp]
        public void NewProject()
        {
            mProject = FXSWCore.StrategyWizard.CreateStrategyWizard().NewProject();
            mPlacement = new ChildViewPlacement(new Panel());
            // The first adapter is used both as the project's platform and as the source of
            // instrument IDs.
            mAdapter = MainController.Instance.AvailablePlatforms.First();
            mDataChanges = 0;
        }

        #region Helpers

        private T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).First();
        }

        private T[] FindAll<T>(Control root, string name) where T : Control
        {
            // Every control with that name, one per row in list steps, so the length tells how
            // many rows the view shows.
            return root.Controls.Find(name, true).Cast<T>().ToArray();
        }

        /// <summary>
        /// Answers the next yes/no message box with the given button; fails the test if none
        /// comes, or if one comes when no question is expected.
        /// </summary>
        private void AnswerNextDialog(bool yes, Action action, bool expected = true)
        {
            bool asked = false;
            // The question is a modal message box, so action blocks in its loop while the timer
            // ticks on the UI thread and answers it.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Any open form with a Yes or No button counts as the question; "&" is removed
                    // to match mnemonic captions.
                    Button button = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == (yes ? "Yes" : "No"));
                    if (button != null)
                    {
                        asked = true;
                        // Stopped before clicking, so no later tick clicks a second button.
                        timer.Stop();
                        button.PerformClick();
                    }
                }
            };
            timer.Start();
            action();
            timer.Stop();
            // With expected false, the assert fails if any such button was found while action ran.
            Assert.AreEqual(expected, asked, expected ? "no question was asked" : "a question was asked");
        }

        private void Count(object sender, EventArgs e)
        {
            mDataChanges++;
        }

        private void SetPlatform()
        {
            mProject.TargetPlatformID = mAdapter.PlatformAdapterID;
        }

        private IInstrumentDefinition AddInstrument()
        {
            IInstrumentDefinition def = mProject.Instruments.Create();
            // Picks the first platform instrument other than the current-instrument entry, so the
            // definition names a concrete instrument.
            def.PlatformInstrumentID = mAdapter.Instruments.First(i => i.ID != mAdapter.Instruments.CURRENT_INSTRUMENT_ID).ID;
            mProject.Instruments.Add(def);
            return def;
        }

        private ITimeframeDefinition AddTimeframe()
        {
            ITimeframeDefinition def = mProject.Timeframes.Create();
            // A timeframe the user picks, enough to back a data source in these tests.
            def.PlatformTimeframeID = mProject.Timeframes.SELECTED_BY_USER_TIMEFRAME_ID;
            mProject.Timeframes.Add(def);
            return def;
        }

        private IDataSourceDefinition AddDataSource(IInstrumentDefinition instrument, ITimeframeDefinition timeframe)
        {
            IDataSourceDefinition def = mProject.DataSources.Create();
            def.InstrumentDefinition = instrument;
            def.TimeframeDefinition = timeframe;
            mProject.DataSources.Add(def);
            return def;
        }

        #endregion

        [Test]
        public void General_EditsNameAndPlatform_AndNoKeepsTheChosenPlatform()
        {
            GeneralStepView view = new GeneralStepView();
            GeneralStepController step = new GeneralStepController(mProject, view, "g", "General", mPlacement);
            step.OnStepDataChanged += Count;
            step.Activate();
            // The step is invalid until a platform is chosen.
            Assert.IsFalse(step.IsValid(), "no platform yet");

            Find<TextBox>(view, "txtName").Text = "Breakout";
            Find<TextBox>(view, "txtAuthor").Text = "Me";
            ComboBox cmbPlatform = Find<ComboBox>(view, "cmbPlatform");
            cmbPlatform.SelectedIndex = 0;

            Assert.AreEqual("Breakout", mProject.Name);
            Assert.AreEqual("Me", mProject.Properties.GetByID(ProjectProperties.Author).Value);
            Assert.AreEqual(mAdapter.PlatformAdapterID, mProject.TargetPlatformID);
            Assert.IsTrue(step.IsValid());
            // One notification each for name, author and platform.
            Assert.AreEqual(3, mDataChanges);

            // Changing a chosen platform asks first; No keeps it, in the model and in the view.
            AnswerNextDialog(false, () => cmbPlatform.SelectedIndex = -1);
            // No keeps the platform in both model and view, so the combo is set back after the
            // cancelled change.
            Assert.AreEqual(mAdapter.PlatformAdapterID, mProject.TargetPlatformID);
            Assert.AreEqual(mAdapter.PlatformAdapterID, view.PlatformID);
            // Editing the name raises no question, so this expects none.
            AnswerNextDialog(false, () => Find<TextBox>(view, "txtName").Text = "Again", false);

            // A disposed step asks no more about the project it leaves behind.
            step.Dispose();
            // After Dispose the step no longer intercepts changes: the direct model change goes
            // through without a question.
            AnswerNextDialog(false, () => mProject.TargetPlatformID = "", false);
            Assert.AreEqual("", mProject.TargetPlatformID);
        }

        [Test]
        public void Instruments_AddEditRemove_AndRemovingAUsedOneAsks()
        {
            // The platform must be set first, since the instrument combo lists that adapter's
            // instruments.
            SetPlatform();
            InstrumentsStepView view = new InstrumentsStepView(mProject, mProject.Instruments);
            InstrumentsStepController step = new InstrumentsStepController(mProject, view, "i", "Instruments", mPlacement);
            step.OnStepDataChanged += Count;
            step.Activate();

            // Add creates the definition in the model at once, before any instrument is chosen.
            Find<Button>(view, "btnAdd").PerformClick();
            Assert.AreEqual(1, mProject.Instruments.Count);
            Assert.IsFalse(step.IsValid(), "no instrument chosen");

            ComboBox cmbInstrument = Find<ComboBox>(view, "cmbInstrument");
            // The combo has as many items as the adapter's instrument list.
            Assert.AreEqual(mAdapter.Instruments.Count(), cmbInstrument.Items.Count, "the platform's instruments and the one selected by the user");
            cmbInstrument.SelectedIndex = 1;
            IInstrumentDefinition def = (IInstrumentDefinition)mProject.Instruments.GetByIndex(0);
            // The chosen item's ID is written straight to the definition.
            Assert.AreEqual(((IPlatformInstrument)cmbInstrument.SelectedItem).ID, def.PlatformInstrumentID);
            Assert.IsTrue(step.IsValid());

            Find<TextBox>(view, "txtName").Text = "";
            Assert.IsFalse(step.IsValid(), "empty name");
            // Text edits write straight to the model, and an empty name makes the step invalid.
            Find<TextBox>(view, "txtName").Text = "Main";
            Assert.AreEqual("Main", def.Name);
            Assert.IsTrue(step.IsValid());

            // A data source on this instrument makes it a used one, so removal must ask.
            AddDataSource(def, AddTimeframe());
            AnswerNextDialog(false, () => Find<Button>(view, "btnRemove").PerformClick());
            Assert.AreEqual(1, mProject.Instruments.Count);
            // No keeps both the instrument and its row in the view; Yes then removes both.
            Assert.AreEqual(1, FindAll<ComboBox>(view, "cmbInstrument").Length);
            AnswerNextDialog(true, () => Find<Button>(view, "btnRemove").PerformClick());
            Assert.AreEqual(0, mProject.Instruments.Count);
            Assert.AreEqual(0, FindAll<ComboBox>(view, "cmbInstrument").Length);
            // Add, instrument choice, name edit and removal; the empty-name edit is not counted as
            // a separate change.
            Assert.AreEqual(4, mDataChanges, "add, instrument, name, remove");
        }

        [Test]
        public void Timeframes_InvalidWithNone_AddAndRemovingAUsedOneAsks()
        {
            SetPlatform();
            TimeframesStepView view = new TimeframesStepView(mProject, mProject.Timeframes);
            TimeframesStepController step = new TimeframesStepController(mProject, view, "t", "Timeframes", mPlacement);
            step.Activate();
            // The step is invalid with no timeframe at all, and still invalid with one that has
            // nothing chosen.
            Assert.IsFalse(step.IsValid(), "no timeframe");

            Find<Button>(view, "btnAdd").PerformClick();
            Assert.IsFalse(step.IsValid(), "no timeframe chosen");
            ComboBox cmbTimeframe = Find<ComboBox>(view, "cmbTimeframe");
            // Index 0 of the timeframe combo is the user-selected entry, as the next assert
            // checks.
            cmbTimeframe.SelectedIndex = 0;
            ITimeframeDefinition def = (ITimeframeDefinition)mProject.Timeframes.GetByIndex(0);
            Assert.AreEqual(mProject.Timeframes.SELECTED_BY_USER_TIMEFRAME_ID, def.PlatformTimeframeID);
            // The tick checkbox writes straight to the definition.
            Find<CheckBox>(view, "chkAllowTick").Checked = true;
            Assert.IsTrue(def.IsTickTimeframeSelectAllowed);
            Assert.IsTrue(step.IsValid());

            // A data source using the timeframe makes it a used one, so removal asks and No keeps
            // it.
            AddDataSource(AddInstrument(), def);
            AnswerNextDialog(false, () => Find<Button>(view, "btnRemove").PerformClick());
            Assert.AreEqual(1, mProject.Timeframes.Count);

            // A disposed step asks no more about the project it leaves behind.
            step.Dispose();
            // After Dispose, removing it straight from the model asks nothing and succeeds.
            AnswerNextDialog(false, () => mProject.Timeframes.Remove(def), false);
            Assert.AreEqual(0, mProject.Timeframes.Count);
        }

        [Test]
        public void DataSources_OpenedProjectIsValidUnvisited_RowsFollowTheInstruments_AndRemovingAUsedOneAsks()
        {
            SetPlatform();
            IInstrumentDefinition instrument = AddInstrument();
            ITimeframeDefinition timeframe = AddTimeframe();
            AddDataSource(instrument, timeframe);
            DatasourcesStepView view = new DatasourcesStepView(mProject, mProject.DataSources);
            DataSourcesStepController step = new DataSourcesStepController(mProject, view, "d", "Data sources", mPlacement);
            // A project whose data sources are already complete counts as valid without ever
            // activating the step.
            Assert.IsTrue(step.IsValid(), "valid before the step is shown");

            // Added after the view was built but before Activate, so the combo must show it once
            // the step is activated.
            IInstrumentDefinition second = mProject.Instruments.Create();
            second.PlatformInstrumentID = mProject.Instruments.SELECTED_BY_USER_INSTRUMENT_ID;
            mProject.Instruments.Add(second);
            step.Activate();
            ComboBox cmbInstrumentDef = Find<ComboBox>(view, "cmbInstrumentDef");
            CollectionAssert.AreEqual(new[] { instrument, second }, cmbInstrumentDef.Items);

            // Hooked only now, so the count covers just the Add click below.
            step.OnStepDataChanged += Count;
            Find<Button>(view, "btnAdd").PerformClick();
            Assert.AreEqual(2, mProject.DataSources.Count);
            Assert.AreEqual(1, mDataChanges);
            IDataSourceDefinition added = (IDataSourceDefinition)mProject.DataSources.GetByIndex(1);
            // Row 1 belongs to the source Add just created; choosing in its combo sets that
            // source's instrument.
            FindAll<ComboBox>(view, "cmbInstrumentDef")[1].SelectedItem = second;
            Assert.AreSame(second, added.InstrumentDefinition);

            // Removing a data source that an indicator uses asks first.
            IIndicatorDefinition indicator = mProject.Indicators.Create();
            // An indicator on the new source makes it a used one, so removal asks and No keeps
            // both sources.
            indicator.Datasource = added;
            mProject.Indicators.Add(indicator);
            AnswerNextDialog(false, () => Find<Button>(view, "btnRemove").PerformClick());
            Assert.AreEqual(2, mProject.DataSources.Count);
        }

        [Test]
        public void CustomParameters_EditValues_ADefaultPastTheMaxGoesBack_AndRemovingAUsedOneAsks()
        {
            CustomParametersStepView view = new CustomParametersStepView(mProject, mProject.CustomParameters);
            CustomParametersStepController step = new CustomParametersStepController(mProject, view, "c", "Parameters", mPlacement);
            step.Activate();
            // The step has no required entries, so it is valid while empty.
            Assert.IsTrue(step.IsValid(), "optional step");

            Find<Button>(view, "btnAdd").PerformClick();
            ICustomParameter def = (ICustomParameter)mProject.CustomParameters.GetByIndex(0);
            // Type index 1 is expected to be Integer, as the next assert checks.
            Find<ComboBox>(view, "cmbType").SelectedIndex = 1;
            Assert.AreEqual(PlatformValueTypes.Integer, def.ValueType);
            // With a maximum of 10 turned on, a default of 8 is accepted and written to the model.
            Find<CheckBox>(view, "chkMax").Checked = true;
            Find<NumericUpDown>(view, "nudMax").Value = 10;
            Find<NumericUpDown>(view, "nudDefault").Value = 8;
            Assert.AreEqual(8, def.DefaultValue.GetInteger());

            // 15 exceeds the maximum, so the model keeps 8 and the control is set back to 8.
            Find<NumericUpDown>(view, "nudDefault").Value = 15;
            Assert.AreEqual(8, def.DefaultValue.GetInteger());
            Assert.AreEqual(8, Find<NumericUpDown>(view, "nudDefault").Value);
            Assert.IsTrue(step.IsValid());

            // Removing a parameter that an expression uses asks first.
            IExpressionDefinition expression = mProject.Expressions.Create();
            mProject.Expressions.Add(expression);
            // The expression uses the parameter, so removal asks: No keeps it and Yes removes it.
            Assert.IsTrue(expression.Formula.TryParse(def.Name + " * 2"));
            AnswerNextDialog(false, () => Find<Button>(view, "btnRemove").PerformClick());
            Assert.AreEqual(1, mProject.CustomParameters.Count);
            AnswerNextDialog(true, () => Find<Button>(view, "btnRemove").PerformClick());
            Assert.AreEqual(0, mProject.CustomParameters.Count);
        }
    }
}
