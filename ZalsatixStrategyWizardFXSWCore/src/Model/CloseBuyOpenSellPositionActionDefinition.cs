/*
 * Defines an open-position action whose side is set to Sell by both constructors. The OrderSide
 * setter throws, so the side can't be changed through the property afterwards.
 */
using Zalsatix.StrategyWizard.FXSWCore.AST;
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using System;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Fixed to the sell side, the side its interface ICloseBuyAndOpenSell names.
    /// </summary>
    internal class CloseBuyOpenSellPositionActionDefinition : OpenPositionActionBase, ICloseBuyAndOpenSell
    {
        public CloseBuyOpenSellPositionActionDefinition(EntityDefinitions parent, string sId)
            : base(parent, sId)
        {
            // The base constructor has already assigned Buy by this point, so Sell must be written
            // after it in every constructor to take effect.
            mOrderSide = OrderSides.Sell;
        }

        public CloseBuyOpenSellPositionActionDefinition(EntityDefinitions parent)
            : base(parent)
        {
            mOrderSide = OrderSides.Sell;
        }

        public override ActionTypes Type => ActionTypes.CloseBuyOpenSell;

        public override OrderSides OrderSide
        {
            get
            {
                return base.OrderSide;
            }
            set
            {
                // Any assignment throws, even one that passes the current value Sell, so callers
                // must never set this property on this type.
                throw new InvalidOperationException();
            }
        }
    }
}
