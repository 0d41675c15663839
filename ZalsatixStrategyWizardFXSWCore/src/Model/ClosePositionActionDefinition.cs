using System;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
	#region ClosePositionAction

	/// <summary>
	/// The definition of the ClosePositionAction action
	/// </summary>
	internal class ClosePositionActionDefinition : CreateOrderActionBase, IClosePositionAction
	{
		#region Constructor
		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="parent">The owner of the action</param>
		/// <param name="sId">The optional ID (for load from XML)</param>
		public ClosePositionActionDefinition(EntityDefinitions parent, string sId) : base (parent, sId)
		{
		}

		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="parent"></param>
		public ClosePositionActionDefinition(EntityDefinitions parent) : base (parent)
		{
		}

		/// <summary>
		/// Action type
		/// </summary>
		public override ActionTypes Type { get { return ActionTypes.ClosePosition; } }
		#endregion
	}
	#endregion
}
