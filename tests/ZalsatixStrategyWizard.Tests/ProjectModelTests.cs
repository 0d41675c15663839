/*
 * Exercises the project model directly, with no views. NewFilledProject builds a project with at
 * least one entity of each kind and seven actions, using the Create-then-Add pattern of its
 * collections; it is internal, so it can be reused outside this fixture. The tests check generated
 * and validated names, change events and their cancel veto, removal cascading to dependents,
 * default values held within their limits, and renames carried into formulas. Each test builds its
 * own wizard and project, so no state passes between tests.
 */
using System.Collections.Generic;
using NUnit.Framework;
using Zalsatix.StrategyWizard.FXSWCore;
using Zalsatix.StrategyWizard.FXSWCore.Exceptions;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Tests
{
    /// <summary>
    /// The project model as a program uses it: a wizard, a new project, its collections and events.
    /// </summary>
    [TestFixture]
    public class ProjectModelTests
    {
        /// <summary>
        /// Fills a new project with every kind of entity and action through its collections.
        /// An indicator without configuration stands before the configured one.
        /// </summary>
        internal static IStrategyProject NewFilledProject(IStrategyWizard wizard)
        {
            IStrategyProject project = wizard.NewProject();
            project.Name = "Sample";
            // Each platform is set in turn, so the last one listed stays; with no platforms the ID
            // keeps its initial value.
            foreach (IPlatformAdapter adapter in wizard.AvailablePlatforms)
                project.TargetPlatformID = adapter.PlatformAdapterID;
            // Project properties are looked up by ID and assigned through Value.
            project.Properties.GetByID(ProjectProperties.Author).Value = "Me";
            project.Properties.GetByID(ProjectProperties.GenerateStrategy).Value = false;

            // Create only builds the entity; it joins the project, and gets its generated name, on
            // Add.
            ITimeframeDefinition tf = project.Timeframes.Create();
            tf.PlatformTimeframeID = "m15"; // "15 Minutes": a generated name must still be valid
            tf.IsTickTimeframeSelectAllowed = true;
            project.Timeframes.Add(tf);
            IInstrumentDefinition ins = project.Instruments.Create();
            ins.PlatformInstrumentID = "EUR/USD";
            ins.Name = "EURUSD";
            project.Instruments.Add(ins);
            IDataSourceDefinition ds = project.DataSources.Create();
            // A data source joins one instrument and one timeframe, and its name is generated from
            // theirs.
            ds.InstrumentDefinition = ins;
            ds.TimeframeDefinition = tf;
            ds.PriceType = PriceTypes.Ask;
            ds.StreamType = DataSourceStreamTypes.Close;
            project.DataSources.Add(ds);

            // An integer parameter limited to 1..100, whose default of 14 lies inside the limits.
            ICustomParameter level = project.CustomParameters.Create();
            level.Name = "level";
            level.ValueType = PlatformValueTypes.Integer;
            level.HasMinValueRestriction = true;
            level.MinValue.SetInteger(1);
            level.HasMaxValueRestriction = true;
            level.MaxValue.SetInteger(100);
            level.DefaultValue.SetInteger(14);
            project.CustomParameters.Add(level);
            // No value type is set here, and the default is given as a double.
            ICustomParameter lots = project.CustomParameters.Create();
            lots.Name = "lots";
            lots.DefaultValue.SetDouble(2.5);
            project.CustomParameters.Add(lots);

            // With no data source, this indicator survives when the instrument is removed.
            IIndicatorDefinition bare = project.Indicators.Create();
            bare.Name = "bare";
            project.Indicators.Add(bare);
            IIndicatorDefinition mva = project.Indicators.Create();
            mva.Datasource = ds;
            // The platform-specific configuration is built only when a platform was assigned
            // above.
            if (project.TargetPlatformID != "")
            {
                IPlatformAdapter adapter = wizard.AvailablePlatforms.GetByID(project.TargetPlatformID);
                // The configuration comes from the platform's own indicator list, looked up by ID.
                // Its "N" parameter is then bound to the custom parameter level, which the cascade
                // test relies on.
                mva.PlatformIndicatorConfiguration = mva.CreatePlatformIndicatorConfiguration(adapter.AvailableIndicators.GetByID("MVA"));
                mva.PlatformIndicatorConfiguration.DatasourceValueType = DatasourceValueTypes.BarClosePrice;
                mva.PlatformIndicatorConfiguration.GetByID("N").SetupAsCustomParameter(level);
                mva.PlatformIndicatorConfiguration.GetByID("clr").Value.SetColor(255);
            }
            mva.Name = "mva";
            project.Indicators.Add(mva);

            IExpressionDefinition above = project.Expressions.Create();
            above.Name = "above";
            above.CalculationTimeframe = tf;
            // TryParse returns true only if the formula parses against the names the project
            // holds, here the custom parameter level.
            Assert.IsTrue(above.Formula.TryParse("level > 10"), "expression formula");
            project.Expressions.Add(above);

            IActivationPointDefinition entry = project.ActivationPoints.Create();
            entry.Name = "entry";
            entry.EventPeriodTimeframe = tf;
            // The condition uses the expression above by name, so the expression has to be added
            // first.
            Assert.IsTrue(entry.Condition.TryParse("above .and. level < 50"), "condition formula");
            project.ActivationPoints.Add(entry);

            IOpenPositionAction open = (IOpenPositionAction)AddAction(entry, ActionTypes.OpenPosition);
            open.Instrument = ins;
            open.OrderSide = OrderSides.Sell;
            open.Volume.Value = 3;
            // Each order value is either a fixed value or a reference to a custom parameter; here
            // Limit refers to lots and Stop holds 20.5.
            open.Limit.Entity = lots;
            open.Stop.Value = 20.5;
            open.IsTrailingStop = true;
            IOpenPositionAction reverse = (IOpenPositionAction)AddAction(entry, ActionTypes.CloseBuyOpenSell);
            reverse.Instrument = ins;
            reverse.Volume.Entity = level;
            reverse.Limit.Value = 1.25;
            reverse.Stop.Entity = lots;
            // Actions are stored by index in the order added: open 0, reverse 1, reverse2 2, close
            // 3, play 4, mail 5, alert 6.
            IOpenPositionAction reverse2 = (IOpenPositionAction)AddAction(entry, ActionTypes.CloseSellOpenBuy);
            reverse2.Instrument = ins;
            reverse2.Volume.Value = 1;
            IClosePositionAction close = (IClosePositionAction)AddAction(entry, ActionTypes.ClosePosition);
            close.Instrument = ins;
            close.OrderSide = OrderSides.Sell;
            IPlaySoundAction play = (IPlaySoundAction)AddAction(entry, ActionTypes.PlaySoundSignal);
            play.SoundFileOption = SoundFileOptions.SelectedByUserForActivationPoint;
            ISendEmailAction mail = (ISendEmailAction)AddAction(entry, ActionTypes.SendEmailMessage);
            mail.Subject = "Signal";
            mail.Message = "Level crossed";
            IShowAlertAction alert = (IShowAlertAction)AddAction(entry, ActionTypes.ShowAlertMessage);
            alert.Instrument = ins;
            alert.AllowUserToStop = true;
            alert.Message = "Look";
            return project;
        }

        /// <summary>
        /// Add returns false when an action is refused; the assertion message names the action type
        /// that failed.
        /// </summary>
        private static IAction AddAction(IActivationPointDefinition point, ActionTypes type)
        {
            IAction action = point.Actions.Create(type);
            Assert.IsTrue(point.Actions.Add(action), type.ToString());
            return action;
        }

        [Test]
        public void NewProjectIsFilledThroughItsCollections()
        {
            IStrategyProject project = NewFilledProject(StrategyWizard.FXSWCore.StrategyWizard.CreateStrategyWizard());

            // Counts in order: timeframes, instruments, data sources, custom parameters,
            // indicators, expressions, activation points and the entry's actions.
            Assert.AreEqual(new[] { 1, 1, 1, 2, 2, 1, 1, 7 }, new[] { project.Timeframes.Count, project.Instruments.Count,
                project.DataSources.Count, project.CustomParameters.Count, project.Indicators.Count,
                project.Expressions.Count, project.ActivationPoints.Count,
                ((IActivationPointDefinition)project.ActivationPoints.GetByIndex(0)).Actions.Count });
            // The generated data source name is the instrument name, an underscore and the
            // timeframe's generated name, for example "EURUSD_" followed by that name.
            Assert.AreEqual("EURUSD_" + project.Timeframes.GetByIndex(0).Name, project.DataSources.GetByIndex(0).Name);
            IExpressionDefinition above = (IExpressionDefinition)project.Expressions.GetByName("above");
            Assert.IsTrue(above.Formula.IsValid);
            // A comparison such as "level > 10" yields a Boolean result.
            Assert.AreEqual(PlatformValueTypes.Boolean, above.Formula.ResultType);
            IActivationPointDefinition entry = (IActivationPointDefinition)project.ActivationPoints.GetByName("entry");
            Assert.IsTrue(entry.Condition.IsValid);
            Assert.IsTrue(project.Validate());
            // A close-position action without its instrument makes the actions invalid.
            Assert.IsTrue(entry.Actions.Validate());
            ((IClosePositionAction)entry.Actions.GetByIndex(3)).Instrument = null;
            Assert.IsFalse(entry.Actions.Validate());
        }

        [Test]
        public void NamesAreGeneratedValidatedAndUniqueInTheProject()
        {
            IStrategyProject project = StrategyWizard.FXSWCore.StrategyWizard.CreateStrategyWizard().NewProject();
            ICustomParameter p1 = project.CustomParameters.Create();
            project.CustomParameters.Add(p1);
            ICustomParameter p2 = project.CustomParameters.Create();
            project.CustomParameters.Add(p2);
            // The generated base name is "var"; the second parameter gets the next free name,
            // "var1".
            Assert.AreEqual("var", p1.Name);
            Assert.AreEqual("var1", p2.Name);

            ITimeframeDefinition tf = project.Timeframes.Create();
            project.Timeframes.Add(tf);
            // Rejected in order: an empty name, a leading digit, a space, a name another parameter
            // holds, and a name a timeframe holds.
            Assert.Throws<InvalidValueException>(() => p1.Name = "");
            Assert.Throws<InvalidValueException>(() => p1.Name = "1abc");
            Assert.Throws<InvalidValueException>(() => p1.Name = "a b");
            Assert.Throws<InvalidValueException>(() => p1.Name = "var1");
            Assert.Throws<InvalidValueException>(() => p1.Name = tf.Name);
            // Every refused rename leaves the old name in place.
            Assert.AreEqual("var", p1.Name);

            p1.Name = "level";
            Assert.AreSame(p1, project.CustomParameters.GetByName("level"));
            // Lookup follows the rename, and the old name is no longer found.
            Assert.IsNull(project.CustomParameters.GetByName("var"));
            // A freed name can be taken again, by an entity of another kind too.
            project.CustomParameters.Remove(p2);
            // Removing p2 freed "var1", so the timeframe can take it.
            tf.Name = "var1";
            Assert.AreEqual("var1", tf.Name);
        }

        [Test]
        public void ChangesAreAnnouncedAndACancelVetoesThem()
        {
            IStrategyProject project = StrategyWizard.FXSWCore.StrategyWizard.CreateStrategyWizard().NewProject();
            List<string> log = new List<string>();
            bool veto = false;
            // An activation point outside the project is renamed without telling the project.
            project.OnActivationPointsChanged += (s, e) => log.Add("!point");
            project.ActivationPoints.Create().Name = "entry";
            // Setting a property to the value it holds is no change.
            project.OnProjectPropertiesChanged += (s, e) => log.Add("!" + e.ChangedObject.ID);
            project.Properties.GetByID(ProjectProperties.GenerateStrategy).Value = true;
            project.Properties.GetByID(ProjectProperties.Author).Value = "Me";
            // string.Concat builds an equal string, so assigning it is no change; only the first
            // Author assignment is logged.
            project.Properties.GetByID(ProjectProperties.Author).Value = string.Concat("M", "e");
            Assert.AreEqual(new[] { "!Author" }, log);
            log.Clear();
            // The handler reads veto when the event fires, so flipping the flag later changes how
            // the next change is treated.
            project.OnInstrumentsChanging += (s, e) => { log.Add("?" + e.ChangeKind); e.Cancel = veto; };
            project.OnInstrumentsChanged += (s, e) => log.Add("!" + e.ChangeKind);

            IInstrumentDefinition ins = project.Instruments.Create();
            Assert.IsTrue(project.Instruments.Add(ins));
            ins.Name = "EURUSD";
            ins.PlatformInstrumentID = "EUR/USD";
            Assert.IsTrue(project.Instruments.Remove(ins));
            // Each change raises its Changing event, then its Changed event, with one kind each
            // for add, rename, modify and remove.
            Assert.AreEqual(new[] { "?Adding", "!Adding", "?NameChanging", "!NameChanging",
                "?Modifying", "!Modifying", "?Removing", "!Removing" }, log);

            log.Clear();
            veto = true;
            // A vetoed Add returns false and leaves the collection empty.
            Assert.IsFalse(project.Instruments.Add(ins));
            Assert.AreEqual(0, project.Instruments.Count);
            veto = false;
            project.Instruments.Add(ins);
            veto = true;
            // These changes are vetoed, so the old name and ID stay, as the asserts below show.
            ins.Name = "GBPUSD";
            ins.PlatformInstrumentID = "GBP/USD";
            Assert.IsFalse(project.Instruments.Remove(ins));
            Assert.AreEqual("EURUSD", ins.Name);
            Assert.AreEqual("EUR/USD", ins.PlatformInstrumentID);
            Assert.AreEqual(1, project.Instruments.Count);
            // Trace: the vetoed Add logs only "?Adding"; the allowed Add logs "?Adding" and
            // "!Adding"; the vetoed rename, modify and remove each log only their "?" event.
            Assert.AreEqual(new[] { "?Adding", "?Adding", "!Adding", "?NameChanging", "?Modifying", "?Removing" }, log);
        }

        [Test]
        public void RemovalCascadesToDependentEntities()
        {
            IStrategyWizard wizard = StrategyWizard.FXSWCore.StrategyWizard.CreateStrategyWizard();
            IStrategyProject project = NewFilledProject(wizard);
            IActivationPointDefinition entry = (IActivationPointDefinition)project.ActivationPoints.GetByIndex(0);
            IOpenPositionAction reverse = (IOpenPositionAction)entry.Actions.GetByIndex(1);

            // A removed custom parameter is no longer referenced by any order action or indicator
            // parameter, not even by one switched to a fixed value, which keeps its value.
            reverse.Stop.Value = 7;
            // lots was the Limit of action 0 and the Stop of reverse, so both references are
            // cleared, and reverse keeps the fixed 7 set just before.
            project.CustomParameters.Remove((ICustomParameter)project.CustomParameters.GetByName("lots"));
            Assert.IsNull(((IOpenPositionAction)entry.Actions.GetByIndex(0)).Limit.Entity);
            Assert.IsNull(reverse.Stop.Entity);
            Assert.IsTrue(reverse.Stop.IsValue && reverse.Stop.Value == 7);
            ICustomParameterOrValue period = ((IIndicatorDefinition)project.Indicators.GetByName("mva")).PlatformIndicatorConfiguration.GetByID("N");
            // The period is switched to a fixed value while still bound to level, so the removal
            // below must clear its binding too.
            period.SetupAsValue();
            project.CustomParameters.Remove((ICustomParameter)project.CustomParameters.GetByName("level"));
            Assert.IsNull(period.Entity);
            Assert.IsTrue(period.IsValue);

            // The instrument takes its data sources and their indicators along.
            project.Instruments.Remove((IInstrumentDefinition)project.Instruments.GetByIndex(0));
            // The only data source used the removed instrument, so it is gone, and mva goes with
            // it.
            Assert.AreEqual(0, project.DataSources.Count);
            Assert.IsNull(project.Indicators.GetByName("mva"));
            Assert.IsNotNull(project.Indicators.GetByName("bare"));

            // The timeframe takes the expressions calculated on it.
            project = NewFilledProject(wizard);
            project.Timeframes.Remove((ITimeframeDefinition)project.Timeframes.GetByIndex(0));
            // The data source and the expression both used the timeframe, and mva goes with its
            // data source; only bare is left.
            Assert.AreEqual(new[] { 0, 0, 1 }, new[] { project.DataSources.Count, project.Expressions.Count, project.Indicators.Count });
        }

        [Test]
        public void CustomParameterKeepsItsDefaultWithinTheLimits()
        {
            IStrategyProject project = StrategyWizard.FXSWCore.StrategyWizard.CreateStrategyWizard().NewProject();
            // A min limit raised above the default pulls the default up.
            ICustomParameter low = project.CustomParameters.Create();
            low.HasMinValueRestriction = true;
            low.MinValue.SetDouble(5);
            // The default starts at 0; a min limit of 5 raises it to 5.
            Assert.AreEqual(5, low.DefaultValue.GetDouble());
            // A default above the max limit (zero until set) is refused.
            ICustomParameter high = project.CustomParameters.Create();
            high.HasMaxValueRestriction = true;
            high.DefaultValue.SetDouble(3);
            // With the max limit at 0, a default of 3 is refused and the default stays at 0.
            Assert.AreEqual(0, high.DefaultValue.GetDouble());
            // An empty value stays empty when the type changes.
            high.DefaultValue.Empty();
            high.ValueType = PlatformValueTypes.Integer;
            Assert.IsTrue(high.DefaultValue.IsEmpty);
        }

        [Test]
        public void RenameIsCarriedIntoTheFormulasThatUseTheName()
        {
            IStrategyProject project = NewFilledProject(StrategyWizard.FXSWCore.StrategyWizard.CreateStrategyWizard());
            IExpressionDefinition above = (IExpressionDefinition)project.Expressions.GetByName("above");
            IActivationPointDefinition entry = (IActivationPointDefinition)project.ActivationPoints.GetByName("entry");

            // Renaming level to Threshold rewrites "level > 10" into "Threshold > 10", and
            // renaming the expression updates the condition that uses it.
            project.CustomParameters.GetByName("level").Name = "Threshold";
            above.Name = "isHigh";

            Assert.AreEqual("Threshold > 10", above.Formula.AsString());
            Assert.AreEqual("isHigh .and. Threshold < 50", entry.Condition.AsString());
            // Rewritten formulas still parse, since they now use the new names.
            Assert.IsTrue(above.Formula.IsValid && entry.Condition.IsValid);
        }
    }
}
