using System;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Controllers
{
    /// <summary>
    /// The last wizard step: where the script is written, whether a strategy is generated and
    /// whether it is installed to the platform. It copies the TargetFileName, GenerateStrategy and
    /// InstallStrategyToPlatform project properties between the project and the view.
    /// </summary>
    internal class CodegenerationStepController : IWizardStep, IController, IDisposable
    {
        #region declaration

        private IStrategyProject mProject;
        private ICodegenerationStepView mView;
        private IChildViewPlacement mPlacement;
        /// <summary>
        /// Set while Activate copies the model into the view, so the view's change events are not
        /// written back.
        /// </summary>
        private bool mIsActivation;

        public event EventHandler OnStepDataChanged;
        public event EventHandler NeedValidation;

        private string mStepID;
        private string mTitle;

        #endregion

        #region constructor

        public CodegenerationStepController(IStrategyProject projectData, ICodegenerationStepView view, string sStepID, string sTitle, IChildViewPlacement placement)
        {
            mProject = projectData;
            mView = view;
            mPlacement = placement;

            mStepID = sStepID;
            mTitle = sTitle;

            mView.OnDataChanged += new EventHandler(mView_OnDataChanged);

            // The view holds the target from the start, so IsValid answers before the step is
            // visited.
            mIsActivation = true;
            try
            {
                UpdateViewFromModel();
            }
            finally
            {
                mIsActivation = false;
            }
        }

        #endregion

        #region IWizardStep methods implementation

        /// <summary>
        /// The view marks an empty target and a target in a folder that does not exist.
        /// </summary>
        public bool IsValid()
        {
            return !mView.HasErrors();
        }

        public bool HasData()
        {
            return !string.IsNullOrEmpty((string)mProject.Properties.GetByID(ProjectProperties.TargetFileName).Value);
        }

        public string StepID
        {
            get { return mStepID; }
        }

        public string Title
        {
            get { return mTitle; }
        }

        /// <summary>
        /// The install choice depends on the platform adapter, so a platform must be chosen.
        /// </summary>
        public bool IsAllowed()
        {
            return WizardUtils.GetPlatformAdapter(mProject) != null;
        }

        public bool IsOptional()
        {
            return false;
        }

        public bool IsInterruptable()
        {
            return true;
        }

        public void Activate()
        {
            mIsActivation = true;
            try
            {
                mPlacement.PlaceChildView(mView);
                mView.ShowView();
                UpdateViewFromModel();
            }
            finally
            {
                mIsActivation = false;
            }
        }

        public void Deactivate()
        {
            mView.HideView();
            if (mPlacement.ChildView == mView)
                mPlacement.RemoveChildView();
        }

        public void Dispose()
        {
            this.Deactivate();
            mPlacement = null;
        }

        #endregion

        #region private members

        private void mView_OnDataChanged(object sender, EventArgs e)
        {
            if (mIsActivation)
                return;

            UpdateModelFromView();

            if (OnStepDataChanged != null)
                OnStepDataChanged(this, EventArgs.Empty);
        }

        private void UpdateViewFromModel()
        {
            mView.TargetFileName = (string)mProject.Properties.GetByID(ProjectProperties.TargetFileName).Value;
            mView.DoesGenerateStrategy = (bool)mProject.Properties.GetByID(ProjectProperties.GenerateStrategy).Value;
            mView.DoesInstallToPlatform = (bool)mProject.Properties.GetByID(ProjectProperties.InstallStrategyToPlatform).Value;

            // Installing is offered only where the adapter can do it.
            IPlatformAdapter adapter = WizardUtils.GetPlatformAdapter(mProject);
            IPlatformCapability capability = adapter == null ? null : adapter.Capabilities.GetByID(PlatformCapabilities.CanInstallStrategyToPlatform);
            mView.EnableInstallToPlatform(capability != null && capability.IsSupported);
        }

        private void UpdateModelFromView()
        {
            mProject.Properties.GetByID(ProjectProperties.TargetFileName).Value = mView.TargetFileName;
            mProject.Properties.GetByID(ProjectProperties.GenerateStrategy).Value = mView.DoesGenerateStrategy;
            mProject.Properties.GetByID(ProjectProperties.InstallStrategyToPlatform).Value = mView.DoesInstallToPlatform;
        }

        #endregion
    }
}
