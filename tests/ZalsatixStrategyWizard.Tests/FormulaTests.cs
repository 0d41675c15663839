/*
 * Checks how formulas made by FormulasConstructor for a strategy project parse text. It covers
 * validity, the syntax tree, the result type, dependencies and error positions, and how formulas
 * follow renames and removals in the project. SetUp gives each test a fresh wizard and project
 * holding the two custom parameters. NewFormula and Watch attach a handler that collects every
 * parsing error into mErrors, so tests can assert on the count, position and term. Tests that need
 * data sources, timeframes or indicators build a fuller project with
 * ProjectModelTests.NewFilledProject from the same wizard.
 */
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Tests
{
    /// <summary>
    /// Formulas as a program makes them: FormulasConstructor on a wizard's project, then TryParse.
    /// The project has the parameters Lots (Integer) and LotsMax (Double).
    /// </summary>
    [TestFixture]
    public class FormulaTests
    {
        /// <summary>
        /// Kept so tests can build a second, filled project from the same wizard.
        /// </summary>
        private IStrategyWizard mWizard;
        private IStrategyProject mProject;
        /// <summary>
        /// Errors from every watched formula in the current test, in the order they were raised;
        /// SetUp replaces the list so nothing carries over between tests.
        /// </summary>
        private List<FormulaParsingErrorEventArgs> mErrors;

        [SetUp]
        public void SetUp()
        {
            mWizard = FXSWCore.StrategyWizard.CreateStrategyWizard();
            mProject = mWizard.NewProject();
            AddParameter("Lots", PlatformValueTypes.Integer);
            AddParameter("LotsMax", PlatformValueTypes.Double);
            mErrors = new List<FormulaParsingErrorEventArgs>();
        }

        private void AddParameter(string sName, PlatformValueTypes type)
        {
            // Create gives an entity not yet in the collection; name and type are set before Add,
            // and Add's result is asserted so a rejected parameter fails SetUp at once.
            ICustomParameter parameter = mProject.CustomParameters.Create();
            parameter.Name = sName;
            parameter.ValueType = type;
            Assert.IsTrue(mProject.CustomParameters.Add(parameter));
        }

        private T Watch<T>(T formula) where T : IFormula
        {
            // The handler is attached before any TryParse, so an error from the very first parse
            // is already caught; the same formula is returned so the call can wrap a constructor.
            formula.OnFormulaParsingError += (sender, e) => mErrors.Add(e);
            return formula;
        }

        private INumericalOrLogicalFormula NewFormula(IStrategyProject project = null)
        {
            // A null project means the SetUp project; tests pass a filled project when they need
            // more entities.
            return Watch(FormulasConstructor.Instance.CreateNumericalOrLogicalFormula(project ?? mProject));
        }

        private static string[] DependencyNames(IFormula formula)
        {
            // Sorted, so tests compare against an alphabetical array whatever order the formula
            // collects its dependencies in.
            return formula.Dependencies.Select(d => d.EntityName).OrderBy(n => n).ToArray();
        }

        [Test]
        public void ValidFormulaGivesTreeDependenciesAndResultType()
        {
            INumericalOrLogicalFormula formula = NewFormula();

            Assert.IsTrue(formula.TryParse("Lots * 2 > LotsMax"));

            Assert.IsTrue(formula.IsValid);
            Assert.IsEmpty(mErrors);
            Assert.AreEqual(PlatformValueTypes.Boolean, formula.ResultType);
            // The root of the tree is the comparison, whose leaves are the product and LotsMax.
            IASTNodeWithLeaves root = (IASTNodeWithLeaves)formula.AbstractSyntaxTree.First;
            Assert.AreEqual(">", root.Name);
            // Zero-based offset of ">" in "Lots * 2 > LotsMax": "Lots * 2 " takes 9 characters, so
            // ">" sits at 9.
            Assert.AreEqual(9, root.SourceStartPosition);
            CollectionAssert.AreEqual(new[] { "*", "LotsMax" }, root.Leaves.Select(n => n.Name).ToArray());
            CollectionAssert.AreEqual(new[] { "Lots", "LotsMax" }, DependencyNames(formula));
            // Dependencies can also be looked up by name, and each one records which kind of model
            // entity it is.
            Assert.AreEqual(EntityTypes.CustomParameter, formula.Dependencies.GetByModelEntityName("Lots").EntityType);
        }

        [Test]
        public void InvalidFormulaRaisesParsingErrorAndStaysInvalid()
        {
            INumericalOrLogicalFormula formula = NewFormula();
            // A first, valid parse, so the test shows that a failing parse turns a valid formula
            // invalid.
            Assert.IsTrue(formula.TryParse("Lots + 1"));

            // The unclosed bracket is reported just past the end of the text.
            Assert.IsFalse(formula.TryParse("(1+2"));

            Assert.IsFalse(formula.IsValid);
            Assert.AreEqual(1, mErrors.Count);
            Assert.AreEqual(4, mErrors[0].InvalidPosition);
            // The text of the failed parse is kept, not the earlier valid one.
            Assert.AreEqual("(1+2", formula.AsString());
        }

        [Test]
        public void ErrorIsReportedOnlyByTheFormulaThatHasIt()
        {
            INumericalOrLogicalFormula other = NewFormula();
            // This formula is deliberately not watched, so its error must not reach mErrors; the
            // watched one stays valid.
            INumericalOrLogicalFormula formula = FormulasConstructor.Instance.CreateNumericalOrLogicalFormula(mProject);
            Assert.IsTrue(other.TryParse("Lots > 1"));

            Assert.IsFalse(formula.TryParse("Lots >"));

            Assert.IsEmpty(mErrors);
            Assert.IsTrue(other.IsValid);
        }

        /// <summary>
        /// Positions are zero-based offsets: "2" in "1 + (3 2)" is at 7, "Nothing" at 7, "#" at 6,
        /// ".and." at 5 and the dangling "+" at 5. Empty or blank text is reported at 0, with the
        /// whole text as the term.
        /// </summary>
        [TestCase("1 + (3 2)", 7, "2", Description = "two operands side by side")]
        [TestCase("Lots + Nothing", 7, "Nothing", Description = "unknown name")]
        [TestCase("Lots +# 2", 6, "#", Description = "a character no term has")]
        [TestCase("Lots .and. 1 > 2", 5, ".and.", Description = "operand types no overload takes")]
        [TestCase("Lots +", 5, "+", Description = "a binary operator without its right operand")]
        [TestCase("", 0, "", Description = "empty text")]
        [TestCase("   ", 0, "   ", Description = "blanks only")]
        public void ErrorIsReportedAtTheOffendingTerm(string sText, int iPosition, string sTerm)
        {
            INumericalOrLogicalFormula formula = NewFormula();

            Assert.IsFalse(formula.TryParse(sText));

            Assert.IsFalse(formula.IsValid);
            // Only the first error is checked, so further errors from the same parse don't affect
            // these cases.
            Assert.AreEqual(iPosition, mErrors[0].InvalidPosition);
            Assert.AreEqual(sTerm, mErrors[0].InvalidTerm);
        }

        [TestCase("(1+2", "\"(1+2\"", Description = "unclosed bracket")]
        [TestCase("Lots .and. 1 > 2", ".and.", Description = "operand types no overload takes")]
        [TestCase("1 + (3 2)", "'2'", Description = "two operands side by side")]
        public void ErrorDescriptionNamesTheOffendingPart(string sText, string sNamed)
        {
            Assert.IsFalse(NewFormula().TryParse(sText));

            // No "{" may be left in the message, and it must quote or name the failing part as
            // each case expects.
            StringAssert.DoesNotContain("{", mErrors[0].Description);
            StringAssert.Contains(sNamed, mErrors[0].Description);
        }

        /// <summary>
        /// An integer parameter plus an integer literal stays Integer, a double literal on either
        /// side makes it Double, and comparisons joined by .or. give Boolean.
        /// </summary>
        [TestCase("Lots + 2", PlatformValueTypes.Integer)]
        [TestCase("Lots + 2.5", PlatformValueTypes.Double)]
        [TestCase("2.5 * Lots", PlatformValueTypes.Double)]
        [TestCase("-(Lots - LotsMax) < 1 .or. Lots == 3", PlatformValueTypes.Boolean)]
        public void ResultTypeFollowsTheOperands(string sText, PlatformValueTypes expected)
        {
            INumericalOrLogicalFormula formula = NewFormula();

            // The text is the assert message, so a failing case says which formula it was.
            Assert.IsTrue(formula.TryParse(sText), sText);
            Assert.AreEqual(expected, formula.ResultType, sText);
        }

        [Test]
        public void LogicalFormulaTakesOnlyBooleanResults()
        {
            // A logical formula, unlike the general one, must produce a Boolean result.
            ILogicalFormula condition = Watch(FormulasConstructor.Instance.CreateLogicalFormula(mProject));

            Assert.IsTrue(condition.TryParse("Lots > 2"));
            // A numeric result is rejected, then a dangling operator, then blank text; each of the
            // three raises one error.
            Assert.IsFalse(condition.TryParse("Lots + 2"));
            Assert.IsFalse(condition.TryParse("Lots > 2 .and."));
            Assert.IsFalse(condition.TryParse("  "));

            // The last parse failed, so the formula is invalid even though the first one
            // succeeded.
            Assert.IsFalse(condition.IsValid);
            Assert.AreEqual(3, mErrors.Count);
        }

        [Test]
        public void DependenciesCoverParametersDataSourcesAndIndicatorCalls()
        {
            // In the filled project the parameter is named "lots" in lower case and the indicator
            // "mva".
            IStrategyProject project = ProjectModelTests.NewFilledProject(mWizard);
            IIndicatorDefinition mva = (IIndicatorDefinition)project.Indicators.GetByName("mva");
            IDataSourceDefinition source = (IDataSourceDefinition)project.DataSources.GetByIndex(0);
            INumericalOrLogicalFormula formula = NewFormula(project);

            // The indicator is called (a function term); a parameter used twice is one dependency.
            Assert.IsTrue(formula.TryParse("mva(1) > lots * lots .and. core.crosses(" + source.Name + ".close, " + source.Name + ".open)"));

            // The core.crosses platform call adds no dependency; the expected order assumes the
            // data source's name sorts before "lots".
            CollectionAssert.AreEqual(new[] { source.Name, "lots", "mva" }, DependencyNames(formula));
            // Looked up by the indicator's ID rather than its name.
            Assert.AreEqual(EntityTypes.Indicator, formula.Dependencies.GetByModelEntityID(mva.ID).EntityType);
            Assert.AreEqual(EntityTypes.DataSource, formula.Dependencies.GetByModelEntityName(source.Name).EntityType);
        }

        [Test]
        public void BarOffsetIsANumberLiteral()
        {
            IStrategyProject project = ProjectModelTests.NewFilledProject(mWizard);
            string sClose = project.DataSources.GetByIndex(0).Name + ".close";
            INumericalOrLogicalFormula formula = NewFormula(project);

            // The form the formula dialog inserts, "source( n )", and a platform function's Period argument.
            Assert.IsTrue(formula.TryParse(sClose + "( 1 ) > mva(0)"));
            // The third argument of crossesOver is its Period; the literal 2 is taken as one.
            Assert.IsTrue(formula.TryParse("core.crossesOver(" + sClose + ", mva, 2)"));
            // The root here is the crossesOver call, and its last leaf is the literal 2.
            Assert.AreEqual(PlatformValueTypes.Period, ((IASTNodeWithLeaves)formula.AbstractSyntaxTree.First).Leaves.Last.SyntaxEntity.ResultType);
            // A bar offset must be a whole number, so 1.5 is rejected.
            Assert.IsFalse(formula.TryParse(sClose + "(1.5) > 1"));
        }

        [Test]
        public void TickSourceHasItsBareNameAndOthersTheirBarFields()
        {
            IStrategyProject project = ProjectModelTests.NewFilledProject(mWizard);
            ITimeframeDefinition ticks = project.Timeframes.Create();
            // A tick timeframe, then a timeframe the user picks that may also be a tick one; the
            // loop gives each its own data source.
            ticks.PlatformTimeframeID = "t1";
            project.Timeframes.Add(ticks);
            ITimeframeDefinition chosen = project.Timeframes.Create();
            chosen.IsTickTimeframeSelectAllowed = true;
            chosen.PlatformTimeframeID = project.Timeframes.SELECTED_BY_USER_TIMEFRAME_ID;
            project.Timeframes.Add(chosen);
            foreach (ITimeframeDefinition timeframe in new[] { ticks, chosen })
            {
                IDataSourceDefinition source = project.DataSources.Create();
                source.InstrumentDefinition = (IInstrumentDefinition)project.Instruments.GetByIndex(0);
                source.TimeframeDefinition = timeframe;
                project.DataSources.Add(source);
            }
            // The test takes indexes 1 and 2 to be the two sources just added, after the filled
            // project's source at index 0.
            string sTick = project.DataSources.GetByIndex(1).Name, sChosen = project.DataSources.GetByIndex(2).Name;
            INumericalOrLogicalFormula formula = NewFormula(project);

            Assert.AreEqual(CalculatedDatasourceKinds.Tick, ((IDataSourceDefinition)project.DataSources.GetByIndex(1)).CalculateKind());
            // The tick source is used by its bare name with a bar offset, while the user-chosen
            // source still offers bar fields such as median.
            Assert.IsTrue(formula.TryParse(sTick + "(0) > " + sChosen + ".median(1)"));
            // A tick source has no bar fields, so ".close" on it fails.
            Assert.IsFalse(formula.TryParse(sTick + ".close(0) > 1"));
        }

        [Test]
        public void RenameRewritesWholeNamesOnly()
        {
            INumericalOrLogicalFormula formula = NewFormula();
            Assert.IsTrue(formula.TryParse("Lots + LotsMax * Lots"));
            INumericalOrLogicalFormula disposed = NewFormula();
            Assert.IsTrue(disposed.TryParse("Lots + 1"));
            ((FXSWCore.Model.Formula)disposed).Dispose();

            // Renaming the parameter in the model rewrites the text of live formulas.
            mProject.CustomParameters.GetByName("Lots").Name = "Size";

            // Only whole names are rewritten: "LotsMax" starts with "Lots" but stays as it is.
            Assert.AreEqual("Size + LotsMax * Size", formula.AsString());
            Assert.IsTrue(formula.IsValid);
            CollectionAssert.AreEqual(new[] { "LotsMax", "Size" }, DependencyNames(formula));
            // A disposed formula no longer follows the dictionary.
            Assert.AreEqual("Lots + 1", disposed.AsString());

            // A timeframe whose generated name follows its platform timeframe reports both names.
            IStrategyProject project = ProjectModelTests.NewFilledProject(mWizard);
            ITimeframeDefinition timeframe = (ITimeframeDefinition)project.Timeframes.GetByIndex(0);
            string sOldName = timeframe.Name;
            List<string> changes = new List<string>();
            ((FXSWCore.Model.Project)project).SyntaxDictionary.Changed += (sender, e) => changes.Add(e.OldName + ">" + e.NewName);
            // Changing the platform timeframe changes the timeframe's generated name, which the
            // dictionary reports as a rename to "Hour".
            timeframe.PlatformTimeframeID = "H1";
            CollectionAssert.Contains(changes, sOldName + ">Hour");
        }

        [Test]
        public void RemovingAUsedEntityMakesTheFormulaInvalid()
        {
            INumericalOrLogicalFormula formula = NewFormula();
            Assert.IsTrue(formula.TryParse("LotsMax > 1"));

            // Removing a parameter the formula uses invalidates the formula and raises one parsing
            // error naming it, which Single checks.
            mProject.CustomParameters.Remove((ICustomParameter)mProject.CustomParameters.GetByName("LotsMax"));

            Assert.IsFalse(formula.IsValid);
            Assert.AreEqual("LotsMax", mErrors.Single().InvalidTerm);
        }
    }
}
