/*
 * Drives the Activation points step and ActionsDialog through their real WinForms controls,
 * looking each control up by name, against a fresh project built before every test. The fixture's
 * one-time setup ensures the shared MainController exists. Each test's setup then builds the
 * project from it, with two instruments, one H1 timeframe, one data source per instrument and two
 * parameters. Clicks that open a modal form (a Yes/No confirmation or the action type picker) run
 * inside WithModals, whose timer answers the form while the click is still blocked in it. The
 * actions a point ends up with are turned into strings by Describe and compared as unordered
 * lists, so tests check content without depending on the order of the point's actions.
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
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Utils;
using Zalsatix.StrategyWizard.Views;
using Zalsatix.StrategyWizard.Views.ValueView;

namespace Zalsatix.StrategyWizard.Tests
{
    /// <summary>
    /// The Activation points step through its controller and view, and the actions of a point
    /// through ActionsDialog with its item views. Needs a display (xvfb-run).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ActivationPointsTests
    {
        private IStrategyProject mProject;
        private IInstrumentDefinition mEurUsd;
        private IInstrumentDefinition mGbpUsd;
        private ITimeframeDefinition mH1;
        private ICustomParameter mLots;
        private ICustomParameter mDistance;

        [OneTimeSetUp]
        public void InitMainController()
        {
            // MainController is a static instance shared with other fixtures, so it is created
            // only if no earlier fixture did; NewProject reads its platform list, so it must exist
            // before any SetUp runs.
            if (MainController.Instance == null)
                MainController.Initialize(new MainView());
        }

        /// <summary>
        /// A project with a platform, two instruments on H1 data sources and an integer and a
        /// double parameter.
        /// </summary>
        [SetUp]
        public void NewProject()
        {
            // A new wizard and project per test, so points and actions added by one test never
            // reach the next.
            mProject = FXSWCore.StrategyWizard.CreateStrategyWizard().NewProject();
            // The project targets whichever platform MainController lists first.
            mProject.TargetPlatformID = MainController.Instance.AvailablePlatforms.First().PlatformAdapterID;
            // Names without a slash are what Describe prints (e.g. "EURUSD"); the slashed form is
            // the platform's instrument ID.
            mEurUsd = AddInstrument("EURUSD", "EUR/USD");
            mGbpUsd = AddInstrument("GBPUSD", "GBP/USD");
            mH1 = mProject.Timeframes.Create();
            mH1.Name = "H1";
            mH1.PlatformTimeframeID = "H1";
            mProject.Timeframes.Add(mH1);
            // One data source per instrument, both on H1, named "EURUSD_H1" and "GBPUSD_H1".
            foreach (IInstrumentDefinition instrument in new[] { mEurUsd, mGbpUsd })
            {
                IDataSourceDefinition source = mProject.DataSources.Create();
                source.Name = instrument.Name + "_H1";
                source.InstrumentDefinition = instrument;
                source.TimeframeDefinition = mH1;
                mProject.DataSources.Add(source);
            }
            // Lots is referenced by the "Lots > 0" conditions and chosen as an order amount;
            // Distance, a double, is chosen as a stop distance in the dialog test.
            mLots = AddParameter("Lots", PlatformValueTypes.Integer);
            mDistance = AddParameter("Distance", PlatformValueTypes.Double);
        }

        #region Helpers

        /// <summary>
        /// Sets name and platform ID, adds the instrument to the project, and returns it so tests
        /// can select the same object in the views.
        /// </summary>
        private IInstrumentDefinition AddInstrument(string sName, string sPlatformID)
        {
            IInstrumentDefinition def = mProject.Instruments.Create();
            def.Name = sName;
            def.PlatformInstrumentID = sPlatformID;
            mProject.Instruments.Add(def);
            return def;
        }

        private ICustomParameter AddParameter(string sName, PlatformValueTypes type)
        {
            ICustomParameter def = mProject.CustomParameters.Create();
            def.Name = sName;
            def.ValueType = type;
            mProject.CustomParameters.Add(def);
            return def;
        }

        /// <summary>
        /// A ready point with name, H1 timeframe and the condition "Lots &gt; 0" but no actions;
        /// the condition names the Lots parameter, so this only parses after NewProject added it,
        /// and the assert stops the test early if it does not.
        /// </summary>
        private IActivationPointDefinition AddPoint()
        {
            IActivationPointDefinition point = mProject.ActivationPoints.Create();
            point.Name = "Entry";
            point.EventPeriodTimeframe = mH1;
            Assert.IsTrue(point.Condition.TryParse("Lots > 0"));
            mProject.ActivationPoints.Add(point);
            return point;
        }

        internal static T Find<T>(Control root, string sName) where T : Control
        {
            // Searches all descendants, not just direct children; First throws when no control has
            // the name, and the cast throws when the found control is of another type.
            return (T)root.Controls.Find(sName, true).First();
        }

        /// <summary>
        /// The rows of the given kind in the dialog's list, in display order.
        /// </summary>
        private static List<T> Rows<T>(Control root) where T : Control
        {
            // Depth-first in Controls order; the recursion only enters controls that are not T, so
            // a T nested inside another T is not collected.
            List<T> rows = new List<T>();
            foreach (Control child in root.Controls)
            {
                if (child is T)
                    rows.Add((T)child);
                else
                    rows.AddRange(Rows<T>(child));
            }
            return rows;
        }

        /// <summary>
        /// Runs the action while a timer hands each modal form that comes up to handle, and
        /// gives the number of forms handled.
        /// </summary>
        internal static int WithModals(Action<Form> handle, Action action)
        {
            // A form stays open until its handler's click is processed, so later ticks would see
            // it again; this list keeps each form from being handled twice, and its size is the
            // result.
            List<Form> handled = new List<Form>();
            // A System.Windows.Forms.Timer ticks on the UI thread from the message loop, which a
            // modal form keeps pumping, so ticks run while action is still inside the call that
            // opened the form.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                // The most recently opened unhandled modal form; a dialog opened with Show, like
                // ActionsDialog here, is not modal and is never picked.
                Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !handled.Contains(f));
                if (modal != null)
                {
                    handled.Add(modal);
                    handle(modal);
                }
            };
            timer.Start();
            // If handle leaves its form open, action never returns and the test hangs; if no modal
            // appears, action returns and the count is 0.
            action();
            timer.Stop();
            return handled.Count;
        }

        /// <summary>
        /// Clicks the button with the given text in a message box.
        /// </summary>
        internal static void Click(Form form, string sText)
        {
            // Mnemonic ampersands are stripped so "&Yes" matches "Yes"; only the form's direct
            // child buttons are searched, and First throws if none matches.
            form.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == sText).PerformClick();
        }

        /// <summary>
        /// Clicks the list's Add button and picks the type in SelectActionTypeDialog.
        /// </summary>
        private static void AddAction(ActionsDialog dlg, ActionTypes type)
        {
            // Exactly one modal must appear per Add click; the index cast at the combo depends on
            // the ordering stated below.
            Assert.AreEqual(1, WithModals(delegate(Form select)
            {
                Assert.IsInstanceOf<SelectActionTypeDialog>(select);
                // The dialog lists the types in the order of their values.
                Find<ComboBox>(select, "cmbActionType").SelectedIndex = (int)type;
                Find<Button>(select, "btnOK").PerformClick();
            }, () => Find<Button>(dlg, "btnAdd").PerformClick()));
        }

        /// <summary>
        /// The type and fields of an action, so that actions can be compared whatever their kind.
        /// </summary>
        private static string Describe(IAction action)
        {
            // An action matching several interfaces gets each part in turn, e.g. an open position
            // gives type, then instrument and side, then amount, stop, limit and trailing:
            // "OpenPosition EURUSD Sell 3 20 40 True". A field taken from a parameter prints the
            // parameter's name instead of a number, e.g. "Lots".
            string s = action.Type.ToString();
            if (action is ICreateOrderAction)
                s += " " + ((ICreateOrderAction)action).Instrument.Name + " " + ((ICreateOrderAction)action).OrderSide;
            if (action is IOpenPositionAction)
            {
                IOpenPositionAction open = (IOpenPositionAction)action;
                s += string.Format(" {0} {1} {2} {3}",
                    open.Volume.IsValue ? open.Volume.Value.ToString() : open.Volume.Entity.Name,
                    open.Stop.IsValue ? open.Stop.Value.ToString() : open.Stop.Entity.Name,
                    open.Limit.IsValue ? open.Limit.Value.ToString() : open.Limit.Entity.Name,
                    open.IsTrailingStop);
            }
            if (action is IShowAlertAction)
                s += " " + ((IShowAlertAction)action).Instrument.Name + " " + ((IShowAlertAction)action).Message + " " + ((IShowAlertAction)action).AllowUserToStop;
            if (action is IPlaySoundAction)
                s += " " + ((IPlaySoundAction)action).SoundFileOption;
            if (action is ISendEmailAction)
                s += " " + ((ISendEmailAction)action).Subject + " " + ((ISendEmailAction)action).Message;
            return s;
        }

        private List<string> DescribeAll(IActivationPointDefinition point)
        {
            // One string per action; tests compare these with AreEquivalent, so the order of the
            // point's actions does not matter.
            return point.Actions.Cast<IAction>().Select(Describe).ToList();
        }

        #endregion

        [Test]
        public void Step_AddsAPointThatIsValidWithTimeframeConditionAndAction_AndAsksBeforeRemoving()
        {
            // The view edits the project's own point collection; the controller is placed into a
            // throwaway Panel.
            ActivationPointsStepView view = new ActivationPointsStepView(mProject, mProject.ActivationPoints);
            ActivationPointsStepController step = new ActivationPointsStepController(mProject, view, "ap", "Points", new ChildViewPlacement(new Panel()));
            int changes = 0;
            // Counts step data notifications so the assert below can check how many the edits
            // raised.
            step.OnStepDataChanged += delegate { changes++; };
            step.Activate();
            Assert.IsFalse(step.IsValid(), "no point yet");

            Find<Button>(view, "btnAdd").PerformClick();
            Assert.AreEqual(1, mProject.ActivationPoints.Count);
            IActivationPointDefinition point = (IActivationPointDefinition)mProject.ActivationPoints.GetByIndex(0);
            // Edits in the view write straight into the point, with no OK step, as the next
            // asserts check.
            Find<TextBox>(view, "txtName").Text = "Entry";
            // Index 0 is H1, the project's only timeframe.
            Find<ComboBox>(view, "cmbTimeframe").SelectedIndex = 0;
            Assert.AreEqual("Entry", point.Name);
            Assert.AreSame(mH1, point.EventPeriodTimeframe);
            Assert.IsFalse(step.IsValid(), "no condition and no action");

            // The condition and action are set on the model, not through the view, and IsValid
            // then turns true, so validity is read from the model.
            Assert.IsTrue(point.Condition.TryParse("Lots > 0"));
            IAction sound = point.Actions.Create(ActionTypes.PlaySoundSignal);
            point.Actions.Add(sound);
            Assert.IsTrue(step.IsValid());
            // Exactly three notifications since Activate; a change in which of the edits above
            // raises one breaks this count.
            Assert.AreEqual(3, changes);

            // Remove asks for confirmation in one modal form; answering No must keep the point.
            Assert.AreEqual(1, WithModals(f => Click(f, "No"), () => Find<Button>(view, "btnRemove").PerformClick()));
            Assert.AreEqual(1, mProject.ActivationPoints.Count, "No keeps the point");
            Assert.AreEqual(1, WithModals(f => Click(f, "Yes"), () => Find<Button>(view, "btnRemove").PerformClick()));
            Assert.AreEqual(0, mProject.ActivationPoints.Count);
            Assert.IsFalse(step.IsValid());
        }

        [Test]
        public void ActionsDialog_CreatesOneActionOfEachTypeWithItsFields()
        {
            IActivationPointDefinition point = AddPoint();
            using (ActionsDialog dlg = new ActionsDialog(mProject, point))
            {
                // Shown non-modally so the test can keep driving controls; one action of every
                // ActionTypes value is added, seven as the expected list below shows.
                dlg.Show();
                foreach (ActionTypes type in Enum.GetValues(typeof(ActionTypes)))
                    AddAction(dlg, type);
                Assert.IsFalse(Find<Button>(dlg, "btnOK").Enabled, "instruments and messages are missing");

                // Open position, close-buy-open-sell and close-sell-open-buy, in that order.
                List<CreateOrderActionItemView> orders = Rows<CreateOrderActionItemView>(dlg);
                Assert.AreEqual(3, orders.Count);
                foreach (CreateOrderActionItemView order in orders)
                    Find<ComboBox>(order, "cmbInstrument").SelectedItem = mEurUsd;
                // Index 1 is Sell, as "OpenPosition EURUSD Sell" below shows.
                Find<ComboBox>(orders[0], "cmbOrderSide").SelectedIndex = 1;
                Find<NumberOrComboView>(orders[0], "amountValue").Value = 3;
                Find<CheckBox>(orders[0], "chkStop").Checked = true;
                Find<NumberOrComboView>(orders[0], "stopLossValue").Value = 20;
                Find<CheckBox>(orders[0], "chkTrailing").Checked = true;
                Find<CheckBox>(orders[0], "chkLimit").Checked = true;
                Find<NumberOrComboView>(orders[0], "limitProfitValue").Value = 40;
                // The second row's side is never set, yet the expected list has CloseBuyOpenSell
                // with Sell and CloseSellOpenBuy with Buy, so the side follows the action type
                // there.
                NumberOrComboView amount = Find<NumberOrComboView>(orders[1], "amountValue");
                // Switching to combo mode makes the amount a parameter, printed as "Lots"; stop
                // and limit stay off, giving "0 0 False".
                amount.IsNumberMode = false;
                amount.SelectedItem = new ComboItem(mLots, mLots.Name);
                NumberOrComboView stop = Find<NumberOrComboView>(orders[2], "stopLossValue");
                // Stop is turned on before switching to the parameter; the untouched amount keeps
                // 1, giving "1 Distance 0 False".
                Find<CheckBox>(orders[2], "chkStop").Checked = true;
                stop.IsNumberMode = false;
                stop.SelectedItem = new ComboItem(mDistance, mDistance.Name);

                ClosePositionActionItemView close = Rows<ClosePositionActionItemView>(dlg).Single();
                Find<ComboBox>(close, "cmbInstrument").SelectedItem = mGbpUsd;
                // Expected below as "ClosePosition GBPUSD Sell".
                Find<ComboBox>(close, "cmbOrderSide").SelectedIndex = 1;

                ShowAlertActionItemView alert = Rows<ShowAlertActionItemView>(dlg).Single();
                Find<ComboBox>(alert, "cmbInstrument").SelectedItem = mEurUsd;
                Find<TextBox>(alert, "txtMessage").Text = "Crossed";
                Find<CheckBox>(alert, "chkBoxAllowStop").Checked = true;

                // Index 1 is the sound option SelectedByUserForActivationPoint in the expected
                // list.
                Find<ComboBox>(Rows<PlaySoundActionItemView>(dlg).Single(), "cmbSoundFile").SelectedIndex = 1;

                SendEmailActionItemView email = Rows<SendEmailActionItemView>(dlg).Single();
                Find<TextBox>(email, "txtSubject").Text = "Cross";
                Find<TextBox>(email, "txtMessage").Text = "EURUSD crossed";

                Assert.IsTrue(Find<Button>(dlg, "btnOK").Enabled);
                // OK writes the rows into point.Actions, which DescribeAll reads after the dialog
                // is disposed.
                Find<Button>(dlg, "btnOK").PerformClick();
            }

            CollectionAssert.AreEquivalent(new[] {
                "ShowAlertMessage EURUSD Crossed True",
                "PlaySoundSignal SelectedByUserForActivationPoint",
                "SendEmailMessage Cross EURUSD crossed",
                "OpenPosition EURUSD Sell 3 20 40 True",
                "ClosePosition GBPUSD Sell",
                "CloseBuyOpenSell EURUSD Sell Lots 0 0 False",
                "CloseSellOpenBuy EURUSD Buy 1 Distance 0 False" }, DescribeAll(point));
            // The whole point collection must validate with these actions in place.
            Assert.IsTrue(mProject.ActivationPoints.Validate());
        }

        [Test]
        public void ActionsDialog_EditingAddingAndRemovingKeepsTheOtherActions()
        {
            IActivationPointDefinition point = AddPoint();
            using (ActionsDialog dlg = new ActionsDialog(mProject, point))
            {
                dlg.Show();
                foreach (ActionTypes type in Enum.GetValues(typeof(ActionTypes)))
                    AddAction(dlg, type);
                // Every row with an instrument combo gets EURUSD; amounts and the sound file keep
                // their defaults, which OK accepts.
                foreach (ComboBox instrument in Rows<ComboBox>(dlg).Where(c => c.Name == "cmbInstrument"))
                    instrument.SelectedItem = mEurUsd;
                Find<TextBox>(Rows<ShowAlertActionItemView>(dlg).Single(), "txtMessage").Text = "Alert";
                Find<TextBox>(Rows<SendEmailActionItemView>(dlg).Single(), "txtSubject").Text = "Subject";
                Find<TextBox>(Rows<SendEmailActionItemView>(dlg).Single(), "txtMessage").Text = "Mail";
                Find<Button>(dlg, "btnOK").PerformClick();
            }
            List<string> before = DescribeAll(point);
            // One action per type, seven in all.
            Assert.AreEqual(7, before.Count);

            using (ActionsDialog dlg = new ActionsDialog(mProject, point))
            {
                dlg.Show();
                Find<TextBox>(Rows<ShowAlertActionItemView>(dlg).Single(), "txtMessage").Text = "Changed";
                // Index 1 turns the close action's side from Buy to Sell, which the expected list
                // mirrors.
                Find<ComboBox>(Rows<ClosePositionActionItemView>(dlg).Single(), "cmbOrderSide").SelectedIndex = 1;
                // The row is selected as the list's rows are, by entering it.
                PlaySoundActionItemView sound = Rows<PlaySoundActionItemView>(dlg).Single();
                sound.ViewControl.Focus();
                Find<ComboBox>(sound, "cmbSoundFile").Focus();
                // Remove deletes the selected row; the sound action is then added again with its
                // defaults, so its description matches the old one and the expected list keeps
                // that string.
                Find<Button>(dlg, "btnRemove").PerformClick();
                AddAction(dlg, ActionTypes.PlaySoundSignal);
                Find<Button>(dlg, "btnOK").PerformClick();
            }

            // Only the two edited actions change their strings, e.g. "ClosePosition EURUSD Buy"
            // becomes "ClosePosition EURUSD Sell".
            List<string> expected = before.Select(s => s
                .Replace("ShowAlertMessage EURUSD Alert", "ShowAlertMessage EURUSD Changed")
                .Replace("ClosePosition EURUSD Buy", "ClosePosition EURUSD Sell")).ToList();
            CollectionAssert.AreEquivalent(expected, DescribeAll(point));

            // Cancel leaves the point as it was.
            using (ActionsDialog dlg = new ActionsDialog(mProject, point))
            {
                dlg.Show();
                Find<TextBox>(Rows<ShowAlertActionItemView>(dlg).Single(), "txtMessage").Text = "Cancelled";
                // Cancel must drop the edit, so the actions still match the list checked after the
                // previous dialog.
                Find<Button>(dlg, "btnCancel").PerformClick();
            }
            CollectionAssert.AreEquivalent(expected, DescribeAll(point));
        }

        [Test]
        public void ActionsDialog_MissingInstrumentAmountOrMessageKeepsOkDisabled()
        {
            IActivationPointDefinition point = AddPoint();
            using (ActionsDialog dlg = new ActionsDialog(mProject, point))
            {
                dlg.Show();
                Button btnOK = Find<Button>(dlg, "btnOK");
                AddAction(dlg, ActionTypes.OpenPosition);
                CreateOrderActionItemView order = Rows<CreateOrderActionItemView>(dlg).Single();
                // With two instruments the row starts with no instrument, so OK starts disabled.
                Assert.IsTrue(order.HasErrors(), "two instruments: none is chosen for the user");
                Assert.IsFalse(btnOK.Enabled);
                Find<ComboBox>(order, "cmbInstrument").SelectedItem = mEurUsd;
                Assert.IsTrue(btnOK.Enabled);

                // An amount taken from a parameter with no parameter chosen.
                Find<NumberOrComboView>(order, "amountValue").IsNumberMode = false;
                // Parameter mode with no parameter chosen is an error in the value view itself,
                // and OK follows it.
                Assert.IsTrue(Find<NumberOrComboView>(order, "amountValue").HasError());
                Assert.IsFalse(btnOK.Enabled);
                Find<NumberOrComboView>(order, "amountValue").SelectedItem = new ComboItem(mLots, mLots.Name);
                Assert.IsTrue(btnOK.Enabled);

                AddAction(dlg, ActionTypes.ShowAlertMessage);
                ShowAlertActionItemView alert = Rows<ShowAlertActionItemView>(dlg).Single();
                Find<ComboBox>(alert, "cmbInstrument").SelectedItem = mEurUsd;
                Assert.IsFalse(btnOK.Enabled, "empty message");
                Find<TextBox>(alert, "txtMessage").Text = "Hi";
                Assert.IsTrue(btnOK.Enabled);
                // A message of only spaces counts as missing, like an empty one.
                Find<TextBox>(alert, "txtMessage").Text = " ";
                Assert.IsFalse(btnOK.Enabled, "blank message");

                // Removing the only row with errors enables OK again.
                alert.ViewControl.Focus();
                Find<TextBox>(alert, "txtMessage").Focus();
                // The alert row was selected by focus, so Remove deletes it, not the order row.
                Find<Button>(dlg, "btnRemove").PerformClick();
                Assert.IsTrue(btnOK.Enabled, "the invalid row is gone");
            }
        }
    }
}
