/*
 * Holds an activation point's event timeframe, logical condition formula and actions, plus event
 * arguments that let a handler veto a change. Project notifications happen only while the entity
 * is in a project. The timeframe setter asks ActivationPointsChanging before storing and reports
 * ActivationPointsChanged after. Renames can be vetoed through Cancel and are reported once done.
 * Condition edits are only reported after the fact.
 */
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using System;


namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
	internal class CancelableEventEventArgs : EventArgs
	{
		private bool mCancel;
		
		public CancelableEventEventArgs()
		{
			// Defaulting to false lets a change proceed unless some handler sets Cancel.
			mCancel = false;
		}
		
		public bool Cancel
		{
			get { return mCancel; }
			set { mCancel = value; }
		}
	}
	
	internal class ActivationPointDefinition : ModelEntity, IActivationPointDefinition
	{
		private ITimeframeDefinition mEventPeriodTimeframe;
		private ILogicalFormula mCondition;
		private IActionDefinitions mActions;

		/// <summary>
		/// Used when the ID is already known; the chained constructor attaches the name handlers.
		/// </summary>
		internal ActivationPointDefinition(EntityDefinitions parent, string sId)
			: this(parent)
		{
			// The ID is assigned after the chained constructor has built the formula and actions
			// and attached the handlers.
			mID = sId;
		}

		public ActivationPointDefinition(EntityDefinitions parent)
			: base (parent)
		{
			mEventPeriodTimeframe = null;
			// the condition formula is created for the parent's project and watched so condition
			// edits reach the project as Modifying
			mCondition = FormulasConstructor.Instance.CreateLogicalFormula(parent.Project);
			(mCondition as Formula).OnFormulaChanged += new EventHandler(ActivationPointDefinition_OnFormulaChanged);
			mActions = new ActionDefinitions(this);
			OnNameChanging += new EventHandler<CancelableEventEventArgs>(ActivationPointDefinition_OnNameChanging);
			OnNameChanged += new EventHandler(ActivationPointDefinition_OnNameChanged);
		}

		private void ActivationPointDefinition_OnNameChanged(object sender, EventArgs e)
		{
			// The rename is reported with the NameChanging kind, the same kind used when asking
			// for approval.
			if (IsInProject())
				mParent.Project.ActivationPointsChanged(this, ProjectDataChangeKinds.NameChanging);
		}

		private void ActivationPointDefinition_OnFormulaChanged(object sender, EventArgs e)
		{
			if (IsInProject())
				mParent.Project.ActivationPointsChanged(this, ProjectDataChangeKinds.Modifying);
		}

		private void ActivationPointDefinition_OnNameChanging(object sender, CancelableEventEventArgs e)
		{
			// A false answer from the project sets Cancel and vetoes the rename. Outside a
			// project, this handler never vetoes.
			if (IsInProject())
				e.Cancel = !Parent.Project.ActivationPointsChanging(this, ProjectDataChangeKinds.NameChanging);
		}

		public ITimeframeDefinition EventPeriodTimeframe
		{
			get
			{
				return mEventPeriodTimeframe;
			}
			set
			{
				// Assigning the same reference returns early, so no notification is raised.
				if (value == mEventPeriodTimeframe)
					return;
				// Outside a project the value is stored silently. Inside one, it is stored and
				// reported only if the project approves.
				if (!IsInProject() || mParent.Project.ActivationPointsChanging(this, ProjectDataChangeKinds.Modifying))
				{
					mEventPeriodTimeframe = value;
					if (IsInProject())
						mParent.Project.ActivationPointsChanged(this, ProjectDataChangeKinds.Modifying);
				}
			}
		}

		public ILogicalFormula Condition
		{
			get { return mCondition; }
		}

		public IActionDefinitions Actions
		{
			get { return mActions; }
		}
	}
}
