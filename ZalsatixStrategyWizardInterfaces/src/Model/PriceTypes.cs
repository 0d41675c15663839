/*
 * Price side a data source uses: bid, ask or user selected.
 */
namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    public enum PriceTypes
    {
        Bid = 0,
        Ask = 1,
        UserSelected = 2
    }
}
