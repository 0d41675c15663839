/*
 * Runs the mandatory wizard step that edits the project's instruments. The step is allowed only
 * when the project resolves to a platform adapter. Activation, deactivation, validity and event
 * relaying follow the same pattern as the other step controllers: the view is placed and removed
 * through the shared placement, and validity is project validation combined with the view's
 * errors. Before the project removes an instrument, the step checks whether any data source uses
 * it; if one does, it shows a warning dialog and cancels the removal when the dialog returns
 * false.
 */
using System;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Controllers
{
	internal class InstrumentsStepController : 
		IWizardStep, IController
	{
		private IStrategyProject mProject;
		private IInstrumentsStepView mView;
		private IChildViewPlacement mPlacement;
		private EventHandler mOnStepDataChanged;
		private EventHandler mNeedValidation;
		private string mStepID;
		private string mTitle;
		private bool? mIsValidCache = null;

		public InstrumentsStepController(
			IStrategyProject projectData, 
			IInstrumentsStepView view,
			string sStepID,
			string sTitle,
			IChildViewPlacement placement)
		{
			mProject = projectData;
			mView = view;
			mPlacement = placement;
			mStepID = sStepID;
			mTitle = sTitle;
			// Subscribing to the changing event lets the handler stop a removal before it takes
			// effect.
			mProject.OnInstrumentsChanging += new EventHandler<OnProjectDataChangingEventArgs<IInstrumentDefinition>>(mProject_OnInstrumentsChanging);
			mView.OnDataChanged += new EventHandler(mView_OnDataChanged);
			mView.OnInvalidData += new EventHandler(mView_OnInvalidData);
		}

		private void mView_OnInvalidData(object sender, EventArgs e)
		{
			// The step is marked invalid immediately, and NeedValidation asks the host to
			// re-check.
			mIsValidCache = false;
			if (mNeedValidation != null)
				mNeedValidation(this, e);
		}

		#region IWizardStep members

		public event EventHandler OnStepDataChanged
		{
			add { mOnStepDataChanged += value; }
			remove { mOnStepDataChanged -= value; }
		}

		public event EventHandler NeedValidation
		{
			add { mNeedValidation += value; }
			remove { mNeedValidation -= value; }
		}

		public bool IsValid()
		{
			// The project's instruments must validate and the view must report no errors; the view
			// is queried only if the first check passes.
			mIsValidCache = (this.mProject.Instruments.Validate() && !mView.HasErrors());
			return mIsValidCache.Value;
		}

		public bool HasData()
		{
			// With no instruments the step has no data, and since IsOptional is false the wizard
			// cannot treat the step as skippable.
			return this.mProject.Instruments.Count > 0;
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
			// Availability depends on WizardUtils finding a platform adapter for the project; a
			// null adapter disallows the step.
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

		#endregion

		#region IController members

		public void Activate()
		{
			mPlacement.PlaceChildView(mView);
			mView.ShowView();
		}

		public void Deactivate()
		{
			mView.HideView();
			// The view is detached only when it is still the placement's current child.
			if (mPlacement.ChildView == mView)
				mPlacement.RemoveChildView();
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// The view is hidden and detached before the placement reference is cleared.
			Deactivate();
			mPlacement = null;
		}

		#endregion

		#region Internals 

		// 检查要被删除的 instrument 是否被使用
		private void mProject_OnInstrumentsChanging(object sender, OnProjectDataChangingEventArgs<IInstrumentDefinition> e)
		{
			// Non-removal changes skip the usage check and only reset the cached validity.
			if (e.ChangeKind == ProjectDataChangeKinds.Removing)
			{
				if (HasDatasourcesWithInstrument(e.ChangedObject))
				{
					if (!DialogService.ShowDialog(Properties.Resources.STR_INSTRUMENT_REMOVE_WARNING, DialogService.DialogTypes.Warning))
					{
						// A cancelled removal returns before the cache reset, because the
						// instrument list stays as it was.
						e.Cancel = true;
						return;
					}
				}
			}
			mIsValidCache = null;
		}

		private void mView_OnDataChanged(object sender, EventArgs e)
		{
			mIsValidCache = null;
			if (mOnStepDataChanged != null)
				mOnStepDataChanged(this, EventArgs.Empty);	
		}

		private void UpdateViewFromModel()
		{
		}

		private void UpdateModelFromView()
		{
		}

		#endregion
		
		#region Utils 

		private bool HasDatasourcesWithInstrument(IInstrumentDefinition instrDef)
		{
			foreach (IDataSourceDefinition defDataSrc in mProject.DataSources)
			{
				// Data sources are matched through CommonUtils.IsEquals rather than ==; the first
				// data source that matches is enough to trigger the warning.
				if (CommonUtils.IsEquals(defDataSrc.InstrumentDefinition, instrDef))
					return true;
			}
			return false;
		}

		#endregion
	}
}
