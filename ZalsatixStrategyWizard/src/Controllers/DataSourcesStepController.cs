/*
 * Runs the wizard step where the project's data sources are edited. Activate puts its view into
 * the host placement, and Deactivate takes it out again. Through IWizardStep it tells the wizard
 * when the step may be entered and when it is valid. View edits are passed on as
 * OnStepDataChanged, and invalid-data reports are passed on as NeedValidation. When a data source
 * is about to be removed and any indicator, expression or activation point still uses it, the user
 * is asked to confirm, and a refusal cancels the removal.
 */
using System;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Controllers
{
    class DataSourcesStepController : IWizardStep, IController
    {
        private IStrategyProject mProject;
        private IDatasourcesStepView mView;
        private IChildViewPlacement mPlacement;

        private string mStepID;
        private string mTitle;

        private bool? mIsValidCache = null;
        /// <summary>
        /// The project and view handlers are attached here, not in Activate, so removal checks and
        /// change forwarding also run while the step is not shown.
        /// </summary>
        public DataSourcesStepController(IStrategyProject projectData, IDatasourcesStepView view, string sStepID, string sTitle, IChildViewPlacement placement)
        {
            mProject = projectData;
            mView = view;
            mPlacement = placement;

            mStepID = sStepID;
            mTitle = sTitle;

            mProject.OnDataSourcesChanging += new EventHandler<OnProjectDataChangingEventArgs<IDataSourceDefinition>>(mProject_OnDataSourcesChanging);

            mView.OnDataChanged += new EventHandler(mView_OnDataChanged);
            mView.OnInvalidData += new EventHandler(mView_OnInvalidData);
        }

        /// <summary>
        /// Invalid view data marks the step invalid and raises NeedValidation with the view's own
        /// event args, so the wizard can check the step again.
        /// </summary>
        void mView_OnInvalidData(object sender, EventArgs e)
        {
            mIsValidCache = false;

            if (NeedValidation != null)
            {
                NeedValidation(this, e);
            }

        }

        #region IWizardStep Members

        public event EventHandler OnStepDataChanged;
        public event EventHandler NeedValidation;

        /// <summary>
        /// The step is valid only if the data-source list validates, the view reports no errors and
        /// at least one source exists, so an empty list that validates still gives false. The
        /// &amp;&amp; chain short-circuits, so HasErrors is not called when Validate returns false.
        /// </summary>
        public bool IsValid()
        {
            mIsValidCache =
                mProject.DataSources.Validate() &&
                !mView.HasErrors() &&
                mProject.DataSources.Count > 0;

            return mIsValidCache.Value;
        }

        public bool HasData()
        {
            return mProject.DataSources.Count > 0;
        }

        public string StepID
        {
            get
            {
                return mStepID;
            }
        }

        public string Title
        {
            get
            {
                return mTitle;
            }
        }

        /// <summary>
        /// The step can be entered only after at least one instrument and one timeframe exist and
        /// the timeframes validate.
        /// </summary>
        public bool IsAllowed()
        {
            return
                mProject.Instruments.Count > 0 &&
                mProject.Timeframes.Count > 0 &&
                mProject.Timeframes.Validate();
        }

        public bool IsOptional()
        {
            return false;
        }

        public bool IsInterruptable()
        {
            return true;
        }

        #endregion


        #region IController Members

        public void Activate()
        {
            mPlacement.PlaceChildView(mView);
            mView.ShowView();
        }

        /// <summary>
        /// The view is removed only if it is still the placement's current child, so a view that
        /// another controller has placed there stays in place.
        /// </summary>
        public void Deactivate()
        {
            mView.HideView();
            if (mPlacement.ChildView == mView)
            {
                mPlacement.RemoveChildView();
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Deactivate must run before the placement is cleared, because it reads mPlacement.
        /// </summary>
        public void Dispose()
        {
            Deactivate();
            mPlacement = null;
        }

        #endregion

        /// <summary>
        /// Only Removing changes are checked. If the source is in use and the warning dialog
        /// returns false, e.Cancel stops the removal and the handler returns early, so the cached
        /// result stays. Confirmed removals and all other change kinds reach the reset at the end.
        /// </summary>
        private void mProject_OnDataSourcesChanging(object sender, OnProjectDataChangingEventArgs<IDataSourceDefinition> e)
        {
            if(e.ChangeKind == ProjectDataChangeKinds.Removing )
            {
                if (HasIndicatorsWithDatasource(e.ChangedObject) ||
                    HasExpressionsWithDatasource(e.ChangedObject) ||
                    HasActionPointsWithDatasource(e.ChangedObject)
                    )
                {
                    if (!DialogService.ShowDialog(Resources.STR_DATASOURCE_REMOVE_WARNING, DialogService.DialogTypes.Warning))
                    {
                        e.Cancel = true;
                        return;
                    }                    
                }
            }

            mIsValidCache = null;
        }

        /// <summary>
        /// Any view edit clears the cached validity, then raises OnStepDataChanged with
        /// EventArgs.Empty rather than the view's args.
        /// </summary>
        private void mView_OnDataChanged(object sender, EventArgs e)
        {
            mIsValidCache = null;

            if (OnStepDataChanged != null)
            {
                OnStepDataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Compares each indicator's data source with CommonUtils.IsEquals and returns true at the
        /// first match.
        /// </summary>
        private bool HasIndicatorsWithDatasource(IDataSourceDefinition dsDef)
        {
            foreach (IIndicatorDefinition ind in this.mProject.Indicators)
            {
                if (CommonUtils.IsEquals(ind.Datasource, dsDef))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An expression uses the source when its formula's dependency list has an entry for the
        /// source's ID.
        /// </summary>
        private bool HasExpressionsWithDatasource(IDataSourceDefinition dsDef)
        {
            foreach( IExpressionDefinition exp in mProject.Expressions )
            {
                if(exp.Formula.Dependencies.GetByModelEntityID(dsDef.ID) != null )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same ID lookup as for expressions, applied to the dependencies of each
        /// activation point's condition.
        /// </summary>
        private bool HasActionPointsWithDatasource(IDataSourceDefinition dsDef)
        {
            foreach (IActivationPointDefinition ap in mProject.ActivationPoints)
            {
                if (ap.Condition.Dependencies.GetByModelEntityID(dsDef.ID) != null)
                {
                    return true;
                }
            }

            return false;
        }

    }
}
