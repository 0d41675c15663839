/*
 * Drives the Code generation step and the whole ProjectController through their real WinForms
 * views, setting controls and pressing buttons as a user does. It then checks what reaches the
 * project properties and the disk. A MainController is set up once for the fixture, because SetUp
 * reads the first available platform from it. Every test gets a new project and its own temp
 * folder, which TearDown deletes with everything in it. The Finish test answers its modal dialogs
 * through ActivationPointsTests.WithModals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using Zalsatix.StrategyWizard.Controllers;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Views;
using static Zalsatix.StrategyWizard.Tests.ActivationPointsTests;

namespace Zalsatix.StrategyWizard.Tests
{
    /// <summary>
    /// The Code generation step through its controller and view, and Finish through
    /// ProjectController writing the script and its log. Needs a display (xvfb-run).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class CodegenerationStepTests
    {
        private IStrategyProject mProject;
        private string mDir;

        [OneTimeSetUp]
        public void InitMainController()
        {
            // MainController.Instance is static and may already be set by another fixture, so it
            // is initialized only when still null.
            if (MainController.Instance == null)
                MainController.Initialize(new MainView());
        }

        [SetUp]
        public void NewProject()
        {
            mProject = FXSWCore.StrategyWizard.CreateStrategyWizard().NewProject();
            // Targets the first platform the main controller offers. The step's checks, such as
            // the disabled install box, depend on that adapter.
            mProject.TargetPlatformID = MainController.Instance.AvailablePlatforms.First().PlatformAdapterID;
            // A GUID-named folder per test, so target paths never collide between tests.
            mDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mDir);
        }

        [TearDown]
        public void DeleteFiles()
        {
            // The recursive delete also removes the script's .log file and any subfolder.
            Directory.Delete(mDir, true);
        }

        private object Property(ProjectProperties id)
        {
            return mProject.Properties.GetByID(id).Value;
        }

        [Test]
        public void Step_CopiesTargetAndChoices_AndIsInvalidWithoutTargetOrFolder()
        {
            CodegenerationStepView view = new CodegenerationStepView(mProject);
            // The step's data-change count starts from this subscription, before Activate fills
            // the view from the project.
            CodegenerationStepController step = new CodegenerationStepController(mProject, view, "cg", "Code", new ChildViewPlacement(new Panel()));
            int changes = 0;
            step.OnStepDataChanged += delegate { changes++; };
            step.Activate();
            TextBox txtTarget = Find<TextBox>(view, "txtTargetFile");
            CheckBox chkStrategy = Find<CheckBox>(view, "chkGenerateStrategy");
            Assert.IsTrue(chkStrategy.Checked, "a new project generates a strategy");
            Assert.IsFalse(Find<CheckBox>(view, "chkInstallToPlatform").Enabled, "the adapter cannot install");
            Assert.IsFalse(step.IsValid(), "no target");

            // A file whose folder does not exist is still invalid, even though a path is now
            // given.
            txtTarget.Text = Path.Combine(mDir, "missing", "a.lua");
            Assert.IsFalse(step.IsValid(), "the folder does not exist");

            string sTarget = Path.Combine(mDir, "a.lua");
            txtTarget.Text = sTarget;
            chkStrategy.Checked = false;
            Assert.IsTrue(step.IsValid());
            Assert.AreEqual(sTarget, Property(ProjectProperties.TargetFileName));
            Assert.AreEqual(false, Property(ProjectProperties.GenerateStrategy));
            // Three changes are expected in all, counted from before Activate. The text box and
            // checkbox values are already in the project properties without any OK.
            Assert.AreEqual(3, changes);
        }

        [Test]
        public void Finish_WritesTheScriptAndItsLog_ThenAsksToClose()
        {
            string sTarget = Path.Combine(mDir, "Cross.lua");
            BuildCompleteProject(sTarget);
            ProjectView view = new ProjectView();
            // Finish here writes to the project's TargetFileName, which BuildCompleteProject set.
            ProjectController controller = new ProjectController(view, new ChildViewPlacement(new Panel()), mProject, WizardMode.StraightFlow);
            bool closed = false;
            controller.Close += delegate { closed = true; };
            controller.Activate();

            // The result dialog, then the question whether to close.
            List<string> dialogs = new List<string>();
            ActivationPointsTests.WithModals(delegate(Form f)
            {
                dialogs.Add(f.Text);
                // The result dialog has a single button, so it gets OK; the closing question gets
                // Yes. The titles are then checked in order.
                Click(f, f.Controls.OfType<Button>().Count() == 1 ? "OK" : "Yes");
            }, () => Find<Button>(view, "btnFinish").PerformClick());

            CollectionAssert.AreEqual(new[] { "Information", "Confirmation" }, dialogs);
            Assert.IsTrue(closed);
            string sScript = File.ReadAllText(sTarget);
            StringAssert.StartsWith("-- Cross", sScript);
            // Instrument EUR/USD and timeframe H1 appear as EUR_USD and Hour, with the data source
            // name Prices as the variable.
            StringAssert.Contains("Prices = ExtSubscribe(id_Prices, EUR_USD, Hour", sScript);
            // One Info line per generated part, no warnings or errors.
            CollectionAssert.Contains(File.ReadAllLines(sTarget + ".log"), "Generating data source Prices");
            // The log lies beside the script, named by adding ".log" to the target path.
            StringAssert.DoesNotContain("ERROR", File.ReadAllText(sTarget + ".log"));
        }

        /// <summary>
        /// An instrument, a timeframe, a data source, a parameter and an activation point that opens a
        /// position, with the given target file.
        /// </summary>
        private void BuildCompleteProject(string sTarget)
        {
            mProject.Name = "Cross";
            mProject.Properties.GetByID(ProjectProperties.TargetFileName).Value = sTarget;
            // The instrument and timeframe are left unnamed, so the names in the script come from
            // the wizard itself.
            IInstrumentDefinition instrument = mProject.Instruments.Create();
            instrument.PlatformInstrumentID = "EUR/USD";
            mProject.Instruments.Add(instrument);
            ITimeframeDefinition timeframe = mProject.Timeframes.Create();
            timeframe.PlatformTimeframeID = "H1";
            mProject.Timeframes.Add(timeframe);
            IDataSourceDefinition source = mProject.DataSources.Create();
            source.Name = "Prices";
            source.InstrumentDefinition = instrument;
            source.TimeframeDefinition = timeframe;
            mProject.DataSources.Add(source);
            // Lots gets no default here; the condition "Lots > 0" only needs the name to parse.
            ICustomParameter lots = mProject.CustomParameters.Create();
            lots.Name = "Lots";
            lots.ValueType = PlatformValueTypes.Integer;
            mProject.CustomParameters.Add(lots);
            IActivationPointDefinition point = mProject.ActivationPoints.Create();
            point.EventPeriodTimeframe = timeframe;
            Assert.IsTrue(point.Condition.TryParse("Lots > 0"));
            IOpenPositionAction open = (IOpenPositionAction)point.Actions.Create(ActionTypes.OpenPosition);
            open.Instrument = instrument;
            // A fixed volume of 1 is used here instead of the Lots parameter.
            open.Volume.Value = 1;
            point.Actions.Add(open);
            mProject.ActivationPoints.Add(point);
        }
    }
}
