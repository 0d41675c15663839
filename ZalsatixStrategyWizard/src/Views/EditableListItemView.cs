using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.FXSWCore.Exceptions;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// Common part of the rows of the list steps and of the actions dialog: the IEditableListItemView
    /// events and the members every row answers alike, and the handlers that write one edit into
    /// the model and report it.
    /// </summary>
    public abstract class EditableListItemView : UserControl, IEditableListItemView
    {
        #region Members

        protected IStrategyProject mProject;
        /// <summary>
        /// Set while the row copies its definition into its controls, so the handlers write nothing back.
        /// </summary>
        protected bool mFreezeHandlers;
        /// <summary>
        /// Holds the row's components (its error provider), disposed with the row.
        /// </summary>
        protected IContainer components;
        private bool mIsReadOnlyMode;

        #endregion

        /// <summary>
        /// Keeps the project the row reads and whether the row reports itself read only.
        /// </summary>
        protected EditableListItemView(IStrategyProject project, bool readOnlyMode)
        {
            mProject = project;
            mIsReadOnlyMode = readOnlyMode;
        }

        #region Events

        public event EventHandler OnItemDataChanged;
        public event EventHandler OnInvalidData;
        public event EventHandler OnNewItemInsertRequested;
        public event EventHandler OnItemRemoveRequested;
        public event EventHandler OnPreviousItemMoveRequired;
        public event EventHandler OnNextItemMoveRequired;
        public event EventHandler OnSelectRequired;

        #endregion

        #region IEditableListItemView Members

        public abstract bool HasErrors();
        public abstract void RefreshView();
        public abstract void FocusView();

        public bool IsReadOnly
        {
            get { return mIsReadOnlyMode; }
        }

        public Control ViewControl
        {
            get { return this; }
        }

        public virtual void SelectView()
        {
        }

        public virtual void UnselectView()
        {
        }

        public virtual void ShowView()
        {
            Visible = true;
            RefreshView();
        }

        public void HideView()
        {
            Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Methods for the rows

        /// <summary>
        /// Raise the events the rows have to tell the list.
        /// </summary>
        protected void RaiseOnItemDataChanged()
        {
            Raise(OnItemDataChanged);
        }

        protected void RaiseOnInvalidData()
        {
            Raise(OnInvalidData);
        }

        protected void RaiseSelectRequired()
        {
            Raise(OnSelectRequired);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs one edit of the model unless the handlers are frozen, then reports the change.
        /// </summary>
        protected void ApplyEdit(Action edit)
        {
            try
            {
                if (mFreezeHandlers)
                    return;
                edit();
                RaiseOnItemDataChanged();
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Writes the typed name into the definition; a name the model refuses shows its message
        /// and raises OnInvalidData.
        /// </summary>
        protected void ApplyName(IModelEntity def, TextBox txtName, ErrorProvider errProvider)
        {
            try
            {
                if (mFreezeHandlers)
                    return;
                try
                {
                    def.Name = txtName.Text;
                    CommonUtils.SetErrorProvider(errProvider, txtName, null);
                    RaiseOnItemDataChanged();
                }
                catch (InvalidValueException ex)
                {
                    CommonUtils.SetErrorProvider(errProvider, txtName, ex.Message);
                    RaiseOnInvalidData();
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        #endregion

        #region Handlers

        /// <summary>
        /// A click on the row itself asks the list to select it.
        /// </summary>
        protected void Row_Click(object sender, EventArgs e)
        {
            RaiseSelectRequired();
        }

        /// <summary>
        /// Down and Up ask the list to move to the next or the previous row.
        /// </summary>
        protected void MoveKeys_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt || e.Control)
                return;
            if (e.KeyCode == Keys.Down)
                Raise(OnNextItemMoveRequired);
            else if (e.KeyCode == Keys.Up)
                Raise(OnPreviousItemMoveRequired);
        }

        /// <summary>
        /// As MoveKeys_KeyDown; Insert also asks for a new row and Shift+Delete for removing this one.
        /// </summary>
        protected void ListKeys_KeyDown(object sender, KeyEventArgs e)
        {
            MoveKeys_KeyDown(sender, e);
            if (e.Alt || e.Control)
                return;
            if (e.KeyCode == Keys.Insert)
                Raise(OnNewItemInsertRequested);
            else if (e.KeyCode == Keys.Delete && e.Shift)
                Raise(OnItemRemoveRequested);
        }

        #endregion
    }
}
