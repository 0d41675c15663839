/*
 * Defines an open-position action fixed to the buy side. The type value reports a
 * close-sell-open-buy action, and the OrderSide setter throws, so the side is set only here.
 */
using Zalsatix.StrategyWizard.FXSWCore.AST;
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using System;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    internal class CloseSellOpenBuyPositionActionDefinition : OpenPositionActionBase, ICloseSellAndOpenBuy
    {
        public CloseSellOpenBuyPositionActionDefinition(EntityDefinitions parent, string sId)
            : base(parent, sId)
        {
            // This repeats the Buy already assigned by the base constructor, keeping the side
            // stated in this type whatever the base default becomes.
            mOrderSide = OrderSides.Buy;
        }

        public CloseSellOpenBuyPositionActionDefinition(EntityDefinitions parent)
            : base(parent)
        {
            mOrderSide = OrderSides.Buy;
        }

        public override ActionTypes Type => ActionTypes.CloseSellOpenBuy;

        public override OrderSides OrderSide
        {
            get
            {
                return base.OrderSide;
            }
            set
            {
                // Any assignment throws, including one of the current Buy value.
                throw new InvalidOperationException();
            }
        }
    }
}
