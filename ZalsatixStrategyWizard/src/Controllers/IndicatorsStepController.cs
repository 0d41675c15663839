using System;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Utils;


namespace Zalsatix.StrategyWizard.Controllers
{
    /// <summary>
    /// Wizard step for editing the project's indicators. Validity is cached in a nullable flag:
    /// null means unknown, false means known invalid, and IsValid always recomputes and stores the
    /// result.
    /// </summary>
    class IndicatorsStepController : IWizardStep, IController
    {
        private IStrategyProject mProject;
        private IIndicatorsStepView mView;
        private IChildViewPlacement mPlacement;
        /// <summary>
        /// Null after an indicator or view change, false after an invalid-data or custom-parameter
        /// notice. No path here sets it to true except IsValid.
        /// </summary>
        private bool? mIsValidCache = null;

        private event EventHandler mOnStepDataChanged;
        private event EventHandler mNeedValidation;


        /// <summary>
        /// Creates controller for the indicators step.
        /// </summary>
        /// <param name="projectData">Project data</param>
        /// <param name="view">View</param>
        /// <param name="sStepID">Step ID</param>
        /// <param name="sTitle">Step Title</param>
        /// <param name="placement">Placement of child views</param>
        public IndicatorsStepController(IStrategyProject projectData, IIndicatorsStepView view, string sStepID, string sTitle, IChildViewPlacement placement)
        {
            this.mProject = projectData;
            this.mView = view;
            this.mPlacement = placement;
            this.mStepID = sStepID;
            this.mTitle = sTitle;

            // Subscribes to the Changing event, not a Changed one, so a removal can be cancelled
            // before it is applied.
            this.mProject.OnIndicatorsChanging += mProject_OnIndicatorsChanging;
            this.mProject.OnCustomParametersChanged += mProject_OnCustomParametersChanged;
            this.mView.OnDataChanged += mView_OnDataChanged;
            this.mView.OnInvalidData += mView_OnInvalidData;
        }


        #region Validation notifications
        /// <summary>
        /// Notification that custom parameters were removed/added
        /// Since adding/removing of custom parameters may change results of the 
        /// validation, we need this event handler to mark the step invalid  
        /// when custom parameters have changed
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        private void mProject_OnCustomParametersChanged(object sender, OnProjectDataChangedEventArgs<ICustomParameter> e)
        {
            mIsValidCache = false;
        }


        /// <summary>
        /// Notification that the view contains invalid data.
        /// Since the view may become invalid without submitting any data, we
        /// need this event handler to make sure we return the correct result
        /// when the step is checked for validity
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">event arguments passed on to the validation handlers</param>
        private void mView_OnInvalidData(object sender, EventArgs e)
        {
            mIsValidCache = false;
            if (this.mNeedValidation != null)
                this.mNeedValidation(this, e);
        }
        #endregion



        #region IWizardStep Members

        /// <summary>
        /// Event to notify that data was changed
        /// </summary>
        public event EventHandler OnStepDataChanged
        {
            add
            {
                mOnStepDataChanged += value;
            }
            remove
            {
                mOnStepDataChanged -= value;
            }
        }

        /// <summary>
        /// Register a handler to be notified when the step needs to be validated
        /// </summary>
        public event EventHandler NeedValidation
        {
            add
            {
                mNeedValidation += value;
            }
            remove
            {
                mNeedValidation -= value;
            }
        }

        /// <summary>
        /// Returns true if the step data is valid and the wizard can proceed
        /// </summary>
        public bool IsValid()
        {
            // Both the project's indicator list and the view must be free of errors. The indicator
            // check runs first, and the view is asked only when it passes.
            this.mIsValidCache = mProject.Indicators.Validate() && !mView.HasErrors();
            return this.mIsValidCache.Value;
        }

        /// <summary>
        /// Returns true if there is any data entered into the step, even
        /// if it is invalid. 
        /// </summary>
        public bool HasData()
        {
            // Counts indicators only, so a step with one invalid indicator still reports data.
            return mProject.Indicators.Count > 0;
        }

        string mStepID;
        public string StepID
        {
            get { return mStepID; }
        }

        string mTitle;
        public string Title
        {
            get { return mTitle; }
        }

        /// <summary>
        /// Checks if this step can be performed
        /// </summary>
        public bool IsAllowed()
        {
            // Indicators need a platform adapter and at least one data source, and every data
            // source must validate. An empty data-source list blocks the step even though Validate
            // might pass on it.
            return 
                WizardUtils.GetPlatformAdapter(mProject) != null &&
                                        mProject.DataSources.Count > 0 &&
                                        mProject.DataSources.Validate();
        }

        /// <summary>
        /// Checks if this step can be skipped 
        /// </summary>
        public bool IsOptional()
        {
            return true;
        }

        /// <summary>
        /// Checks if this step can be interrupted
        /// </summary>
        public bool IsInterruptable()
        {
            return true;
        }


        /// <summary>
        /// Activate the step
        /// </summary>
        public void Activate()
        {
            this.mPlacement.PlaceChildView(mView);
            this.mView.ShowView();
        }

        /// <summary>
        /// Deactivate the step
        /// </summary>
        public void Deactivate()
        {
            this.mView.HideView();
            // Removes the view only if it is still the placed child, so deactivating never removes
            // a view another step has placed since.
            if (this.mPlacement.ChildView == this.mView)
                this.mPlacement.RemoveChildView();
        }
        #endregion



        #region Disposable
        /// <summary>
        /// Deactivates first, while mPlacement is still set, because Deactivate dereferences it.
        /// Event subscriptions made in the constructor are left in place.
        /// </summary>
        public void Dispose()
        {
            Deactivate();
            mPlacement = null;
        }
        #endregion



        #region Event handlers
        void mProject_OnIndicatorsChanging(object sender, OnProjectDataChangingEventArgs<IIndicatorDefinition> e)
        {
            // Only removals are checked. Adds and edits fall through to clearing the cache.
            if(e.ChangeKind == ProjectDataChangeKinds.Removing)
            {
                // check if the indicator is in use
                if(HasExpressionsWithIndicator(e.ChangedObject) || HasActivationPointsWithIndicator(e.ChangedObject))
                {
                    // When the user declines the warning, the removal is cancelled and the cache
                    // is left as it was, since the project data does not change.
                    if (!DialogService.ShowDialog(Properties.Resources.STR_INDICATOR_REMOVE_WARNING, DialogService.DialogTypes.Warning))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            // Clears the cache for any change that is not cancelled, so the next IsValid call
            // recomputes it.
            mIsValidCache = null;
        }

        void mView_OnDataChanged(object sender, EventArgs e)
        {
            mIsValidCache = null;
            if (this.mOnStepDataChanged != null)
                this.mOnStepDataChanged(this, EventArgs.Empty);
        }

        bool HasExpressionsWithIndicator(IIndicatorDefinition inDef)
        {
            foreach(IExpressionDefinition expDef in this.mProject.Expressions)
            {
                // A non-null lookup means this formula references the indicator. The loop stops at
                // the first match.
                if (expDef.Formula.Dependencies.GetByModelEntityID(inDef.ID) != null)
                    return true;

            }
            return false;

        }

        bool HasActivationPointsWithIndicator(IIndicatorDefinition inDef)
        {
            foreach (IActivationPointDefinition apDef in this.mProject.ActivationPoints)
            {
                // Only the activation point's Condition dependencies are searched.
                if (apDef.Condition.Dependencies.GetByModelEntityID(inDef.ID) != null)
                    return true;
            }
            return false;

        }
        #endregion

    }
}
