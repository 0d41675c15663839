/*
 * Runs the wizard step that edits the project's timeframes. It shows the timeframes view inside a
 * host placement and tells the wizard when that data changes or may have become invalid. The
 * constructor wires up three events: the project's timeframe-changing event, and the view's
 * data-changed and invalid-data events. View changes clear the cached validity and raise
 * OnStepDataChanged, while invalid input sets the cache to false and raises NeedValidation.
 * Activate places and shows the view, and Deactivate hides and detaches it.
 */
using System;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;
using Zalsatix.StrategyWizard.Properties;

namespace Zalsatix.StrategyWizard.Controllers {

	internal class TimeframesStepController : IWizardStep, IController, IDisposable {
    public TimeframesStepController(IStrategyProject projectData, ITimeframesStepView view, 
      string sStepID, string sTitle, IChildViewPlacement placement) {

      mProject = projectData;
      mView = view;
      mPlacement = placement;
      mStepID = sStepID;
      mTitle = sTitle;

      // Subscribe for data model changing, because model class is persistent
      // between controllers
      mProject.OnTimeframeChanging += new System.EventHandler<OnProjectDataChangingEventArgs<ITimeframeDefinition>>(mProject_OnTimeframeChanging);

      mView.OnDataChanged += new EventHandler(mView_OnDataChanged);
      mView.OnInvalidData += new EventHandler(mView_OnInvalidData);
    }

    /// <summary>
    /// Invalid input sets the cache to false rather than null, so the step counts as invalid until
    /// the next data change or IsValid call.
    /// </summary>
    private void mView_OnInvalidData(object sender, EventArgs e) {
      // Validation cache must be invalidated & wizard must be notified
      mIsValidCache = false;
      // The view's own event args are passed on to the wizard unchanged.
      FireNeedValidation(e);
    }

    #region IWizardStep Members

    public event EventHandler OnStepDataChanged;
    public event EventHandler NeedValidation;

    /// <summary>
    /// Three conditions must all hold: the timeframe collection passes its own validation, the view
    /// reports no errors, and at least one timeframe exists. An empty list is therefore invalid
    /// even with no errors.
    /// </summary>
    public bool IsValid() {
      mIsValidCache = mProject.Timeframes.Validate() && !mView.HasErrors() && mProject.Timeframes.Count > 0;
      return (bool)mIsValidCache;
    }

    public bool HasData() {
      return mProject.Timeframes.Count > 0 ;
    }

    public string StepID { get { return mStepID; } }
    public string Title { get { return mTitle; } }

    /// <summary>
    /// The step is allowed only when the project names a target platform that is found among the
    /// available platforms.
    /// </summary>
    public bool IsAllowed() {
      return WizardUtils.GetPlatformAdapter(mProject) != null;
    }
    
    public bool IsOptional() { return false; }
    public bool IsInterruptable() { return true; }

    public void Activate() {
      mPlacement.PlaceChildView(mView);
      mView.ShowView();
    }

    public void Deactivate() {
      mView.HideView();
      // The view is detached only if it is still the placement's current child, so a view placed
      // by another step stays in place.
      if (mPlacement.ChildView == mView)
        mPlacement.RemoveChildView();
    }

    #endregion

    #region IDisposable Members

    public void Dispose() {
      // Hides and detaches the view before dropping the placement, since Deactivate needs the
      // placement; the project may outlive this controller, so its handler is removed.
      Deactivate();
      mPlacement = null;
      mProject.OnTimeframeChanging -= new System.EventHandler<OnProjectDataChangingEventArgs<ITimeframeDefinition>>(mProject_OnTimeframeChanging);
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Before a timeframe is removed, the user is asked to confirm if any data source still uses
    /// it. Declining sets Cancel and returns early, which leaves the cache as it was. Every other
    /// change, including a confirmed removal, clears the cached validity.
    /// </summary>
    private void mProject_OnTimeframeChanging(object sender, OnProjectDataChangingEventArgs<ITimeframeDefinition> e) {
      if (e.ChangeKind == ProjectDataChangeKinds.Removing) {
        if (HasDatasourcesWithTimeframe(e.ChangedObject)) {
          if (!DialogService.ShowDialog(Resources.STR_TIMEFRAME_REMOVE_WARNING,
            DialogService.DialogTypes.Warning)) {
            e.Cancel = true;
            return ;
          }
        }
      }
      mIsValidCache = null;
    }

    private void mView_OnDataChanged(object sender, EventArgs e) {
      mIsValidCache = null;
      FireOnStepDataChanged();
    } 
    #endregion

    private void FireOnStepDataChanged() {
      if (OnStepDataChanged != null)
        OnStepDataChanged(this, EventArgs.Empty);
    }

    private void FireNeedValidation(EventArgs e) {
      if (NeedValidation != null)
        NeedValidation(this, e);
    }

    private void UpdateViewFromModel() {
    }

    private void UpdateModelFromView() {
    }

    /// <summary>
    /// Scans the project's data sources in order and compares each one's timeframe with
    /// CommonUtils.IsEquals. It stops at the first match and returns false when there are no data
    /// sources.
    /// </summary>
    private bool HasDatasourcesWithTimeframe(ITimeframeDefinition tfDef) {
      foreach (IDataSourceDefinition ds in mProject.DataSources) {
        if (CommonUtils.IsEquals(ds.TimeframeDefinition, tfDef))
          return true;
      }
      return false;
    }


    private IStrategyProject mProject;
    private ITimeframesStepView mView;
    private IChildViewPlacement mPlacement;

    string mStepID;
    string mTitle;

    /// <summary>
    /// Null means validity is unknown; true or false is the last computed or known result.
    /// </summary>
    bool? mIsValidCache = null;
 }
}
