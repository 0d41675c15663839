/*
 * Drives the wizard's user commands end to end on a real main window. Each test gets a fresh
 * MainView and MainController, clicks menu items and buttons found by control name, and checks the
 * child views, dialogs and saved settings that result. A modal window blocks the thread that
 * opened it, so Answering starts a WinForms timer before running the action. The timer's ticks run
 * inside the modal message loop and hand the topmost visible form to the next queued Answer, which
 * recognises the window and presses one of its buttons. One-time setup and teardown keep the
 * user's settings files for the whole run, while per-test teardown disposes the forms and deletes
 * the files that TempFile handed out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using Zalsatix.StrategyWizard.Controllers;
using Zalsatix.StrategyWizard.Dialogs;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Views;

namespace Zalsatix.StrategyWizard.Tests
{
    /// <summary>
    /// The program's jobs done as a user does them: the main window, MainController,
    /// ProjectController and the real views joined as Program joins them. The modal windows that
    /// a job opens are answered by a timer, the way a user answers them. The user's fxsw.settings
    /// is kept aside and put back afterwards.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class ProgramTests
    {
        /// <summary>
        /// Settings file that tests delete, read back through UserSettings.Load and, in the Options
        /// test, replace with a directory so that writing it fails.
        /// </summary>
        private static readonly string msSettings = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.Personal), "fxsw.settings");
        /// <summary>
        /// Contents of the settings file and its .bak copy before the first test, keyed by full
        /// path; a null value records that the file did not exist, so teardown deletes it rather
        /// than writing it back.
        /// </summary>
        private readonly Dictionary<string, byte[]> mUserFiles = new Dictionary<string, byte[]>();
        /// <summary>
        /// Files the test writes. They go straight into the temp folder: Mono's file dialog keeps
        /// the last folder it showed, and fails in the next test if that folder is gone.
        /// </summary>
        private readonly List<string> mFiles = new List<string>();
        /// <summary>
        /// Recreated in every SetUp; tests that end with Exit or Close leave it already disposed
        /// before TearDown disposes it again.
        /// </summary>
        private MainView mView;

        [OneTimeSetUp]
        public void KeepUserSettings()
        {
            foreach (string file in new string[] { msSettings, msSettings + ".bak" })
            {
                // The .bak file is kept as well, because saving settings during the tests may
                // create or replace it.
                mUserFiles[file] = File.Exists(file) ? File.ReadAllBytes(file) : null;
            }
        }

        [OneTimeTearDown]
        public void RestoreUserSettings()
        {
            foreach (KeyValuePair<string, byte[]> file in mUserFiles)
            {
                // File.Delete does not throw for a missing file, so this branch also holds when no
                // test created the file.
                if (file.Value == null)
                    File.Delete(file.Key);
                else
                    File.WriteAllBytes(file.Key, file.Value);
            }
        }

        [SetUp]
        public void CreateMainWindow()
        {
            // Starting with no settings file keeps choices saved by an earlier test from reaching
            // this one.
            File.Delete(msSettings);
            // As Program.Main does.
            mView = new MainView();
            // Later steps reach the controller through MainController.Instance.
            MainController.Initialize(mView);
        }

        [TearDown]
        public void CloseWindows()
        {
            // The forms are copied into a list first, because disposing a form takes it out of
            // OpenForms while the loop would still be enumerating it.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            mView.Dispose();
            foreach (string file in mFiles)
                File.Delete(file);
            mFiles.Clear();
        }

        [Test]
        public void Start_ShowsWelcome_OkStartsNewProject_AndKeepsTheChoice()
        {
            bool projectOpen = false;
            // MainView is answered like a dialog because Activate does not return until it has
            // been shown and answered. The welcome dialog comes first, and its answer sends the
            // user on to the main window, which then holds a project view. Exit through the menu
            // closes the main window, and the IsDisposed check below confirms that.
            Answering(() => MainController.Instance.Activate(),
                Dialog<WelcomeDialog>(d => { d.ShowNextTime = false; Click(d, "OK"); }),
                Dialog<MainView>(v => { projectOpen = v.WorkspacePlacement.ChildView is ProjectView; Menu("mnuExit"); }));

            Assert.That(projectOpen, Is.True);
            Assert.That(mView.IsDisposed, Is.True);
            // The unticked welcome choice reached the settings file, so a fresh Load reads it
            // back.
            Assert.That(UserSettings.Load().ShowWelcomeWindow, Is.False);
        }

        [Test]
        public void New_OpensProjectWindowAtGeneralStep()
        {
            // Shown modelessly, so menu commands return at once without an Answering timer.
            mView.Show();
            Menu("mnuNew");

            ProjectView pv = Project();
            Assert.That(pv.StepsPanelPlacement.ChildView, Is.InstanceOf<StepPanelView>());
            Assert.That(pv.WorkspacePlacement.ChildView, Is.InstanceOf<GeneralStepView>());
            Assert.That(pv.WorkspacePlacement.ChildView.ViewControl.Visible, Is.True);
            Assert.That(Steps().SelectedStep, Is.EqualTo(0));
            // Previous, Next, Finish and Cancel, in that order: on the unfilled first step only
            // Cancel is enabled.
            Assert.That(new[] { "btnPrevious", "btnNext", "btnFinish", "btnCancel" }.Select(n => Find<Button>(pv, n).Enabled),
                Is.EqualTo(new[] { false, false, false, true }));

            // A second New closes the project window it replaces.
            Menu("mnuNew");
            Assert.That(Project(), Is.Not.SameAs(pv));
            // The replaced project window is hidden rather than left beside the new one.
            Assert.That(pv.Visible, Is.False);
        }

        [Test]
        public void Open_ProjectFileOpensInCustomFlow_OtherFileGivesErrorDialog()
        {
            // The file is written through the engine directly, so only the load path of the Open
            // command is exercised. The first platform is set so that SaveProject accepts the
            // project.
            IStrategyWizard wizard = FXSWCore.StrategyWizard.CreateStrategyWizard(CultureInfo.InvariantCulture);
            IStrategyProject project = wizard.NewProject();
            project.Name = "Opened";
            project.TargetPlatformID = wizard.AvailablePlatforms.First().PlatformAdapterID;
            string file = TempFile();
            Assert.That(wizard.SaveProject(project, file), Is.True);
            string bad = TempFile();
            // Content that is not a project file, used for the error path below.
            File.WriteAllText(bad, "not a project");
            mView.Show();

            Answering(() => Menu("mnuOpen"), FileName(file));
            Assert.That(((IGeneralStepView)Project().WorkspacePlacement.ChildView).StrategyName, Is.EqualTo("Opened"));
            // The custom flow lets the user go straight to the last step.
            Find<Button>(Steps(), "btnCodeGeneration").PerformClick();
            Assert.That(Project().WorkspacePlacement.ChildView, Is.InstanceOf<CodegenerationStepView>());

            // The file dialog is answered first and then the error box. Captions are collected in
            // answer order, so the last one is the error box's caption.
            List<string> seen = Answering(() => Menu("mnuOpen"), FileName(bad), Box("OK"));
            Assert.That(seen.Last(), Is.EqualTo(Resources.STR_ERROR));
        }

        [Test]
        public void SaveAs_WritesProjectFile_InvalidProjectIsRefused()
        {
            string file = TempFile();
            mView.Show();
            Menu("mnuNew");

            // A new project has no platform yet, so it is not valid.
            List<string> seen = Answering(() => Menu("mnuSaveAs"), Box("OK"));
            // Because the only caption seen is the warning, no save dialog followed the refusal.
            Assert.That(seen, Is.EqualTo(new[] { Resources.STR_WARNING }));

            FillGeneralStep("Saved");
            Answering(() => Menu("mnuSaveAs"), FileName(file));
            IStrategyWizard wizard = FXSWCore.StrategyWizard.CreateStrategyWizard(CultureInfo.InvariantCulture);
            Assert.That(wizard.LoadProject(file).Name, Is.EqualTo("Saved"));

            // Saving over an existing file leaves no temporary copy of it behind. (The overwrite
            // question, which a user answers with Yes, is turned off.)
            string marker = Guid.NewGuid().ToString("N");
            // The marker string lets any leftover copy of the overwritten file be told apart from
            // unrelated temp files.
            File.WriteAllText(file, marker);
            ((SaveFileDialog)typeof(MainController).GetField("mSaveDlg", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(MainController.Instance)).OverwritePrompt = false;
            Answering(() => Menu("mnuSaveAs"), FileName(file));
            Assert.That(wizard.LoadProject(file).Name, Is.EqualTo("Saved"));
            // "tmp*.tmp" is the name pattern of Path.GetTempFileName. A file of that kind still
            // holding the marker would be a copy of the old file left behind by the save.
            Assert.That(Directory.GetFiles(Path.GetTempPath(), "tmp*.tmp").Where(f => File.Exists(f) && File.ReadAllText(f) == marker), Is.Empty);
        }

        [Test]
        public void Options_SavesEmailAndWelcomeChoice_AndSetsWizardOption()
        {
            Answering(() => Menu("mnuOptions"),
                Dialog<OptionsDialog>(d => { d.Email = "me@example.com"; d.ShowWelcome = false; Click(d, "OK"); }));

            UserSettings us = UserSettings.Load();
            Assert.That(us.Email, Is.EqualTo("me@example.com"));
            Assert.That(us.ShowWelcomeWindow, Is.False);
            // The new email reaches the running controller's wizard options as well as the
            // settings file.
            Assert.That(MainController.Instance.UserOptions.GetByID(WizardOptions.EmailAddress).Value, Is.EqualTo("me@example.com"));

            // A settings file that cannot be written is reported, not taken as saved.
            File.Delete(msSettings);
            // A directory with the settings file's name makes every write to that path fail.
            Directory.CreateDirectory(msSettings);
            try
            {
                // OK is pressed on the unchanged dialog, and the failed save shows an error box
                // that is answered next.
                List<string> seen = Answering(() => Menu("mnuOptions"), Dialog<OptionsDialog>(d => Click(d, "OK")), Box("OK"));
                Assert.That(seen.Last(), Is.EqualTo(Resources.STR_ERROR));
            }
            finally
            {
                // The directory is removed even when the assertion fails; otherwise
                // RestoreUserSettings could not write the file back.
                Directory.Delete(msSettings);
            }
        }

        [Test]
        public void About_OpensAndCloses()
        {
            List<string> seen = Answering(() => Menu("mnuAbout"), Dialog<AboutBoxDialog>(d => Click(d, "OK")));

            Assert.That(seen.Count, Is.EqualTo(1));
            // After OK, no visible About box remains among the open forms.
            Assert.That(Application.OpenForms.Cast<Form>().Count(f => f.Visible && f is AboutBoxDialog), Is.Zero);
        }

        [Test]
        public void Exit_AsksToSaveUnsavedChangesFirst()
        {
            mView.Show();
            Menu("mnuNew");
            FillGeneralStep("Changed");

            // Closing the window from its title bar is the same command.
            List<string> seen = Answering(() => { mView.Close(); Application.DoEvents(); }, Box("No"));

            // "No" discards the change; the confirmation was the only box shown, and the window
            // still went on to close.
            Assert.That(seen, Is.EqualTo(new[] { Resources.STR_CONFIRMATION }));
            Assert.That(mView.IsDisposed, Is.True);
        }

        [Test]
        public void WizardFrame_MovesAsTheEngineAllows_MarksInvalidSteps_CancelAsksWhenChanged()
        {
            mView.Show();
            Menu("mnuNew");
            ProjectView pv = Project();
            StepPanelView steps = Steps();
            // errProvider is a private ErrorProvider of the step panel, read through reflection to
            // see the error mark set on each step button.
            ErrorProvider marks = (ErrorProvider)typeof(StepPanelView)
                .GetField("errProvider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(steps);
            // On the untouched project the General step carries the invalid-step mark, and
            // Instruments cannot be reached yet.
            Assert.That(marks.GetError(Find<Button>(steps, "btnGeneral")), Is.EqualTo(Resources.ERR_STEP_INVALID));
            Assert.That(Find<Button>(steps, "btnInstruments").Enabled, Is.False);

            FillGeneralStep("Wizard");
            Assert.That(marks.GetError(Find<Button>(steps, "btnGeneral")), Is.Empty);
            Find<Button>(pv, "btnNext").PerformClick();
            Assert.That(pv.WorkspacePlacement.ChildView, Is.InstanceOf<InstrumentsStepView>());
            Assert.That(steps.SelectedStep, Is.EqualTo(1));
            // After one move the step after Instruments is still disabled, because Instruments has
            // not been filled.
            Assert.That(Find<Button>(steps, "btnTimeframes").Enabled, Is.False);

            Find<Button>(pv, "btnPrevious").PerformClick();
            Assert.That(pv.WorkspacePlacement.ChildView, Is.InstanceOf<GeneralStepView>());
            Find<Button>(steps, "btnInstruments").PerformClick();
            Assert.That(pv.WorkspacePlacement.ChildView, Is.InstanceOf<InstrumentsStepView>());

            // "No" keeps the project window in place, and "Yes" then closes it, leaving the main
            // workspace empty.
            Answering(() => Find<Button>(pv, "btnCancel").PerformClick(), Box("No"));
            Assert.That(mView.WorkspacePlacement.ChildView, Is.SameAs(pv));
            Answering(() => Find<Button>(pv, "btnCancel").PerformClick(), Box("Yes"));
            Assert.That(mView.WorkspacePlacement.HasChildView(), Is.False);
        }

        [Test]
        public void WizardEngine_FirstMoveNextReportsTheStepLeft()
        {
            // A name and a platform make the first step valid, so the first MoveNext is allowed.
            IStrategyProject project = FXSWCore.StrategyWizard.CreateStrategyWizard().NewProject();
            project.Name = "Moved";
            project.TargetPlatformID = MainController.Instance.AvailablePlatforms.First().PlatformAdapterID;
            // The controller gets a throwaway view and panel; only its steps are used here.
            ProjectController steps = new ProjectController(new ProjectView(), new ChildViewPlacement(new Panel()), project, WizardMode.StraightFlow);
            WizardEngine engine = new WizardEngine(steps, WizardMode.StraightFlow);
            WizardStateChangedEventArgs change = null;
            // Keeps the arguments of the most recent state change only.
            engine.WizardStateChanged += (s, e) => change = e;

            Assert.That(engine.MoveNext(), Is.True);
            // PreviousStep is the step that was left, the first one, and not the step that was
            // entered.
            Assert.That(change.PreviousStep, Is.SameAs(steps.GetStepByID(steps.GetFirstStepID())));
        }

        [Test]
        public void CommandsManager_UnboundOrDisposedComboFiresNoMore_MenuItemTakesStateAndText()
        {
            int fired = 0;
            ViewCommandsManager<MainViewCommands> manager = new ViewCommandsManager<MainViewCommands>();
            manager.AddCommand(MainViewCommands.New, (s, e) => fired++);
            ToolStripComboBox combo = new ToolStripComboBox();
            MenuItem item = new MenuItem("New");
            // One command bound to two kinds of control: the combo fires the command, and the menu
            // item takes its state and text.
            manager.AssociateControlWithCommand(MainViewCommands.New, combo);
            manager.AssociateControlWithCommand(MainViewCommands.New, item);

            manager.SetupCommandState(MainViewCommands.New, ViewCommandStates.Disabled);
            manager.SetupCommandText(MainViewCommands.New, "Renamed");
            Assert.That(new object[] { item.Enabled, item.Text }, Is.EqualTo(new object[] { false, "Renamed" }));
            // A value outside the enum, 99, is refused with an exception that names the "state"
            // parameter.
            Assert.That(Assert.Throws<ArgumentOutOfRangeException>(() => manager.SetupCommandState(MainViewCommands.New, (ViewCommandStates)99)).ParamName,
                Is.EqualTo("state"));

            PressEnterAndValidate(combo);
            // Enter and Validated each fire the command once, so one call of the helper brings the
            // count from 0 to 2.
            Assert.That(fired, Is.EqualTo(2));
            manager.DeassociateControlWithCommand(MainViewCommands.New, combo);
            PressEnterAndValidate(combo);
            Assert.That(fired, Is.EqualTo(2), "unbound");

            manager.AssociateControlWithCommand(MainViewCommands.New, combo);
            // Disposing the manager unhooks the combo it is still bound to, so the count stays at
            // 2.
            manager.Dispose();
            PressEnterAndValidate(combo);
            Assert.That(fired, Is.EqualTo(2), "disposed");
        }

        #region Helpers

        private static void PressEnterAndValidate(ToolStripComboBox combo)
        {
            // OnKeyPress and OnValidated are protected, so they are invoked through reflection to
            // raise the combo's events without a real keyboard or focus change. '\r' is the
            // character that Enter produces.
            typeof(ToolStripControlHost).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { new KeyPressEventArgs('\r') });
            typeof(ToolStripControlHost).GetMethod("OnValidated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
        }

        private string TempFile()
        {
            // The "N" Guid format gives 32 hex digits with no dashes, which keeps names unique
            // across tests; the path is recorded for deletion before it is returned.
            mFiles.Add(Path.Combine(Path.GetTempPath(), "fxsw-program-" + Guid.NewGuid().ToString("N") + ".fxswproj"));
            return mFiles.Last();
        }

        private ProjectView Project()
        {
            // The cast throws when the workspace holds no project view, which makes a test fail at
            // the point where it expected one.
            return (ProjectView)mView.WorkspacePlacement.ChildView;
        }

        private StepPanelView Steps()
        {
            return (StepPanelView)Project().StepsPanelPlacement.ChildView;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches every level below the parent; Single throws unless exactly one control has
            // the name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private void Menu(string name)
        {
            // Only the items inside the top-level menus are searched, which is where these
            // commands live.
            mView.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>())
                .Single(i => i.Name == name).PerformClick();
        }

        private static void Click(Control parent, string text)
        {
            // '&' marks a mnemonic letter, so it is removed to let "OK" match "&OK".
            AllControls(parent).OfType<Button>().Single(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            // Each child is yielded before its own children, so buttons are found in depth-first
            // order.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                    yield return grandChild;
            }
        }

        /// <summary>
        /// Types a name and picks the first platform in the General step, as a user does.
        /// </summary>
        private void FillGeneralStep(string name)
        {
            // Assumes that the workspace is showing the General step.
            Control general = Project().WorkspacePlacement.ChildView.ViewControl;
            Find<TextBox>(general, "txtName").Text = name;
            Find<ComboBox>(general, "cmbPlatform").SelectedIndex = 0;
        }

        /// <summary>
        /// An answer to a modal window: false when the window on top is not the one it answers.
        /// </summary>
        private delegate bool Answer(Form form);

        private static Answer Dialog<T>(Action<T> act) where T : Form
        {
            return form =>
            {
                // Returning false leaves this answer queued, so it waits for the right window.
                if (!(form is T))
                    return false;
                act((T)form);
                return true;
            };
        }

        /// <summary>
        /// Presses a button of the message box that DialogService shows.
        /// </summary>
        private static Answer Box(string button)
        {
            return form =>
            {
                // The message box is recognised by its type name.
                if (!form.GetType().Name.Contains("MessageBox"))
                    return false;
                Click(form, button);
                return true;
            };
        }

        /// <summary>
        /// Types the file name into the open or save dialog and presses its Open or Save button.
        /// </summary>
        private static Answer FileName(string path)
        {
            return form =>
            {
                if (form.GetType().Name != "DialogForm")
                {
                    // Mono's file dialog may first say in a message box that its start folder
                    // (e.g. ~/Desktop) does not exist.
                    if (Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.GetType().Name == "DialogForm"))
                        Box("OK")(form);
                    return false;
                }
                // The first editable drop-down is the file name field.
                AllControls(form).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                AllControls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save").PerformClick();
                return true;
            };
        }

        /// <summary>
        /// Runs the action while a timer answers, in order, the windows it opens; returns their
        /// captions. After 30 seconds the windows still open are closed, so a test fails instead
        /// of hanging.
        /// </summary>
        private static List<string> Answering(Action action, params Answer[] answers)
        {
            // Answers are used strictly in order; each one is dequeued only when it accepts the
            // window on top.
            Queue<Answer> pending = new Queue<Answer>(answers);
            List<string> seen = new List<string>();
            // The form answered last; no new answer is tried while it is still showing.
            Form last = null;
            int start = Environment.TickCount;
            bool timedOut = false;
            // A WinForms timer ticks through the message queue on this thread. Its ticks therefore
            // still run while the action is blocked inside a modal window's message loop.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    if (Environment.TickCount - start > 30000)
                    {
                        timedOut = true;
                        // Newest forms are disposed first, so a modal window goes before the one
                        // that owns it.
                        foreach (Form open in Application.OpenForms.Cast<Form>().Reverse().ToList())
                            open.Dispose();
                        return;
                    }
                    // Waiting for the answered window to close keeps one window from being
                    // answered twice, for example by a later Box answer.
                    if (last != null && last.Visible && !last.IsDisposed)
                        return;
                    // OpenForms lists forms in the order they opened, so the last visible one is
                    // on top.
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    // The caption is read before the answer runs, because pressing a button may
                    // close the form.
                    string caption = top == null ? null : top.Text;
                    if (pending.Count == 0 || top == null || !pending.Peek()(top))
                        return;
                    pending.Dequeue();
                    seen.Add(caption);
                    last = top;
                };
                timer.Start();
                action();
            }
            Assert.That(timedOut, Is.False, "a window was left open");
            // A leftover answer means an expected window never opened.
            Assert.That(pending, Is.Empty, "windows that did not open: " + pending.Count);
            return seen;
        }

        #endregion
    }
}
