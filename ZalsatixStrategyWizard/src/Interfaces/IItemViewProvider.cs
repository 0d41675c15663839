/*
 * Factory that builds one TItemViewType view for a single TItemType item.
 */
namespace Zalsatix.StrategyWizard.Interfaces
{
    interface IItemViewProvider<TItemType, TItemViewType>
    {
        TItemViewType CreateItemView(TItemType item);
    }
}
