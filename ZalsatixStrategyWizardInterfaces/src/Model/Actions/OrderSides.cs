/*
 * Order direction, Buy or Sell, set on order-creating actions.
 */
namespace Zalsatix.StrategyWizard.Interfaces.Model.Actions
{
    public enum OrderSides
    {
        Buy = 0,
        Sell = 1
    }
}
