/*
 * Drives the Expressions step and FormulaDialog through their real controls, answering modal
 * dialogs with IndicatorsStepTests' handlers. It checks stored formulas, validation messages, term
 * insertion at the caret and call tips. SetUp takes a fresh project with a bar and a tick source
 * from IndicatorsStepTests.NewProject and keeps only the bar source. Write and ClickItem are the
 * user-like actions the dialogs need: typing a formula and pressing OK, and a list click raised
 * through Control's protected OnClick.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using ScintillaNet;
using Zalsatix.StrategyWizard.Controllers;
using Zalsatix.StrategyWizard.Dialogs;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Views;

namespace Zalsatix.StrategyWizard.Tests
{
    /// <summary>
    /// The Expressions step through its controller and view, and FormulaDialog's validation and
    /// term insertion, with the dialogs driven as a user drives them. Needs a display (xvfb-run).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class FormulaEditorTests
    {
        private IStrategyProject mProject;
        private IDataSourceDefinition mBars;

        [SetUp]
        public void SetUp()
        {
            IDataSourceDefinition ticks;
            // The tick source is not used in these tests.
            mProject = IndicatorsStepTests.NewProject(out mBars, out ticks);
        }

        /// <summary>
        /// A FormulaDialog handler that writes the text and presses OK.
        /// </summary>
        private static Action<Form> Write(string sFormula)
        {
            return f =>
            {
                // Each handler answers one dialog: it sets the editor's text, then presses OK.
                IndicatorsStepTests.Find<Scintilla>(f, "sciFormula").Text = sFormula;
                IndicatorsStepTests.Click(f, "btnOK");
            };
        }

        /// <summary>
        /// Clicks the list item with the given text, as the user does (the lists act on a click).
        /// </summary>
        private static void ClickItem(Form dlg, string sList, string sItem)
        {
            ListView lvw = IndicatorsStepTests.Find<ListView>(dlg, sList);
            // The item is selected first, so the click handler sees it.
            lvw.Items.Cast<ListViewItem>().First(i => i.Text == sItem).Selected = true;
            // OnClick is protected on Control, so reflection is needed to raise the click.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lvw, new object[] { EventArgs.Empty });
        }

        [Test]
        public void Step_AddsAnExpressionWrittenInTheDialog_AsksBeforeOKWithAnInvalidOneAndBeforeRemovingAUsedOne()
        {
            ExpressionsStepView view = new ExpressionsStepView(mProject, mProject.Expressions);
            ExpressionsStepController step = new ExpressionsStepController(mProject, view, "e", "Expressions", new ChildViewPlacement(new Panel()));
            step.Activate();

            IndicatorsStepTests.Click(view, "btnAdd");
            IndicatorsStepTests.Find<TextBox>(view, "txtName").Text = "Signal";
            IndicatorsStepTests.Find<ComboBox>(view, "cmbChoice").SelectedIndex = 0;
            // btnOpen shows the FormulaDialog, and Write types the formula and presses OK.
            IndicatorsStepTests.WithDialogs(() => IndicatorsStepTests.Click(view, "btnOpen"), Write("EUR_USD_Hour.close( 1 ) > 1.5"));
            IExpressionDefinition def = (IExpressionDefinition)mProject.Expressions.GetByIndex(0);
            // The new expression takes its calculation timeframe from the bar source.
            Assert.AreSame(mBars.TimeframeDefinition, def.CalculationTimeframe);
            Assert.AreEqual(def.Formula.AsString(), IndicatorsStepTests.Find<TextBox>(view, "txtSummary").Text);
            Assert.IsTrue(def.Formula.IsValid);
            Assert.IsTrue(step.IsValid());

            IStrategyWizard wizard = FXSWCore.StrategyWizard.CreateStrategyWizard();
            // Saving and reloading the project must give back the same formula text.
            string sFile = System.IO.Path.GetTempFileName();
            Assert.IsTrue(wizard.SaveProject(mProject, sFile));
            Assert.AreEqual(def.Formula.AsString(), ((IExpressionDefinition)wizard.LoadProject(sFile).Expressions.GetByName("Signal")).Formula.AsString());
            System.IO.File.Delete(sFile);

            // An activation point now uses Signal, so removing the expression asks first;
            // answering No keeps it.
            IActivationPointDefinition point = mProject.ActivationPoints.Create();
            Assert.IsTrue(point.Condition.TryParse("Signal"));
            mProject.ActivationPoints.Add(point);
            IndicatorsStepTests.WithDialogs(() => IndicatorsStepTests.Click(view, "btnRemove"), IndicatorsStepTests.Answer(false));
            Assert.AreEqual(1, mProject.Expressions.Count);

            // The unbalanced "(1+2" makes OK ask first; answering Yes stores it anyway, which
            // leaves both the expression and the step invalid.
            IndicatorsStepTests.WithDialogs(() => IndicatorsStepTests.Click(view, "btnOpen"), Write("(1+2"), IndicatorsStepTests.Answer(true));
            Assert.IsFalse(def.Formula.IsValid);
            Assert.IsFalse(step.IsValid());
        }

        [Test]
        public void Dialog_ValidatesWithTheParsersPosition_AndInsertsTermsAtTheCaret()
        {
            IIndicatorDefinition fast = mProject.Indicators.Create();
            fast.Name = "Fast";
            fast.Datasource = mBars;
            fast.PlatformIndicatorConfiguration = fast.CreatePlatformIndicatorConfiguration(MainController.Instance.AvailablePlatforms.First().AvailableIndicators.GetByID("MVA"));
            mProject.Indicators.Add(fast);
            FormulaDialog dlg = new FormulaDialog(mProject.Expressions.Create().Formula, mProject, true);
            // The dialog is shown without a modal loop, so its controls can be set directly.
            dlg.Show();
            Scintilla sci = IndicatorsStepTests.Find<Scintilla>(dlg, "sciFormula");
            TextBox txtInfo = IndicatorsStepTests.Find<TextBox>(dlg, "txtInfo");

            sci.Text = "(1+2";
            IndicatorsStepTests.Click(dlg, "btnValidate");
            // The parser's message gives the position of the error.
            StringAssert.Contains("at pos", txtInfo.Text);
            sci.Text = "1+2";
            IndicatorsStepTests.Click(dlg, "btnValidate");
            Assert.AreEqual(Resources.STR_FORMULA_OK, txtInfo.Text);

            // The caret sits between "<" and " .and."; each insertion lands there and moves it on.
            sci.Text = "1 < .and. true";
            // Offset 4 counts '1', ' ', '<' and ' ', so the terms go in right before ".and.". This
            // is why the expected text has no space before it.
            sci.Selection.Start = 4;
            // The click opens a dialog; pressing its Insert button puts the offered term at the
            // caret.
            IndicatorsStepTests.WithDialogs(() => ClickItem(dlg, "lvwDataSources", mBars.Name), f => IndicatorsStepTests.Click(f, "btnInsert"));
            // Typing at the current selection shows the caret has moved past the term just
            // inserted.
            sci.Selection.Text = " + ";
            IndicatorsStepTests.WithDialogs(() => ClickItem(dlg, "lvwIndicators", "Fast"), f => IndicatorsStepTests.Click(f, "btnInsert"));
            sci.Selection.Text = " + ";
            IndicatorsStepTests.WithDialogs(() => ClickItem(dlg, "lvwFunctions", "math.abs"), f => IndicatorsStepTests.Click(f, "btnInsert"));
            Assert.AreEqual("1 < EUR_USD_Hour.close( 0 ) + Fast( 0 ) + math.abs( 0.0 ).and. true", sci.Text);

            // Typing a function name and "(" shows its call tip.
            sci.Text = "math.abs";
            sci.Selection.Start = sci.Text.Length;
            // The key press is raised by reflection before "(" is typed as text, as a real
            // keystroke would be.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sci, new object[] { new KeyPressEventArgs('(') });
            sci.Selection.Text = "(";
            Assert.IsTrue(sci.CallTip.IsActive);
            StringAssert.StartsWith("math.abs(", sci.CallTip.Text);
            // The dialog was shown without a modal loop, so it is disposed here.
            dlg.Dispose();
        }

        /// <summary>
        /// The call tip names the function whose brackets hold the caret; with none, there is no tip.
        /// </summary>
        [TestCase("math.abs()", 9, "math.abs(")]
        [TestCase("F(1", 2, "F(period)")]
        [TestCase("1 + F(1", 6, "F(period)")]
        [TestCase("(1+2", 0, null)]
        [TestCase(" F(1)", 0, null)]
        public void CallTips_NameTheFunctionAroundTheCaret(string sText, int iPos, string sTip)
        {
            IIndicatorDefinition f = mProject.Indicators.Create();
            f.Name = "F";
            f.Datasource = mBars;
            f.PlatformIndicatorConfiguration = f.CreatePlatformIndicatorConfiguration(MainController.Instance.AvailablePlatforms.First().AvailableIndicators.GetByID("MVA"));
            mProject.Indicators.Add(f);
            // F is an MVA indicator in this project, and its tip reads F(period).
            CallTipsGenerator generator = new CallTipsGenerator(mProject.Expressions.Create().Formula, new CallTipsGenerator.FormulaWordExtractor());
            // iPos is the caret offset. In "F(1" at 2 the caret is inside F's bracket, so F's tip
            // is returned. In "(1+2" and " F(1)" at 0 the caret stands before any bracket, so
            // there is no tip.
            System.Collections.Generic.List<TipInfo> tips = generator.GetCallTip(sText, iPos);
            // When no tip is expected, either a null or an empty list passes.
            if (sTip == null)
                Assert.IsTrue(tips == null || tips.Count == 0);
            else
                StringAssert.StartsWith(sTip, tips.Single().TipText);
        }
    }
}
