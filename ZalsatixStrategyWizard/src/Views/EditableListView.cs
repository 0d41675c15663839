/*
 * Keeps two parallel lists, the items and their row views, and mirrors the rows with view controls
 * in a top-down FlowLayoutPanel whose child order is derived by GetControlIndex, skipping items
 * that have no view. Row events either stay local (selection, Up and Down focus moves) or are
 * turned into OnItemChangesRequired with the item, a change type and its index. The owner then
 * changes the model and calls back into InsertItem, AddItem, RemoveItem, SetItemPosition or
 * RefreshItem, which keep both lists and the panel in step. Every row is subscribed on insert and
 * unsubscribed before it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// A vertical, scrolling list of item views with its own Add and Remove buttons. It never
    /// changes the model: every request is raised through OnItemChangesRequired, and the owner
    /// answers with AddItem, InsertItem, RemoveItem or RefreshItem.
    /// </summary>
    internal class EditableListView<TItem, TItemView> : UserControl, IEditableListView<TItem>
        where TItemView : IEditableListItemView
    {
        #region Members

        /// <summary>
        /// Carries the item, the change type and the index. For Add, the item is default(TItem) and
        /// the index equals the current count.
        /// </summary>
        public event EventHandler<EditableListItemChangedEventArgs<TItem>> OnItemChangesRequired;
        /// <summary>
        /// Forwarded with no sign of which row had the invalid value.
        /// </summary>
        public event EventHandler OnItemHasInvalidData;

        /// <summary>
        /// Supplies the row for each item; it may return null, which leaves the item without a row
        /// or control.
        /// </summary>
        private IItemViewProvider<TItem, TItemView> mItemViewProvider;
        /// <summary>
        /// Items in display order; mItemViews holds the row of the item at the same index, which
        /// is null when the provider has no view for the item.
        /// </summary>
        private List<TItem> mItems;
        private List<TItemView> mItemViews;
        private TItem mSelectedItem;
        /// <summary>
        /// Kept apart from mSelectedItem because default(TItem) alone cannot tell "nothing
        /// selected" from a listed item equal to the default.
        /// </summary>
        private bool mHasSelectedItem;

        private FlowLayoutPanel pnlItems;
        private Panel pnlButtons;
        private Button btnAdd;
        private Button btnRemove;
        /// <summary>
        /// Marks a whole row control for SetItemState, separate from each row's own field marks.
        /// </summary>
        private ErrorProvider errProvider;

        #endregion

        #region Constructor

        public EditableListView(IItemViewProvider<TItem, TItemView> itemViewProvider)
        {
            mItemViewProvider = itemViewProvider;
            mItems = new List<TItem>();
            mItemViews = new List<TItemView>();

            InitializeComponent();
        }

        #endregion

        #region IEditableListView<TItem> Members

        /// <summary>
        /// Clears first, then appends in enumeration order; an element that is not a TItem makes
        /// the cast throw partway through.
        /// </summary>
        public void FillItems(System.Collections.IEnumerable items)
        {
            ClearItems();
            foreach (object item in items)
            {
                AddItem((TItem)item);
            }
        }

        public void InsertItem(TItem item, int position)
        {
            // The view is created before either list changes, so a provider that throws leaves
            // both lists untouched. A position outside 0..Count makes List.Insert throw after the
            // view exists.
            TItemView view = mItemViewProvider.CreateItemView(item);
            mItems.Insert(position, item);
            mItemViews.Insert(position, view);

            if (view != null)
            {
                SubscribeView(view);
                Control ctrl = view.ViewControl;
                // Sizes the row to the panel's width the way pnlItems_Resize does, but without its
                // MinimumSize floor.
                ctrl.Width = pnlItems.ClientSize.Width - ctrl.Margin.Horizontal;
                pnlItems.Controls.Add(ctrl);
                // Controls.Add appends at the end, so the control is moved. Example: views [vA,
                // null, vC], inserting D at 2 gives [vA, null, vD, vC]; GetControlIndex(2) counts
                // only vA, so D's control goes to child index 1, ahead of vC's.
                pnlItems.Controls.SetChildIndex(ctrl, GetControlIndex(position));
                view.ShowView();
            }
        }

        public void AddItem(TItem item)
        {
            InsertItem(item, mItems.Count);
        }

        public void RefreshItem(TItem item)
        {
            // IndexOf uses default equality, so with equal items only the first match is
            // refreshed.
            int index = mItems.IndexOf(item);
            if (index >= 0 && mItemViews[index] != null)
            {
                mItemViews[index].RefreshView();
            }
        }

        public void RemoveItem(TItem item)
        {
            int index = mItems.IndexOf(item);
            if (index < 0)
            {
                return;
            }

            TItemView view = mItemViews[index];
            mItems.RemoveAt(index);
            mItemViews.RemoveAt(index);
            // Clearing the selection recolours the remaining rows and recomputes whether Remove is
            // enabled, before the row is disposed.
            if (mHasSelectedItem && Object.Equals(mSelectedItem, item))
            {
                SelectedItem = default(TItem);
            }
            if (view != null)
            {
                // The handlers are detached first, so the disposed row can no longer raise events
                // into this list.
                UnsubscribeView(view);
                pnlItems.Controls.Remove(view.ViewControl);
                view.Dispose();
            }
        }

        public void ClearItems()
        {
            // Removes from the end each pass. With equal items, RemoveItem's IndexOf takes an
            // earlier match instead, but the count still drops by one every pass, so the loop
            // ends.
            while (mItems.Count > 0)
            {
                RemoveItem(mItems[mItems.Count - 1]);
            }
        }

        public void SetItemPosition(TItem item, int position)
        {
            // Position is an index into the list after the item has been taken out. Example:
            // moving A to 2 in [A, B, C] gives [B, C, A].
            int index = mItems.IndexOf(item);
            if (index < 0)
            {
                return;
            }

            TItemView view = mItemViews[index];
            mItems.RemoveAt(index);
            mItemViews.RemoveAt(index);
            mItems.Insert(position, item);
            mItemViews.Insert(position, view);
            if (view != null)
            {
                // Computed after the reinsertion, so it counts only the rows now placed before the
                // item.
                pnlItems.Controls.SetChildIndex(view.ViewControl, GetControlIndex(position));
            }
        }

        public void SetItemState(TItem item, EditableListItemStates state)
        {
            int index = mItems.IndexOf(item);
            if (index >= 0 && mItemViews[index] != null)
            {
                // Only the Invalid state shows a mark; every other state clears the row's mark.
                CommonUtils.SetErrorProvider(errProvider, mItemViews[index].ViewControl,
                    state == EditableListItemStates.Invalid ? Resources.ERR_INVALID_VALUE : null);
            }
        }

        /// <summary>
        /// The item whose row was last entered or clicked; the Remove button acts on it.
        /// </summary>
        public TItem SelectedItem
        {
            get
            {
                return mSelectedItem;
            }
            set
            {
                // Every row whose item equals value is highlighted and the rest are reset; rows
                // without a view are skipped.
                for (int i = 0; i < mItems.Count; i++)
                {
                    TItemView view = mItemViews[i];
                    if (view == null)
                    {
                        continue;
                    }
                    if (Object.Equals(mItems[i], value))
                    {
                        view.ViewControl.BackColor = SystemColors.GradientInactiveCaption;
                        view.SelectView();
                    }
                    else
                    {
                        view.ViewControl.BackColor = SystemColors.Control;
                        view.UnselectView();
                    }
                }
                mSelectedItem = value;
                // A value that is not listed is still stored in mSelectedItem, but it leaves
                // Remove disabled.
                mHasSelectedItem = mItems.Contains(value);
                btnRemove.Enabled = mHasSelectedItem;
            }
        }

        public bool HasErrors()
        {
            // Stops at the first row reporting errors, so rows after it are not asked.
            foreach (TItemView view in mItemViews)
            {
                if (view != null && view.HasErrors())
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region IEnumerable<TItem> Members

        public IEnumerator<TItem> GetEnumerator()
        {
            // Enumerates in display order; changing the list while enumerating makes the List
            // enumerator throw.
            return mItems.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        #endregion

        #region Row events

        private void SubscribeView(TItemView view)
        {
            view.OnItemDataChanged += view_OnItemDataChanged;
            view.OnInvalidData += view_OnInvalidData;
            view.OnNewItemInsertRequested += view_OnNewItemInsertRequested;
            view.OnItemRemoveRequested += view_OnItemRemoveRequested;
            view.OnPreviousItemMoveRequired += view_OnPreviousItemMoveRequired;
            view.OnNextItemMoveRequired += view_OnNextItemMoveRequired;
            view.OnSelectRequired += view_OnSelectRequired;
            // Entering the row's control also selects it, which is why IndexOfView matches
            // controls as well as views.
            view.ViewControl.Enter += view_OnSelectRequired;
        }

        private void UnsubscribeView(TItemView view)
        {
            view.OnItemDataChanged -= view_OnItemDataChanged;
            view.OnInvalidData -= view_OnInvalidData;
            view.OnNewItemInsertRequested -= view_OnNewItemInsertRequested;
            view.OnItemRemoveRequested -= view_OnItemRemoveRequested;
            view.OnPreviousItemMoveRequired -= view_OnPreviousItemMoveRequired;
            view.OnNextItemMoveRequired -= view_OnNextItemMoveRequired;
            view.OnSelectRequired -= view_OnSelectRequired;
            view.ViewControl.Enter -= view_OnSelectRequired;
        }

        /// <summary>
        /// Index of the row that raised an event, matched by reference; -1 if it is not listed.
        /// </summary>
        private int IndexOfView(object sender)
        {
            for (int i = 0; i < mItemViews.Count; i++)
            {
                // Enter reports the control as its sender, while the row's own events report the
                // view.
                if (mItemViews[i] != null && (Object.ReferenceEquals(mItemViews[i], sender) ||
                    Object.ReferenceEquals(mItemViews[i].ViewControl, sender)))
                {
                    return i;
                }
            }
            return -1;
        }

        private void RaiseItemChangesRequired(TItem item, ChangeTypes changeType, int index)
        {
            if (OnItemChangesRequired != null)
            {
                OnItemChangesRequired(this, new EditableListItemChangedEventArgs<TItem>(item, changeType, index));
            }
        }

        private void view_OnItemDataChanged(object sender, EventArgs e)
        {
            int index = IndexOfView(sender);
            if (index >= 0)
            {
                // Reports the row's item and its current index, not the index it had when it was
                // inserted.
                RaiseItemChangesRequired(mItems[index], ChangeTypes.DataChangesRequired, index);
            }
        }

        private void view_OnInvalidData(object sender, EventArgs e)
        {
            if (OnItemHasInvalidData != null)
            {
                OnItemHasInvalidData(this, EventArgs.Empty);
            }
        }

        private void view_OnNewItemInsertRequested(object sender, EventArgs e)
        {
            int index = IndexOfView(sender);
            if (index >= 0)
            {
                RaiseItemChangesRequired(mItems[index], ChangeTypes.InsertNewRequired, index);
            }
        }

        private void view_OnItemRemoveRequested(object sender, EventArgs e)
        {
            int index = IndexOfView(sender);
            if (index >= 0)
            {
                RaiseItemChangesRequired(mItems[index], ChangeTypes.RemoveRequired, index);
            }
        }

        private void view_OnPreviousItemMoveRequired(object sender, EventArgs e)
        {
            // An unknown sender yields -1, and FocusNearView then does nothing.
            FocusNearView(IndexOfView(sender), -1);
        }

        private void view_OnNextItemMoveRequired(object sender, EventArgs e)
        {
            FocusNearView(IndexOfView(sender), 1);
        }

        private void view_OnSelectRequired(object sender, EventArgs e)
        {
            int index = IndexOfView(sender);
            if (index >= 0)
            {
                SelectedItem = mItems[index];
            }
        }

        /// <summary>
        /// Focuses the nearest row with a view in the given direction; rows without one are
        /// skipped.
        /// </summary>
        private void FocusNearView(int index, int step)
        {
            if (index < 0)
            {
                return;
            }
            // Example: views [vA, null, vC]. Down from vA skips index 1 and focuses vC, while Up
            // from vA stops at -1 and focuses nothing.
            for (int i = index + step; i >= 0 && i < mItemViews.Count; i += step)
            {
                if (mItemViews[i] != null)
                {
                    mItemViews[i].FocusView();
                    return;
                }
            }
        }

        #endregion

        #region Buttons

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The owner makes the new item and answers with AddItem or InsertItem.
                RaiseItemChangesRequired(default(TItem), ChangeTypes.AddNewRequired, mItems.Count);
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (mHasSelectedItem)
                {
                    // With equal items, IndexOf reports the index of the first match.
                    RaiseItemChangesRequired(mSelectedItem, ChangeTypes.RemoveRequired, mItems.IndexOf(mSelectedItem));
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// Position among the row controls of the item at the given position, since items
        /// without a view have no control.
        /// </summary>
        private int GetControlIndex(int position)
        {
            // Example: views [vA, null, vC, vD] and position 3 gives 2, because the null at index
            // 1 has no control.
            int index = 0;
            for (int i = 0; i < position && i < mItemViews.Count; i++)
            {
                if (mItemViews[i] != null)
                {
                    index++;
                }
            }
            return index;
        }

        private void pnlItems_Resize(object sender, EventArgs e)
        {
            foreach (Control ctrl in pnlItems.Controls)
            {
                // The MinimumSize floor keeps rows from shrinking below their minimum width; the
                // panel scrolls instead.
                ctrl.Width = Math.Max(ctrl.MinimumSize.Width, pnlItems.ClientSize.Width - ctrl.Margin.Horizontal);
            }
        }

        private void InitializeComponent()
        {
            this.pnlItems = new FlowLayoutPanel();
            this.pnlButtons = new Panel();
            this.btnAdd = new Button();
            this.btnRemove = new Button();
            this.errProvider = new ErrorProvider();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();

            // btnAdd
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Text = "Add";
            this.btnAdd.Image = Resources.IMG_ADD;
            this.btnAdd.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnAdd.Location = new Point(3, 3);
            this.btnAdd.Size = new Size(90, 25);
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);

            // btnRemove
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Text = "Remove";
            this.btnRemove.Image = Resources.IMG_REMOVE;
            this.btnRemove.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnRemove.Location = new Point(99, 3);
            this.btnRemove.Size = new Size(90, 25);
            this.btnRemove.Enabled = false;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);

            // pnlButtons
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Dock = DockStyle.Top;
            this.pnlButtons.Height = 31;
            this.pnlButtons.Controls.Add(this.btnAdd);
            this.pnlButtons.Controls.Add(this.btnRemove);

            // pnlItems
            this.pnlItems.Name = "pnlItems";
            this.pnlItems.Dock = DockStyle.Fill;
            this.pnlItems.AutoScroll = true;
            this.pnlItems.FlowDirection = FlowDirection.TopDown;
            this.pnlItems.WrapContents = false;
            this.pnlItems.BorderStyle = BorderStyle.Fixed3D;
            this.pnlItems.Resize += new EventHandler(this.pnlItems_Resize);

            // errProvider
            this.errProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.errProvider.ContainerControl = this;

            // EditableListView
            this.Controls.Add(this.pnlItems);
            this.Controls.Add(this.pnlButtons);
            this.Name = "EditableListView";
            this.Size = new Size(500, 300);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The error provider was created without a container, so it is disposed here;
                // base.Dispose disposes the child controls.
                errProvider.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
