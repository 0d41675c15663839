/*
 * Runs the wizard step where the strategy's activation points are edited, linking the project
 * model, the step view and the host area that shows the view. The constructor subscribes to the
 * project's activation-point changing event and to the view's data-changed and invalid-data
 * events. Those handlers reset the validity flag and pass the news on through OnStepDataChanged or
 * NeedValidation. The step can be entered only when a platform adapter exists and the data sources
 * are present and valid. It counts as valid only when at least one activation point exists.
 */
using System;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;
using Zalsatix.StrategyWizard.Properties;

namespace Zalsatix.StrategyWizard.Controllers
{
    class ActivationPointsStepController : IWizardStep, IController
    {
        #region Model

        IStrategyProject mProject;

        #endregion

        #region View

        IActivationPointsStepView mView;
        IChildViewPlacement mPlacement;

        #endregion

        #region Constructor

        string mStepID;
        string mTitle;

        public ActivationPointsStepController( IStrategyProject projectData, IActivationPointsStepView view, string sStepID, string sTitle, IChildViewPlacement placement )
        {
            mProject = projectData;
            mView = view;
            mPlacement = placement;
            mStepID = sStepID;
            mTitle = sTitle;
            mProject.OnActivationPointsChanging += new EventHandler<OnProjectDataChangingEventArgs<IActivationPointDefinition>>( mProject_OnActivationPointsChanging );
            mView.OnDataChanged += new EventHandler( mView_OnDataChanged );
            mView.OnInvalidData += new EventHandler( mView_OnInvalidData );
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Marks the step invalid at once and asks the wizard to re-check, passing on the view's
        /// event args unchanged.
        /// </summary>
        void mView_OnInvalidData( object sender, EventArgs e )
        {
            mIsValidCache = false;
            if( NeedValidation != null )
                NeedValidation( this, e );
        }

        #endregion

        #region Events

        public event EventHandler OnStepDataChanged;
        public event EventHandler NeedValidation;

        #endregion Events

        #region IWizardStep Members

        /// <summary>
        /// Null means unknown. It becomes false on invalid view data, null after any data change,
        /// and otherwise holds the last result of IsValid.
        /// </summary>
        bool? mIsValidCache = null;
        public bool IsValid()
        {
            // All three checks must pass, so an empty list is never valid. For example, two
            // model-valid points with one error in the view gives false.
            mIsValidCache = mProject.ActivationPoints.Validate() && !mView.HasErrors() && mProject.ActivationPoints.Count > 0;
            return mIsValidCache.Value;
        }

        public bool HasData()
        {
            return mProject.ActivationPoints.Count > 0;
        }

        public string StepID
        {
            get { return mStepID; }
        }

        public string Title
        {
            get { return mTitle; }
        }

        public bool IsAllowed()
        {
            // Because of short-circuiting, the data sources are validated only when an adapter
            // exists and the list is not empty.
            return WizardUtils.GetPlatformAdapter( mProject ) != null && mProject.DataSources.Count > 0 && mProject.DataSources.Validate();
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
            mPlacement.PlaceChildView(mView);
            mView.ShowView();
        }

        public void Deactivate()
        {
            mView.HideView();
            // Removes the child view only if this step's view is still the placed one, so
            // deactivating leaves another step's view in place.
            if( mPlacement.ChildView == mView )
                mPlacement.RemoveChildView();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Hides and unplaces the view before dropping the placement reference, because
            // Deactivate needs mPlacement.
            Deactivate();
            mPlacement = null;
        }

        #endregion

        #region Event handlers

        void mProject_OnActivationPointsChanging( object sender, OnProjectDataChangingEventArgs<IActivationPointDefinition> e )
        {
            // Only removals ask the user, and declining the confirmation cancels the removal
            // through e.Cancel. Confirmed removals and every other change kind just clear the
            // validity flag.
            if( e.ChangeKind == ProjectDataChangeKinds.Removing && !DialogService.ShowDialog( Properties.Resources.STR_ACTIVATIONPOINT_REMOVE_WARNING, DialogService.DialogTypes.Confirmation ) )
                e.Cancel = true;
            else
                mIsValidCache = null;
        }

        void mView_OnDataChanged( object sender, EventArgs e )
        {
            mIsValidCache = null;
            if( OnStepDataChanged != null )
                OnStepDataChanged( this, EventArgs.Empty );
        }

        #endregion

        #region Data Transfer between Model and View

        void UpdateViewFromModel()
        {

        }

        void UpdateModelFromView()
        {

        }

        #endregion
    }

}
