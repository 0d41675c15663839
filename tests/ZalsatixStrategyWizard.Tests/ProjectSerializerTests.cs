/*
 * Tests saving a project to a file and loading it back through the wizard, and several related
 * behaviours. These cover the indicator digest, checks on an indicator the platform lacks, the
 * name-uniqueness service, rejection of a non-project file, and refusal to save without an
 * available platform. NUnit runs SetUp before each test, giving it a fresh wizard and an unused
 * temp file path, and TearDown removes that file afterwards. A round trip is judged by comparing
 * the string arrays Describe builds from both projects, so a field Describe leaves out is not
 * checked.
 */
using System.IO;
using System.Linq;
using NUnit.Framework;
using Zalsatix.StrategyWizard.FXSWCore.Exceptions;
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Tests
{
    /// <summary>
    /// Saving a project to a .fxswproj file and loading it back through the wizard.
    /// </summary>
    [TestFixture]
    public class ProjectSerializerTests
    {
        private string mFile;
        private IStrategyWizard mWizard;

        [SetUp]
        public void SetUp()
        {
            // Only a path is made here; no file exists until a test writes one.
            mFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".fxswproj");
            mWizard = StrategyWizard.FXSWCore.StrategyWizard.CreateStrategyWizard();
        }

        [TearDown]
        public void TearDown()
        {
            // File.Delete does not throw for a missing file, so tests that never create the file
            // still tear down cleanly.
            File.Delete(mFile);
        }

        [Test]
        public void SavedProjectLoadsBackTheSame()
        {
            IStrategyProject saved = ProjectModelTests.NewFilledProject(mWizard);
            // Fails early with a clear message if the filled project came without a platform ID,
            // since saving depends on the platform.
            Assert.IsNotEmpty(saved.TargetPlatformID, "the test needs the platform adapter");
            Assert.IsTrue(mWizard.SaveProject(saved, mFile));
            IStrategyProject loaded = mWizard.LoadProject(mFile);

            Assert.AreEqual(Describe(saved), Describe(loaded));
            // Describe compares formulas only as text, so these checks also require the loaded
            // formula and condition to be valid after loading.
            Assert.IsTrue(((IExpressionDefinition)loaded.Expressions.GetByIndex(0)).Formula.IsValid);
            Assert.IsTrue(((IActivationPointDefinition)loaded.ActivationPoints.GetByIndex(0)).Condition.IsValid);

            // A loaded entity reports a rename once.
            int iRenames = 0;
            // Only NameChanging events are counted; every other change kind adds zero.
            loaded.OnExpressionsChanged += (s, e) => iRenames += e.ChangeKind == ProjectDataChangeKinds.NameChanging ? 1 : 0;
            loaded.Expressions.GetByIndex(0).Name = "isHigh";
            Assert.AreEqual(1, iRenames);

            // A stored parameter that the indicator no longer has is skipped.
            Assert.IsTrue(mWizard.SaveProject(saved, mFile));
            // The file is first rewritten from the saved project, then an empty Parameter element
            // with id "gone" is inserted before each "N" parameter. The load must drop it and
            // still match the original.
            File.WriteAllText(mFile, File.ReadAllText(mFile).Replace("<Parameter id=\"N\"", "<Parameter id=\"gone\" /><Parameter id=\"N\""));
            Assert.AreEqual(Describe(saved), Describe(mWizard.LoadProject(mFile)));

            // Without the target platform the indicators load with no configuration.
            File.WriteAllText(mFile, File.ReadAllText(mFile).Replace("platform=\"" + saved.TargetPlatformID + "\"", "platform=\"none\""));
            // This load reads the file that still holds the "gone" edit, with only the platform
            // attribute changed to "none".
            Assert.IsNull(((IIndicatorDefinition)mWizard.LoadProject(mFile).Indicators.GetByName("mva")).PlatformIndicatorConfiguration);
        }

        [Test]
        public void IndicatorDigestShowsTheCurrentParameters()
        {
            IIndicatorDefinition mva = (IIndicatorDefinition)ProjectModelTests.NewFilledProject(mWizard).Indicators.GetByName("mva");
            // The digest reads the current parameter values, so the colour set here shows up as 7;
            // "src" is the source name the caller passes in.
            mva.PlatformIndicatorConfiguration.GetByID("clr").Value.SetColor(7);
            Assert.AreEqual("MVA(src, level, 7)", mva.PlatformIndicatorConfiguration.CreateDigest("src"));
        }

        /// <summary>
        /// One case changes the project platform to "none"; with null the project keeps its
        /// platform, so only the unknown indicator ID matters.
        /// </summary>
        [TestCase("MVA", "none")]
        [TestCase("GONE", null)]
        public void IndicatorMissingOnThePlatformIsInvalid(string sIndicatorID, string sPlatformID)
        {
            IStrategyProject project = ProjectModelTests.NewFilledProject(mWizard);
            IIndicatorDefinition mva = (IIndicatorDefinition)project.Indicators.GetByName("mva");
            IPlatformIndicatorConfiguration conf = mva.CreatePlatformIndicatorConfiguration(new MissingIndicator(sIndicatorID));
            if (sPlatformID != null)
                project.TargetPlatformID = sPlatformID;

            // The configuration holds no indicator it cannot match on the platform, and it fails
            // both validations.
            Assert.IsNull(conf.Indicator);
            Assert.IsFalse(conf.Validate());
            Assert.IsFalse(conf.ValidateFor(mva.Datasource));
            // Without a matched indicator, the digest is just the ID and the source name, with no
            // parameters.
            Assert.AreEqual(sIndicatorID + "(src)", conf.CreateDigest("src"));
            // Only a project whose platform is available is saved; the unknown indicator as none.
            mva.PlatformIndicatorConfiguration = conf;
            // With platform "none", saving returns false; with the project's own platform, saving
            // succeeds even though the configuration is unmatched.
            Assert.AreEqual(sPlatformID == null, mWizard.SaveProject(project, mFile));
        }

        [Test]
        public void NameStaysTakenWhileAnEntityUsesIt()
        {
            // A timeframe and an instrument share the name "shared", so the service must count
            // users of a name, not just mark it taken.
            IStrategyProject project = mWizard.NewProject();
            ITimeframeDefinition tf = project.Timeframes.Create();
            tf.Name = "shared";
            IInstrumentDefinition ins = project.Instruments.Create();
            ins.Name = "shared";
            project.Timeframes.Add(tf);
            project.Instruments.Add(ins);
            // Attached a second time, as the project already is on creation.
            NamesUniquenessService.Instance.AttachProject(project);

            // A name stays taken while one of the entities that share it is left.
            project.Timeframes.Remove(tf);
            // The instrument still holds "shared", so removing the timeframe must not free it.
            Assert.IsFalse(NamesUniquenessService.Instance.IsNameUnique(project, "shared"));
            // A rename frees the old name.
            ins.Name = "first";
            // After two renames, "first" must be free again; only the current name stays taken.
            ins.Name = "second";
            Assert.IsTrue(NamesUniquenessService.Instance.IsNameUnique(project, "first"));
        }

        [Test]
        public void FileThatIsNotAProjectGivesProjectFileFormatException()
        {
            // Plain delimited text rather than a project file; loading must throw, not return a
            // partial project.
            File.WriteAllText(mFile, "name;platform\nSample;none\n");
            Assert.Throws<ProjectFileFormatException>(() => mWizard.LoadProject(mFile));
        }

        [Test]
        public void ProjectWithoutAvailableTargetPlatformIsNotSaved()
        {
            IStrategyProject project = mWizard.NewProject();
            // A new project has no available target platform, so saving returns false and creates
            // no file.
            Assert.IsFalse(mWizard.SaveProject(project, mFile));
            Assert.IsFalse(File.Exists(mFile));
        }

        /// <summary>
        /// Every saved field of the project, one line per entity, in collection order.
        /// </summary>
        private static string[] Describe(IStrategyProject p)
        {
            // Project properties come first, then the name and platform, then one line per entity
            // in collection order. Matching arrays therefore also require matching order.
            var lines = p.Properties.Select(x => x.ID + "=" + x.Value).ToList();
            lines.Add(p.Name + " " + p.TargetPlatformID);
            lines.AddRange(p.Timeframes.Cast<ITimeframeDefinition>().Select(x => Join(x, x.PlatformTimeframeID, x.IsTickTimeframeSelectAllowed)));
            lines.AddRange(p.Instruments.Cast<IInstrumentDefinition>().Select(x => Join(x, x.PlatformInstrumentID)));
            lines.AddRange(p.DataSources.Cast<IDataSourceDefinition>().Select(x => Join(x, x.InstrumentDefinition.ID,
                x.TimeframeDefinition.ID, x.PriceType, x.StreamType)));
            lines.AddRange(p.CustomParameters.Cast<ICustomParameter>().Select(x => Join(x, x.ValueType, x.HasMinValueRestriction,
                Value(x.MinValue), x.HasMaxValueRestriction, Value(x.MaxValue), Value(x.DefaultValue))));
            foreach (IIndicatorDefinition x in p.Indicators)
            {
                IPlatformIndicatorConfiguration c = x.PlatformIndicatorConfiguration;
                // A missing datasource or configuration becomes null, which string.Join writes as
                // an empty field.
                lines.Add(Join(x, x.Datasource == null ? null : x.Datasource.ID, c == null ? null : c.Indicator.ID + " " + c.DatasourceValueType));
                // Parameters follow the indicator's own order; each shows either its value or the
                // ID of the entity it refers to.
                if (c != null)
                    lines.AddRange(c.Indicator.Parameters.Select(prm => prm.ID + ":" + (c.GetByID(prm.ID).IsValue
                        ? Value(c.GetByID(prm.ID).Value) : c.GetByID(prm.ID).Entity.ID)));
            }
            lines.AddRange(p.Expressions.Cast<IExpressionDefinition>().Select(x => Join(x, x.CalculationTimeframe.ID, x.Formula.AsString())));
            foreach (IActivationPointDefinition x in p.ActivationPoints)
            {
                lines.Add(Join(x, x.EventPeriodTimeframe.ID, x.Condition.AsString()));
                foreach (IAction a in x.Actions)
                {
                    ICreateOrderAction order = a as ICreateOrderAction;
                    IOpenPositionAction open = a as IOpenPositionAction;
                    // Fields that do not apply to an action's type are null and join as empty
                    // fields, so lines for different action types stay comparable.
                    lines.Add(Join(a, a.Type, order == null ? null : order.Instrument.ID + " " + order.OrderSide,
                        open == null ? null : Join(open.Volume, open.Volume.Value) + Join(open.Limit, open.Limit.Value)
                            + Join(open.Stop, open.Stop.Value) + open.IsTrailingStop,
                        a is IPlaySoundAction ? ((IPlaySoundAction)a).SoundFileOption.ToString() : null,
                        a is ISendEmailAction ? ((ISendEmailAction)a).Subject + "/" + ((ISendEmailAction)a).Message : null,
                        a is IShowAlertAction ? ((IShowAlertAction)a).Instrument.ID + ((IShowAlertAction)a).Message
                            + ((IShowAlertAction)a).AllowUserToStop : null));
                }
            }
            return lines.ToArray();
        }

        /// <summary>
        /// Stands for a platform indicator; the configuration reads only its ID.
        /// </summary>
        private class MissingIndicator : IPlatformIndicator
        {
            /// <summary>
            /// Parameters and OutputStreams return null; the tests here reach only the ID.
            /// </summary>
            private string mID;
            public MissingIndicator(string sID) { mID = sID; }
            public string ID { get { return mID; } }
            public string Name { get { return mID; } }
            public string Description { get { return mID; } }
            public RequiredSourceTypes RequiredSourceType { get { return RequiredSourceTypes.Bar; } }
            public IPlatformIndicatorParameters Parameters { get { return null; } }
            public PlatformIndicatorTypes IndicatorType { get { return PlatformIndicatorTypes.Indicator; } }
            public IPlatformIndicatorOutputStreams OutputStreams { get { return null; } }
            public string GroupName { get { return mID; } }
        }

        private static string Join(IModelEntity entity, params object[] fields)
        {
            // string.Join writes each field with ToString and each null as an empty string.
            return entity.ID + " " + entity.Name + " " + string.Join(" ", fields);
        }

        private static string Join<T>(IEntityReferenceOrValue<ICustomParameter, T> v, T value)
        {
            // Gives either the value or "@" plus the referenced entity's ID, with a trailing space
            // so three results concatenate, e.g. "5 " or "@p1 ".
            return v.IsValue ? value + " " : "@" + (v.Entity == null ? null : v.Entity.ID) + " ";
        }

        private static string Value(IParameterValue v)
        {
            // Empty or null values give "-". Otherwise the type comes first and the value is read
            // by type: Double and Color by their own getters, and any other type as an integer.
            return v == null || v.IsEmpty ? "-" : v.Type + ":" + (v.Type == Interfaces.PlatformAdapter.PlatformValueTypes.Double
                ? v.GetDouble().ToString() : v.Type == Interfaces.PlatformAdapter.PlatformValueTypes.Color
                ? v.GetColor().ToString() : v.GetInteger().ToString());
        }
    }
}
