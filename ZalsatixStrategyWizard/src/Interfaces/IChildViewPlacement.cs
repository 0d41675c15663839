/*
 * Host slot for one child view at a time. A controller compares ChildView with its own view before
 * it calls RemoveChildView.
 */
using Zalsatix.StrategyWizard.Interfaces;

namespace Zalsatix.StrategyWizard.Interfaces
{
    interface IChildViewPlacement
    {
        void PlaceChildView(IView view);
        void RemoveChildView();
        bool HasChildView();
        IView ChildView
        {
            get;
        }
    }
}
