using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// Places one child view into a host control. Placing a view replaces the one placed before
    /// and makes the new one visible; the removed view is not disposed, its controller keeps it.
    /// </summary>
    internal class ChildViewPlacement : IChildViewPlacement
    {
        private Control mHost;
        private IView mChildView;

        public ChildViewPlacement(Control host)
        {
            mHost = host;
        }

        #region IChildViewPlacement Members

        public void PlaceChildView(IView view)
        {
            if (mChildView != view)
            {
                RemoveChildView();
                mChildView = view;
                view.ViewControl.Dock = DockStyle.Fill;
                mHost.Controls.Add(view.ViewControl);
            }
            view.ViewControl.Visible = true;
        }

        public void RemoveChildView()
        {
            if (mChildView != null)
            {
                mHost.Controls.Remove(mChildView.ViewControl);
                mChildView = null;
            }
        }

        public bool HasChildView()
        {
            return mChildView != null;
        }

        public IView ChildView
        {
            get { return mChildView; }
        }

        #endregion
    }
}
