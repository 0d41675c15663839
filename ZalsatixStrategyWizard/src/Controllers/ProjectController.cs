/*
 * Hosts a strategy project as a step-by-step wizard and routes user commands to a WizardEngine,
 * which decides what navigation is allowed. The constructor builds nine step controllers in a
 * fixed order, each with its own view shown in the project view's workspace. The controller also
 * serves as the engine's IStepsProvider. Engine state changes and step events all go through
 * UpdateCurrentStep, which keeps the step panel and the command buttons in line with the engine.
 * Cancel and Finish end by raising Close, with confirmation dialogs and, on Finish, code
 * generation first.
 */
using System;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Views;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Controllers
{
    internal class ProjectController : IController, IDisposable, IStepsProvider
    {
        private IProjectView mView;
        private IChildViewPlacement mParentPlacement;
        /// <summary>
        /// Lookup from step ID to step; it always holds the same steps as mSteps because AddStep is
        /// the only place either is filled.
        /// </summary>
        private Dictionary<string, IWizardStep> mStepsIDMap;
        /// <summary>
        /// Wizard order of the steps; a step's position here is also its index in the step panel.
        /// </summary>
        private List<IWizardStep> mSteps;
        private StepPanelController mStepPanelController;
        private WizardEngine mWizard;
        /// <summary>
        /// Set once any step reports a data change. Nothing in this class sets it back to false.
        /// Cancel asks for confirmation and Finish saves before closing only while it is set.
        /// </summary>
        private bool mDraft;
        private IStrategyProject mProject;

        /// <summary>
        /// The order of steps matters. The project and view are stored before InitStepsProvider,
        /// which reads mProject and mView.WorkspacePlacement. The step list is filled before the
        /// engine is created, because the engine is handed this object as its steps provider.
        /// </summary>
        public ProjectController(IProjectView view, IChildViewPlacement viewPlacement, IStrategyProject project, WizardMode mode)
        {
            mView = view;
            mParentPlacement = viewPlacement;
            mProject = project;

            mView.OnCommand += new EventHandler<ViewCommandEventArgs<ProjectViewCommands>>(mView_OnCommand);
            
            //Creating steps IDsMapping 
            InitStepsProvider();

            //Creating step panel controller
            mStepPanelController = new StepPanelController(new StepPanelView(), mView.StepsPanelPlacement);
            mStepPanelController.OnCommand += new EventHandler<ViewCommandEventArgs<StepPanelViewCommands>>(mStepPanelController_OnCommand);
            
            //Creating wizard controller
            mWizard = new WizardEngine(this, mode);
            mWizard.WizardStateChanged += new EventHandler<WizardStateChangedEventArgs>(mWizard_OnWizardStateChanged);
        }

        /// <summary>
        /// The setter is internal so other classes in the assembly can clear or set the flag, for
        /// example after saving.
        /// </summary>
        public bool IsProjectDraft
        {
            get { return mDraft; }
            internal set { mDraft = value; }
        }

        public IStrategyProject Project
        {
            get { return mProject; }
        }

        #region IController Members

        public event EventHandler Close;

        /// <summary>
        /// Places and shows the project view before the step panel, then sends the engine to the
        /// first step. When the engine reports a new current step, mWizard_OnWizardStateChanged
        /// reloads it into the workspace.
        /// </summary>
        public void Activate()
        {
            mParentPlacement.PlaceChildView(mView);
            mView.ShowView();

            mStepPanelController.Activate();
            mWizard.GotoStep(StepsProvider.GetStepByID(StepsProvider.GetFirstStepID()));
        }

        public void Deactivate()
        {
            mView.HideView();
            mParentPlacement.RemoveChildView();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only releases the references and detaches the view. The step controllers and event
        /// subscriptions are left as they are.
        /// </summary>
        public void Dispose()
        {
            mView = null;
            //child view also must be disposed but there is no
            //disposing capabilities for controls through the
            //IViewPlacement interface
            mParentPlacement.RemoveChildView();
            mParentPlacement = null;
        }

        #endregion

        #region IStepsProvider Members

        /// <summary>
        /// Returns the zero-based position found by a linear scan. For steps A, B, C, the ID of B
        /// gives 1. An ID that is not in the list throws IndexOutOfRangeException instead of
        /// returning a sentinel.
        /// </summary>
        public int NumberOfStepsBefore(string sStepID)
        {
            int iRet = 0;
            foreach (IWizardStep step in mSteps)
            {
                if (step.StepID == sStepID) return iRet;
                iRet++;
            }

            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// With three steps, B gives 3 - 1 - 1 = 1 and the last step gives 0. An unknown ID throws
        /// through NumberOfStepsBefore.
        /// </summary>
        public int NumberOfStepsAfter(string sStepID)
        {
            return mSteps.Count - NumberOfStepsBefore(sStepID) - 1;
        }

        /// <summary>
        /// An unknown ID throws KeyNotFoundException from the dictionary indexer. Null means the
        /// step is already the first one.
        /// </summary>
        public string GetPreviousStepID(string sStepID)
        {
            IWizardStep step = mStepsIDMap[sStepID];
            int i = mSteps.IndexOf(step);
            if (i == 0) return null;
            return mSteps[i-1].StepID;
        }

        /// <summary>
        /// Returns null at the last step, so the caller can tell the end of the wizard from a valid
        /// ID.
        /// </summary>
        public string GetNextStepID(string sStepID)
        {
            IWizardStep step = mStepsIDMap[sStepID];
            int i = mSteps.IndexOf(step);
            if (i == mSteps.Count - 1) return null;
            return mSteps[i+1].StepID;
        }

        /// <summary>
        /// Null when no steps were added. Activate passes that on through GetStepByID, which maps
        /// null to a null step.
        /// </summary>
        public string GetFirstStepID()
        {
            if (mSteps.Count == 0) return null;
            return mSteps[0].StepID;
        }

        /// <summary>
        /// Unlike the previous and next lookups, this returns null for a null, empty or unknown ID
        /// instead of throwing.
        /// </summary>
        public IWizardStep GetStepByID(string sStepID)
        {
            if (string.IsNullOrEmpty(sStepID)) return null;
            if (!mStepsIDMap.ContainsKey(sStepID)) return null;
            return mStepsIDMap[sStepID];
        }

        #endregion

        /// <summary>
        /// The panel identifies a step by its boxed int index into mSteps, not by the step object.
        /// A non-int payload or an index outside the list throws. The engine still has the final
        /// say through CanGotoStep.
        /// </summary>
        private void mStepPanelController_OnCommand(object sender, ViewCommandEventArgs<StepPanelViewCommands> e)
        {
            if (e.Command == StepPanelViewCommands.GotoPage)
            {
                int iStepIndex = (int)e.CommandData;
                IWizardStep nextStep = mSteps[iStepIndex];
                if (mWizard.CanGotoStep(nextStep))
                {
                    mWizard.GotoStep(nextStep);
                }
            }
        }

        /// <summary>
        /// Each command is checked with the engine's matching Can... method first, so a button that
        /// is out of date does nothing. Commands not listed here are ignored.
        /// </summary>
        void mView_OnCommand(object sender, ViewCommandEventArgs<ProjectViewCommands> e)
        {
            switch (e.Command)
            {
                case ProjectViewCommands.GoNextStep:
                    {
                        if (mWizard.CanMoveNext())
                        {
                            mWizard.MoveNext();
                        }
                        break;
                    }

                case ProjectViewCommands.GoPreviousStep:
                    {
                        if (mWizard.CanMovePrevious())
                        {
                            mWizard.MovePrevious();
                        }
                        break;
                    }

                case ProjectViewCommands.Cancel:
                    {
                        if (mWizard.CanCancel())
                        {
                            // The engine's Cancel runs before DoCancel, so its state has changed
                            // before the user is asked to confirm.
                            mWizard.Cancel();
                            DoCancel();
                        }
                        break;
                    }

                case ProjectViewCommands.Finish:
                    {
                        if (mWizard.CanFinish())
                        {
                            // The engine is finished before generation starts. DoFinish decides
                            // whether the wizard actually closes.
                            mWizard.Finish();
                            DoFinish();
                        }
                        break;
                    }

                case ProjectViewCommands.GotoStep:
                    {
                        // Unlike the panel's GotoPage, this command carries the step object
                        // itself.
                        IWizardStep nextStep = (IWizardStep)e.CommandData;
                        if (mWizard.CanGotoStep(nextStep))
                        {
                            mWizard.GotoStep(nextStep);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// The step is reloaded into the workspace only when the engine moved to a different step.
        /// A state change within the same step only refreshes the panel and buttons.
        /// </summary>
        void mWizard_OnWizardStateChanged(object sender, WizardStateChangedEventArgs e)
        {
            //Refreshing state of the current step
            UpdateCurrentStep(!CommonUtils.IsEquals(e.CurrentStep, e.PreviousStep));
        }

        /// <summary>
        /// The order of the AddStep calls below is the wizard order and the panel order. Each step
        /// gets a new GUID string as its ID, so IDs are unique within this controller but differ on
        /// every run. The general and code-generation steps subscribe only to data changes. The
        /// other seven also raise NeedValidation.
        /// </summary>
        private void InitStepsProvider()
        {
            mStepsIDMap = new Dictionary<string, IWizardStep>();
            mSteps = new List<IWizardStep>();

            GeneralStepView generalView = new GeneralStepView();
            GeneralStepController genStep = new GeneralStepController(mProject, generalView,
                Guid.NewGuid().ToString(),
                Properties.Resources.STR_GENERAL_STEP_TITLE,
                mView.WorkspacePlacement);
            AddStep(genStep);
            genStep.OnStepDataChanged += new EventHandler(OnStepDataChangedHandler);

            // Most step views get the project and the project collection they edit.
            InstrumentsStepView instrumentsView = new InstrumentsStepView(mProject, mProject.Instruments);
            InstrumentsStepController instrumentsStep = new InstrumentsStepController(mProject, instrumentsView,
                Guid.NewGuid().ToString(),
                Properties.Resources.STR_INSTRUMENTS_STEP_TITLE,
                mView.WorkspacePlacement);
            AddStep(instrumentsStep);
            instrumentsStep.OnStepDataChanged += new EventHandler(OnStepDataChangedHandler);
            instrumentsStep.NeedValidation += new EventHandler(OnStepNeedValidation);

            TimeframesStepView timeframesView = new TimeframesStepView(mProject, mProject.Timeframes);
            TimeframesStepController timeframeStep = new TimeframesStepController(mProject, timeframesView,
                Guid.NewGuid().ToString(),
                Properties.Resources.STR_TIMEFRAMES_STEP_TITLE,
                mView.WorkspacePlacement);
            AddStep(timeframeStep);
            timeframeStep.OnStepDataChanged += new EventHandler(OnStepDataChangedHandler);
            timeframeStep.NeedValidation += new EventHandler(OnStepNeedValidation);

            DatasourcesStepView datasourcesView = new DatasourcesStepView(mProject, mProject.DataSources);
            DataSourcesStepController dataSourcesStep = new DataSourcesStepController(mProject, datasourcesView,
                Guid.NewGuid().ToString(),
                Properties.Resources.STR_DATASOURCSE_STEP_TITLE,
                mView.WorkspacePlacement);
            AddStep(dataSourcesStep);
            dataSourcesStep.OnStepDataChanged += new EventHandler(OnStepDataChangedHandler);
            dataSourcesStep.NeedValidation += new EventHandler(OnStepNeedValidation);

            CustomParametersStepView customParsView = new CustomParametersStepView(mProject, mProject.CustomParameters);
            CustomParametersStepController customParsStep = new CustomParametersStepController(mProject, customParsView,
                Guid.NewGuid().ToString(),
                Properties.Resources.STR_CUSTOMPARAMETERS_STEP_TITLE,
                mView.WorkspacePlacement);
            AddStep(customParsStep);
            customParsStep.OnStepDataChanged += new EventHandler(OnStepDataChangedHandler);
            customParsStep.NeedValidation += new EventHandler(OnStepNeedValidation);

            IndicatorsStepView indicatorsView = new IndicatorsStepView(mProject, mProject.Indicators);
            IndicatorsStepController indicatorsStep = new IndicatorsStepController(mProject, indicatorsView,
                Guid.NewGuid().ToString(),
                Properties.Resources.STR_INDICATORS_STEP_TITLE,
                mView.WorkspacePlacement);
            AddStep(indicatorsStep);
            indicatorsStep.OnStepDataChanged += new EventHandler(OnStepDataChangedHandler);
            indicatorsStep.NeedValidation += new EventHandler(OnStepNeedValidation);

            ExpressionsStepView expressionsStepView = new ExpressionsStepView(mProject, mProject.Expressions);
            ExpressionsStepController expressionsStep = new ExpressionsStepController(mProject, expressionsStepView,
                Guid.NewGuid().ToString(),
                Properties.Resources.STR_EXPRESSIONS_STEP_TITLE,
                mView.WorkspacePlacement);
            AddStep(expressionsStep);
            expressionsStep.OnStepDataChanged += new EventHandler(OnStepDataChangedHandler);
            expressionsStep.NeedValidation += new EventHandler(OnStepNeedValidation);

            ActivationPointsStepView apView = new ActivationPointsStepView(mProject, mProject.ActivationPoints);
            ActivationPointsStepController apStep = new ActivationPointsStepController(mProject, apView,
                Guid.NewGuid().ToString(),
                Properties.Resources.STR_ACTIVATIONPOINT_STEP_TITLE,
                mView.WorkspacePlacement);
            AddStep(apStep);
            apStep.OnStepDataChanged += new EventHandler(OnStepDataChangedHandler);
            apStep.NeedValidation += new EventHandler(OnStepNeedValidation);

            CodegenerationStepView cgView = new CodegenerationStepView(mProject);
            CodegenerationStepController cgStep = new CodegenerationStepController(mProject, cgView,
                Guid.NewGuid().ToString(),
                Properties.Resources.STR_CODEGENERATION_STEP_TITLE,
                mView.WorkspacePlacement);
            AddStep(cgStep);
            cgStep.OnStepDataChanged += new EventHandler(OnStepDataChangedHandler);
        }

        /// <summary>
        /// Re-checks validity and button states without marking the project as changed and without
        /// reloading the step.
        /// </summary>
        private void OnStepNeedValidation(object sender, EventArgs e)
        {
            UpdateCurrentStep(false);
        }

        /// <summary>
        /// Any edit in any step marks the project as draft. From then on, Cancel asks for
        /// confirmation and Finish saves before closing.
        /// </summary>
        private void OnStepDataChangedHandler(object sender, EventArgs e)
        {
            IsProjectDraft = true;
            UpdateCurrentStep(false);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate ID before the list is touched, so the two
        /// collections never get out of step.
        /// </summary>
        private void AddStep(IWizardStep step)
        {
            mStepsIDMap.Add(step.StepID, step);
            mSteps.Add(step);
        }

        /// <summary>
        /// Returns this object typed as the interface, so Activate calls the provider members
        /// through IStepsProvider.
        /// </summary>
        private IStepsProvider StepsProvider
        {
            get { return this; }
        }

        /// <summary>
        /// Returns index of the step in the list of available steps
        /// </summary>
        private int GetIndexOfStep(IWizardStep step)
        {
            // Returns -1 when the step is not in the list, for example when the engine has no
            // current step.
            return mSteps.IndexOf(step);
        }

        /// <summary>
        /// Selects the current step in the panel, activates or refreshes it, then recomputes every
        /// step's panel state. A step is enabled only if the engine would allow going to it.
        /// Validity is checked only for enabled steps, so a disabled step keeps whatever error text
        /// it had before. IsValid runs for every enabled step on each refresh, including each
        /// keystroke-level data change a step reports.
        /// </summary>
        private void UpdateCurrentStep(bool needReload)
        {
            IWizardStep curStep = mWizard.CurrentStep;
            //Refreshing steps panel
            mStepPanelController.SelectedStepIndex = GetIndexOfStep(curStep);

            ActivateCurrentStepInWorkspace(needReload);

            for (int i = 0; i < mSteps.Count; i++)
            {
                IWizardStep step = mSteps[i];
                bool stepEnabled = mWizard.CanGotoStep(step);
                mStepPanelController.EnableStep(i, stepEnabled);
                if (stepEnabled)
                {
                    if (step.IsValid())
                    {
                        mStepPanelController.SetStepError(i, null);
                    }
                    else
                    {
                        mStepPanelController.SetStepError(i, Properties.Resources.ERR_STEP_INVALID);
                    }
                }
            }
        }

        private void ActivateCurrentStepInWorkspace(bool needReload)
        {
            if (needReload)
            {
                ((IController)mWizard.CurrentStep).Activate();
            }

            // Runs even without a reload, because a data change can alter what Finish or Next
            // allow.
            RefreshCommandStates();
        }

        /// <summary>
        /// Maps each of the engine's four Can... answers to Enabled or Disabled. Going directly to
        /// a step has no button here; the step panel handles that state instead.
        /// </summary>
        private void RefreshCommandStates()
        {
            mView.CommandManager.SetupCommandState(ProjectViewCommands.Finish,
                mWizard.CanFinish() ? ViewCommandStates.Enabled : ViewCommandStates.Disabled);

            mView.CommandManager.SetupCommandState(ProjectViewCommands.Cancel,
                mWizard.CanCancel() ? ViewCommandStates.Enabled : ViewCommandStates.Disabled);

            mView.CommandManager.SetupCommandState(ProjectViewCommands.GoNextStep,
                mWizard.CanMoveNext() ? ViewCommandStates.Enabled : ViewCommandStates.Disabled);

            mView.CommandManager.SetupCommandState(ProjectViewCommands.GoPreviousStep,
                mWizard.CanMovePrevious() ? ViewCommandStates.Enabled : ViewCommandStates.Disabled);
        }

        /// <summary>
        /// A project with no recorded changes closes at once. A draft closes only if the user
        /// confirms that changes will be lost; if not, the wizard stays open.
        /// </summary>
        private void DoCancel()
        {
            if (IsProjectDraft)
            {
                if (DialogService.ShowDialog(Zalsatix.StrategyWizard.Properties.Resources.STR_CANCEL_LOSES, DialogService.DialogTypes.Confirmation))
                {
                    OnClose();
                }
            }
            else
            {
                OnClose();
            }
        }

        private void DoFinish()
        {
            // The generator is taken from the platform adapter chosen for this project.
            ICodeGenerator gen = WizardUtils.GetPlatformAdapter(mProject).SourceCodeGenerator;
            // The log is named after the target file plus ".log", so a target of Strategy.cs gives
            // Strategy.cs.log. The using block disposes the reporting service after generation and
            // all the dialogs below.
            using (CodeGenerationReportingService reportService =
                new CodeGenerationReportingService(
                    string.Format("{0}.log", Project.Properties.GetByID(ProjectProperties.TargetFileName).Value), gen))
            {

                // The target file property's value is cast to string here but only formatted for
                // the log name above, so a non-string value throws only at this point.
                CodeGenerationResults result = gen.Generate(
                    (string)mProject.Properties.GetByID(ProjectProperties.TargetFileName).Value,
                    mProject,
                    MainController.Instance.UserOptions);

                switch (result)
                {
                    case CodeGenerationResults.OK:
                        {
                            DialogService.ShowDialog(Properties.Resources.STR_CODE_GENERATED_SUCCESSFUL, DialogService.DialogTypes.Information);

                            // A draft project must be saved successfully before closing. If the
                            // save returns false, the wizard stays open even after the user
                            // confirmed the exit.
                            if (IsProjectDraft)
                            {
                                if (DialogService.ShowDialog(Properties.Resources.STR_CONFIRM_EXIT, DialogService.DialogTypes.Confirmation))
                                {
                                    if (MainController.Instance.SaveProject())
                                    {
                                        OnClose();
                                    }
                                }
                            }
                            else
                            {
                                if (DialogService.ShowDialog(Properties.Resources.STR_CONFIRM_EXIT, DialogService.DialogTypes.Confirmation))
                                {
                                    OnClose();
                                }
                            }

                            break;
                        }

                    // Warnings and failures only show a message and keep the wizard open, so the
                    // user can correct the project and finish again.
                    case CodeGenerationResults.GeneratedWithWarnings:
                        {
                            DialogService.ShowDialog(Properties.Resources.STR_CODE_GENERATED_WARNING, DialogService.DialogTypes.Warning);
                            break;
                        }

                    case CodeGenerationResults.Failed:
                        {
                            DialogService.ShowDialog(Properties.Resources.STR_CODE_GENERATED_FAIL, DialogService.DialogTypes.Error);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Raised only when someone has subscribed. The owner uses it to remove this wizard.
        /// </summary>
        private void OnClose()
        {
            if (Close != null)
            {
                Close(this, EventArgs.Empty);
            }
        }
    }
}
