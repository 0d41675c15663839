using System;
using System.Collections;
using System.Windows.Forms;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// Common part of the list steps: an EditableListView whose rows edit the definitions in
    /// place. Add and Remove go through the definitions collection, and a row joins or leaves the
    /// list only when the collection accepts the change. The rows are built when the view is
    /// built, so HasErrors is right for a step that was never shown.
    /// </summary>
    internal abstract class ListStepView<TItem> : UserControl, IItemViewProvider<TItem, IEditableListItemView>
    {
        #region Members

        public event EventHandler OnDataChanged;
        public event EventHandler OnInvalidData;

        protected IStrategyProject mProject;
        private EditableListView<TItem, IEditableListItemView> mListView;
        /// <summary>
        /// Set when another step changed data the rows show, so the rows are rebuilt before they
        /// are asked for errors again.
        /// </summary>
        private bool mNeedRefill;

        #endregion

        protected ListStepView(IStrategyProject project)
        {
            mProject = project;

            mListView = new EditableListView<TItem, IEditableListItemView>(this);
            mListView.Dock = DockStyle.Fill;
            mListView.OnItemChangesRequired += new EventHandler<EditableListItemChangedEventArgs<TItem>>(mListView_OnItemChangesRequired);
            mListView.OnItemHasInvalidData += new EventHandler(mListView_OnItemHasInvalidData);
            Controls.Add(mListView);
            Size = new System.Drawing.Size(500, 300);

            // The rows list what the target platform offers.
            mProject.OnTargetPlatformChanged += new EventHandler<OnProjectDataChangedEventArgs<string>>(OtherData_Changed);
        }

        #region Members for the concrete steps

        /// <summary>
        /// The definitions collection the step edits.
        /// </summary>
        protected abstract IEnumerable Items { get; }

        /// <summary>
        /// A new definition that is not in the collection yet.
        /// </summary>
        protected abstract TItem CreateItem();

        /// <summary>
        /// False when the project vetoed the change.
        /// </summary>
        protected abstract bool AddToModel(TItem item);
        protected abstract bool RemoveFromModel(TItem item);

        public abstract IEditableListItemView CreateItemView(TItem item);

        /// <summary>
        /// Rebuilds the rows from the collection.
        /// </summary>
        protected void FillItems()
        {
            mNeedRefill = false;
            mListView.FillItems(Items);
        }

        /// <summary>
        /// Handler for project events of other steps whose data the rows show.
        /// </summary>
        protected void OtherData_Changed(object sender, EventArgs e)
        {
            mNeedRefill = true;
        }

        #endregion

        #region Step view members

        public bool HasErrors()
        {
            if (mNeedRefill)
            {
                FillItems();
            }
            return mListView.HasErrors();
        }

        public Control ViewControl
        {
            get { return this; }
        }

        /// <summary>
        /// Rows are rebuilt on every show, so their lists follow what the other steps hold now.
        /// </summary>
        public void ShowView()
        {
            Visible = true;
            FillItems();
        }

        public void HideView()
        {
            Visible = false;
        }

        #endregion

        #region Handlers

        private void mListView_OnItemChangesRequired(object sender, EditableListItemChangedEventArgs<TItem> e)
        {
            switch (e.ChangeType)
            {
                case ChangeTypes.AddNewRequired:
                case ChangeTypes.InsertNewRequired:
                    TItem item = CreateItem();
                    if (!AddToModel(item))
                    {
                        return;
                    }
                    // The collection appends, so the row goes to the end as well.
                    mListView.AddItem(item);
                    mListView.SelectedItem = item;
                    break;
                case ChangeTypes.RemoveRequired:
                    if (!RemoveFromModel(e.Item))
                    {
                        return;
                    }
                    mListView.RemoveItem(e.Item);
                    break;
                default:
                    // The row has already written the model; redraw it for values the model
                    // derived or corrected.
                    mListView.RefreshItem(e.Item);
                    break;
            }

            if (OnDataChanged != null)
            {
                OnDataChanged(this, EventArgs.Empty);
            }
        }

        private void mListView_OnItemHasInvalidData(object sender, EventArgs e)
        {
            if (OnInvalidData != null)
            {
                OnInvalidData(this, EventArgs.Empty);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mProject.OnTargetPlatformChanged -= new EventHandler<OnProjectDataChangedEventArgs<string>>(OtherData_Changed);
            }
            base.Dispose(disposing);
        }
    }
}
