/*
 * Edits one show-alert action as a row in an editable list, showing its type, instrument, message
 * and allow-stop flag. ShowView loads the instrument choices from the project's data sources and
 * then calls RefreshView, which copies the action's values into the controls and sets validation
 * errors. The change handlers write user edits straight back into the action and raise
 * OnItemDataChanged, or OnInvalidData for a blank message. While code is filling the controls,
 * mFreezeHandlers is set so that those programmatic changes are neither written back nor reported.
 * HasErrors reads the error provider, so it reflects the last refresh or edit.
 */
using System;
using System.Windows.Forms;

using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Utils;
using Zalsatix.StrategyWizard.Properties;

namespace Zalsatix.StrategyWizard.Views
{
    partial class ShowAlertActionItemView : UserControl, IEditableListItemView
    {
        /// <summary>
        /// The action being edited. The handlers change it in place, so the caller sees edits
        /// without copying anything back.
        /// </summary>
        private IShowAlertAction mDef = null;
        private IStrategyProject mProject = null;
        private bool mIsReadOnlyMode = false;
        /// <summary>
        /// True while this class sets control values itself; each change handler returns at once
        /// while it is set.
        /// </summary>
        private bool mFreezeHandlers = false;

        /// <summary>
        /// Leaves mDef and mProject null, so ShowView and RefreshView would fail until a
        /// constructor that supplies them is used.
        /// </summary>
        public ShowAlertActionItemView()
            : base()
        {
            mDef = null;
            mProject = null;

            InitializeComponent();
        }

        /// <summary>
        /// readOnlyMode is only stored and reported through IsReadOnly; none of the code in this
        /// class disables a control because of it.
        /// </summary>
        public ShowAlertActionItemView(IStrategyProject project, IShowAlertAction def, bool readOnlyMode)
            : base()
        {
            mDef = def;
            mProject = project;
            mIsReadOnlyMode = readOnlyMode;

            InitializeComponent();
        }

        public ShowAlertActionItemView(IStrategyProject project, IShowAlertAction def)
            : this(project, def, false)
        {
        }

        #region IEditableListItemView Members

        public bool IsReadOnly
        {
            get
            {
                return mIsReadOnlyMode;
            }
        }

        public event EventHandler OnItemDataChanged;

        public event EventHandler OnInvalidData;

        public event EventHandler OnNewItemInsertRequested;

        public event EventHandler OnItemRemoveRequested;

        public event EventHandler OnPreviousItemMoveRequired;

        public event EventHandler OnNextItemMoveRequired;

        public event EventHandler OnSelectRequired;

        /// <summary>
        /// Errors are the texts the error provider holds for the message box and the instrument
        /// list, which RefreshView and the change handlers set or clear.
        /// </summary>
        public bool HasErrors()
        {
            return !String.IsNullOrEmpty(errProvider.GetError(txtMessage)) ||
                !String.IsNullOrEmpty(errProvider.GetError(cmbInstrument));
            
        }

        public void RefreshView()
        {
            mFreezeHandlers = true;
            try
            {
                // 1. type
                txtType.Text = WizardUtils.GetActionTypeReadableName(mDef.Type);
                // 2. instrument
                cmbInstrument.SelectedItem = mDef.Instrument;
                // When the action's instrument is not among the choices and there is exactly one
                // choice, that choice is picked and stored in mDef. For example, one instrument is
                // auto-selected, but with two the list stays empty and gets an error.
                // OnItemDataChanged is not raised for this change.
                if (cmbInstrument.SelectedItem == null && cmbInstrument.Items.Count == 1)
                {
                    cmbInstrument.SelectedIndex = 0;
                    mDef.Instrument = (IInstrumentDefinition)cmbInstrument.SelectedItem;
                }
                if (cmbInstrument.SelectedItem == null)
                {
                    CommonUtils.SetErrorProvider(errProvider, cmbInstrument, Resources.ERR_INVALID_INSTRUMENT);
                }
                else
                {
                    CommonUtils.SetErrorProvider(errProvider, cmbInstrument, null);
                }
                // 3. message
                txtMessage.Text = mDef.Message;
                // Only an empty message is flagged here; a whitespace-only message passes this
                // check but fails the one in txtMessage_TextChanged.
                if (String.IsNullOrEmpty(txtMessage.Text))
                {
                    CommonUtils.SetErrorProvider(errProvider, txtMessage, Resources.ERR_EMPTY);
                }
                else
                {
                        CommonUtils.SetErrorProvider(errProvider, txtMessage, null);
                }
                // 4. allow to stop checkbox
                chkBoxAllowStop.Checked = mDef.AllowUserToStop;

                Refresh();
            }
            finally
            {
                // The flag is cleared in finally so that the handlers work again even if reading
                // mDef throws.
                mFreezeHandlers = false;
            }
        }

        public void FocusView()
        {
            // nothing to focus here
        }

        public void SelectView()
        {
        }

        public void UnselectView()
        {
        }

        public Control ViewControl
        {
            get
            {
                return this;
            }
        }

        #endregion

        /// <summary>
        /// The instruments must be filled before RefreshView, so that setting SelectedItem can
        /// match an entry. Clearing and refilling the list can raise SelectedIndexChanged, which is
        /// why handlers are frozen here.
        /// </summary>
        public void ShowView()
        {
            Visible = true;
            mFreezeHandlers = true;
            try
            {
                FillInstruments();  
            }
            finally
            {
                mFreezeHandlers = false;
            }
            RefreshView();
        }

        public void HideView()
        {
            Visible = false;
        }

        #region Raising events

        private void RaiseOnSelectEvent()
        {
            if (OnSelectRequired != null)
            {
                OnSelectRequired(this, EventArgs.Empty);
            }
        }

        private void RaiseOnNextItemMovingEvent()
        {
            if (OnNextItemMoveRequired != null)
            {
                OnNextItemMoveRequired(this, EventArgs.Empty);
            }
        }
        
        #endregion

        #region Methods
        /// <summary>
        /// Instruments come in data-source order; a null instrument is skipped, and Contains drops
        /// one already listed, so several data sources with an equal instrument give a single
        /// entry.
        /// </summary>
        private void FillInstruments()
        {
            cmbInstrument.Items.Clear();
            foreach (IDataSourceDefinition dataSource in mProject.DataSources)
            {
                if (dataSource.InstrumentDefinition != null && !cmbInstrument.Items.Contains(dataSource.InstrumentDefinition)) 
                    cmbInstrument.Items.Add(dataSource.InstrumentDefinition);
            }
            cmbInstrument.DisplayMember = "Name";
            cmbInstrument.ValueMember = "ID";
        }
        
        #endregion

        #region Event Handlers

        /// <summary>
        /// Stores the chosen instrument in the action and clears the instrument error. Any
        /// exception goes to the shared error service and is not rethrown.
        /// </summary>
        private void cmbInstrument_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mFreezeHandlers) return;

            try
            {
                mDef.Instrument = (IInstrumentDefinition)cmbInstrument.SelectedItem;

                CommonUtils.SetErrorProvider(errProvider, cmbInstrument, null);
                   
                if (OnItemDataChanged != null)
                {
                    OnItemDataChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Copies the checkbox state into the action and reports the change.
        /// </summary>
        private void chkBoxAllowStop_CheckedChanged(object sender, EventArgs e)
        {
            if (mFreezeHandlers) return;

            try
            {
                mDef.AllowUserToStop = chkBoxAllowStop.Checked;

                if (OnItemDataChanged != null)
                {
                    OnItemDataChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        private void txtMessage_TextChanged(object sender, EventArgs e)
        {
            if (mFreezeHandlers) return;

            try
            {
                // Blank or whitespace-only text is flagged and not stored, so mDef keeps its last
                // non-blank message; OnInvalidData is raised instead of OnItemDataChanged.
                if (!string.IsNullOrEmpty(txtMessage.Text.Trim()))
                {
                    // The text is stored as typed, with leading and trailing spaces kept; trimming
                    // is used only for the blank check.
                    mDef.Message = txtMessage.Text;
                    CommonUtils.SetErrorProvider(errProvider, txtMessage, null);
                    if (OnItemDataChanged != null)
                    {
                        OnItemDataChanged(this, EventArgs.Empty);
                    }
                }
                else
                {
                    CommonUtils.SetErrorProvider(errProvider, txtMessage, Resources.ERR_EMPTY);
                    if (OnInvalidData != null)
                    {
                        OnInvalidData(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        #endregion

    }
}
