/*
 * Runs the wizard step for the project's custom parameters. Activate places and shows the view,
 * while Deactivate and Dispose hide it and detach it. IsValid combines the project's own parameter
 * validation with the view's error state. View edits are passed on as OnStepDataChanged, and view
 * validation failures as NeedValidation. Before the project removes a custom parameter, the step
 * checks whether any expression formula or activation point still refers to it; if one does, it
 * shows a warning dialog and cancels the removal when the dialog returns false.
 */
using System;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Services;

namespace Zalsatix.StrategyWizard.Controllers
{
	internal class CustomParametersStepController: 
		IWizardStep, IController
	{
		private IStrategyProject mProject;
		private ICustomParametersStepView mView;
		private IChildViewPlacement mPlacement;
		private EventHandler mOnStepDataChanged;
		private EventHandler mNeedValidation;
		private string mStepID;
		private string mTitle;
		/// <summary>
		/// Cached validity: null means unknown. A view invalid-data notice sets it to false, any
		/// data change resets it to null, and IsValid overwrites it with the fresh result.
		/// </summary>
		private bool? mIsValidCache = null;

		public CustomParametersStepController(
			IStrategyProject projectData, 
			ICustomParametersStepView view,
			string sStepID,
			string sTitle,
			IChildViewPlacement placement)
		{
			mProject = projectData;
			mView = view;
			mPlacement = placement;
			mStepID = sStepID;
			mTitle = sTitle;
			// The project raises this before a change is applied, so the handler can still veto a
			// removal through e.Cancel.
			mProject.OnCustomParametersChanging += new EventHandler<OnProjectDataChangingEventArgs<ICustomParameter>>(mProject_OnCustomParametersChanging);
			mView.OnDataChanged += new EventHandler(mView_OnDataChanged);
			mView.OnInvalidData += new EventHandler(mView_OnInvalidData);
		}

		private void mView_OnInvalidData(object sender, EventArgs e)
		{
			// The step is marked invalid without re-running validation, and the host is then asked
			// to validate through NeedValidation.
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
			// The && short-circuits, so the view's HasErrors is only consulted once the project's
			// parameters validate; either side failing yields false.
			mIsValidCache = (this.mProject.CustomParameters.Validate() && !mView.HasErrors());
			return mIsValidCache.Value;
		}

		public bool HasData()
		{
			// A project with zero custom parameters reports no data.
			return this.mProject.CustomParameters.Count > 0;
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
			return true;
		}

		public bool IsOptional()
		{
			// The step is always allowed, optional and interruptable, regardless of project state.
			return true;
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
			// The child view is removed only if the placement still holds this view, so another
			// step's view placed meanwhile is left alone.
			if (mPlacement.ChildView == mView)
				mPlacement.RemoveChildView();
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// Deactivate runs first because it still needs mPlacement to detach the view.
			Deactivate();
			mPlacement = null;
		}

		#endregion

		#region Internals 

		//检查当前要被删除的自定义变量是否被使用
		private void mProject_OnCustomParametersChanging(object sender, OnProjectDataChangingEventArgs<ICustomParameter> e)
		{
			// Only removals are checked; any other change kind goes straight to clearing the
			// cached validity.
			if (e.ChangeKind == ProjectDataChangeKinds.Removing)
			{
				if (HasExpressionsWithCustomParameter(e.ChangedObject) ||
					HasActivationPointsWithCustomParameter(e.ChangedObject))
				{
					if (!DialogService.ShowDialog(Properties.Resources.STR_CUSTOMPARAMETER_REMOVE_WARNING, DialogService.DialogTypes.Warning))
					{
						// A cancelled removal returns early, so the cached validity is kept
						// because the data did not change.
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

		private bool HasExpressionsWithCustomParameter(ICustomParameter cpDef)
		{
			foreach (IExpressionDefinition defExpr in this.mProject.Expressions)
			{
				// An expression counts as a user when its formula dependencies hold an entry with
				// the parameter's ID; the first match ends the search.
				if (defExpr.Formula.Dependencies.GetByModelEntityID(cpDef.ID) != null)
					return true;
			}
			return false;
		}

		private bool HasActivationPointsWithCustomParameter(ICustomParameter cpDef)
		{
			foreach (IActivationPointDefinition defAP in this.mProject.ActivationPoints)
			{
				if (defAP.Condition.Dependencies.GetByModelEntityID(cpDef.ID) != null)
					return true;
				foreach (IAction action in defAP.Actions)
				{
					// Only these three action types are treated as IOpenPositionAction; other
					// actions are not inspected.
					if (action.Type == ActionTypes.OpenPosition || action.Type == ActionTypes.CloseBuyOpenSell || action.Type == ActionTypes.CloseSellOpenBuy)
					{
						Zalsatix.StrategyWizard.Interfaces.Model.Actions.IOpenPositionAction openPosAc = (Zalsatix.StrategyWizard.Interfaces.Model.Actions.IOpenPositionAction)action;
						// Volume, stop and limit may each be a literal value or an entity
						// reference; only references (IsValue false) are compared with the
						// parameter.
						if ( (!openPosAc.Volume.IsValue && cpDef.Equals(openPosAc.Volume.Entity))
							|| (!openPosAc.Stop.IsValue && cpDef.Equals(openPosAc.Stop.Entity))
							|| (!openPosAc.Limit.IsValue && cpDef.Equals(openPosAc.Limit.Entity)))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		#endregion
	}
}
