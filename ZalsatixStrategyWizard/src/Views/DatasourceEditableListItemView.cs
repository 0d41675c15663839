/*
 * Provides one row of an editable list of data sources: a user control that shows and edits a
 * single data source definition, with instrument, timeframe, price type, stream type and name.
 * ShowView fills the instrument and timeframe lists from the project, then RefreshView copies the
 * definition's values into the controls. After that, each change handler writes the user's edit
 * back into the same definition and raises OnItemDataChanged (or OnInvalidData for a rejected
 * name). The shared mFreezeHandlers flag is held true while the code itself sets control values,
 * so those programmatic changes are not written back or reported. Keyboard and delete events are
 * passed to the owning list through the move and remove events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Zalsatix.StrategyWizard.FXSWCore.Exceptions;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Views {

    public class DatasourceEditableListItemView : UserControl, IEditableListItemView
    {
        /// <summary>
        /// The definition being edited; every change handler writes straight into this object, so
        /// it must be set before any handler runs unfrozen.
        /// </summary>
        private IDataSourceDefinition       mDef;
        /// <summary>
        /// Supplies the instrument and timeframe lists and the platform adapter used to detect tick
        /// timeframes.
        /// </summary>
        private IStrategyProject            mProject;

        /// <summary>
        /// Set once by the constructor; in this class it is only exposed through IsReadOnly.
        /// </summary>
        private bool                        mIsReadOnlyMode;
        
        // Data-related events
        public event EventHandler           OnItemDataChanged;
        /// <summary>
        /// Raised instead of OnItemDataChanged when the definition rejects a typed name with
        /// InvalidValueException.
        /// </summary>
        public event EventHandler           OnInvalidData;
        public event EventHandler           OnNewItemInsertRequested;

        /// <summary>
        /// Raised by the delete button handler; the owner decides how to remove the row.
        /// </summary>
        public event EventHandler           OnItemRemoveRequested;
        /// <summary>
        /// Raised when Up is pressed in the name box without Alt or Ctrl.
        /// </summary>
        public event EventHandler           OnPreviousItemMoveRequired;
        public event EventHandler           OnNextItemMoveRequired;

        /// <summary>
        /// Raised when the control loads.
        /// </summary>
        public event EventHandler           OnSelectRequired;

        /// <summary>
        /// Each list is filled at most once: the fill methods clear their flag after loading, and
        /// nothing in this class sets it back to true.
        /// </summary>
        private bool                        mNeedRefillInstrumentDefs = true,
                                            mNeedRefillTimeframeDefs = true;
        
        // This flag is used to prevent infinite recursions
        private bool                        mFreezeHandlers;

        /// <summary>
        /// Owns the error provider, so disposing it in Dispose also disposes errProvider.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ComboBox                    cmbInstrumentDef;
        private TextBox                     txtName;
        private ErrorProvider               errProvider;
        private ComboBox                    cmbPriceType;
        private ComboBox                    cmbTimeframeDef;
        private ComboBox                    cmbStreamType;

        /// <summary>
        /// Builds the controls with handlers frozen. Definition and project stay unset, so handlers
        /// would otherwise dereference a null mDef when InitializeComponent or FillStreamTypes
        /// changes a selection.
        /// </summary>
        public DatasourceEditableListItemView()
        {
            mFreezeHandlers = true;
            try
            {
                this.mDef = null;
                this.InitializeComponent();
                this.FillStreamTypes();
            }
            finally
            {
                mFreezeHandlers = false;
            }
        }

        /// <summary>
        /// Freezes handlers while the controls are created and the stream type list is filled. The
        /// finally block clears the flag even if initialisation throws.
        /// </summary>
        public DatasourceEditableListItemView(IStrategyProject project, 
                                              IDataSourceDefinition def, 
                                              bool readOnlyMode)
        {
            mFreezeHandlers = true;
            try
            {
                this.mDef = def;
                this.mProject = project;

                this.mIsReadOnlyMode = readOnlyMode;

                this.InitializeComponent();
                this.FillStreamTypes();
            }
            finally
            {
                mFreezeHandlers = false;
            }
        }

        /// <summary>
        /// Same as the main constructor with read-only mode off.
        /// </summary>
        public DatasourceEditableListItemView(IStrategyProject project, IDataSourceDefinition def)
            : this(project, def, false)
        {
        }

        public bool IsReadOnly
        {
            get
            {
                return mIsReadOnlyMode;
            }
        }

        /// <summary>
        /// Counts the row as invalid when instrument, timeframe, price type or stream type has no
        /// selection, or the name box carries an error message. Other error icons are not checked,
        /// only their underlying selections.
        /// </summary>
        public bool HasErrors()
        {
            return (
                   this.cmbInstrumentDef.SelectedItem == null
                || this.cmbTimeframeDef.SelectedItem == null
                || this.cmbPriceType.SelectedIndex == -1
                || this.cmbStreamType.SelectedIndex == -1
                || !string.IsNullOrEmpty(
                       this.errProvider.GetError(this.txtName))
                );
        }

        /// <summary>
        /// Copies every value of the definition into the controls and updates the error icons.
        /// Handlers stay frozen throughout, so these assignments are not written back to the
        /// definition. The finally block is what ends the freeze that ShowView starts.
        /// </summary>
        public void RefreshView()
        {
            mFreezeHandlers = true;
            try
            {
                // Instrument sym&datatype preview
                this.cmbInstrumentDef.SelectedItem 
                    = this.mDef.InstrumentDefinition;
                // If the selection is null afterwards, for example because the definition has no
                // instrument, the error icon is shown; otherwise any old icon is cleared.
                if (this.cmbInstrumentDef.SelectedItem == null)
                {
                    CommonUtils.SetErrorProvider(errProvider, this.cmbInstrumentDef,
                        Resources.ERR_INVALID_INSTRUMENT);
                }
                else
                {
                    CommonUtils.SetErrorProvider(errProvider, this.cmbInstrumentDef, null);
                }

                // Timeframe sym&datatype preview
                this.cmbTimeframeDef.SelectedItem 
                    = this.mDef.TimeframeDefinition;
                // The same null check and error icon as for the instrument, applied to the
                // timeframe.
                if (this.cmbTimeframeDef.SelectedItem == null)
                {
                    CommonUtils.SetErrorProvider(errProvider, this.cmbTimeframeDef,
                        Resources.ERR_INVALID_TIMEFRAME);
                }
                else
                {
                    CommonUtils.SetErrorProvider(errProvider, this.cmbTimeframeDef, null);
                }


                // Price type selector
                switch (this.mDef.PriceType)
                {
                    // These indexes must match the order of the cmbPriceType items loaded from
                    // resources: 0 is bid, 1 is ask, 2 is selected by user.
                    case PriceTypes.Bid:
                        // An unknown PriceTypes value falls to the default branch, which leaves no
                        // selection so HasErrors reports the row.
                        this.cmbPriceType.SelectedIndex = 0;
                        break;
                    case PriceTypes.Ask:
                        this.cmbPriceType.SelectedIndex = 1;
                        break;
                    case PriceTypes.UserSelected:
                        this.cmbPriceType.SelectedIndex = 2;
                        break;
                    default:
                        this.cmbPriceType.SelectedIndex = -1;
                        break;
                }

                // Datasource stream tyep selector
                this.cmbStreamType.SelectedItem = mDef.StreamType;

                // Because && binds tighter than ||, this is enabled when there is no timeframe or
                // the timeframe is not a tick timeframe. For example, with a tick timeframe, null
                // == null is false and !true is false, so the combo is disabled.
                this.cmbStreamType.Enabled =
                              this.mDef.TimeframeDefinition == null
                           || this.mDef.TimeframeDefinition != null
                           && !this.IsTickTimeframe(this.mDef.TimeframeDefinition);
                            

                // Datasource name preview
                this.txtName.Text = mDef.Name;
                // Trim makes a name of only spaces, such as "   ", count as empty.
                if (string.IsNullOrEmpty(this.txtName.Text.Trim()))
                {
                    CommonUtils.SetErrorProvider(
                        errProvider, 
                        this.txtName, 
                        Resources.ERR_EMPTY
                    );
                }
                else
                {
                    CommonUtils.SetErrorProvider(
                        errProvider,
                        this.txtName,
                        null
                    );
                }

                // Repaints so the new values and icons show at once.
                this.Refresh();
            }
            finally
            {
                mFreezeHandlers = false;
            }
        }

        /// <summary>
        /// Focuses the first control still missing a value, checked in the order instrument,
        /// timeframe, price type. Stream type is not checked; when the first three are set the name
        /// box gets focus.
        /// </summary>
        public void FocusView()
        {
            if (this.cmbInstrumentDef.SelectedItem == null)
            {
                this.cmbInstrumentDef.Focus();
                return;
            }
            if (this.cmbTimeframeDef.SelectedItem == null)
            {
                this.cmbTimeframeDef.Focus();
                return;
            }
            if (this.cmbPriceType.SelectedIndex == -1)
            {
                this.cmbPriceType.Focus();
                return;
            }

            this.txtName.Focus();
        }

        /// <summary>
        /// Required by the list item view interface; this row needs no selection behaviour.
        /// </summary>
        public void SelectView()
        {
            // Do nothing
        }

        public void UnselectView()
        {
            // Do nothing
        }

        /// <summary>
        /// The control the owner places in its layout is the view itself.
        /// </summary>
        public Control ViewControl
        {
            get
            {
                return this;
            }
        }
        
        /// <summary>
        /// Sets the freeze without try/finally and relies on RefreshView's finally to clear it. The
        /// two fills run first so RefreshView can select items that exist in the lists.
        /// </summary>
        public void ShowView()
        {
            mFreezeHandlers = true;
            this.Visible = true;
            
            this.FillInstrumentDefs();
            this.FillTimeframeDefs();
            this.RefreshView();
        }

        /// <summary>
        /// Only hides the control; the filled lists and refill flags are kept.
        /// </summary>
        public void HideView()
        {
            this.Visible = false;
        }

        /// <summary>
        /// Writes the typed text to the definition, which may reject it with InvalidValueException.
        /// On success the name error is cleared and OnItemDataChanged is raised. On rejection the
        /// exception message becomes the error text, so HasErrors turns true and OnInvalidData is
        /// raised instead. Any other exception goes to the error handling service.
        /// </summary>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (mFreezeHandlers)
                {
                    return;
                }

                try
                {
                    this.mDef.Name = this.txtName.Text;
                    CommonUtils.SetErrorProvider(errProvider, this.txtName, null);
                    
                    if (OnItemDataChanged != null)
                    {
                        OnItemDataChanged(this, EventArgs.Empty);
                    }
                }
                catch (InvalidValueException ex)
                {
                    CommonUtils.SetErrorProvider(errProvider, this.txtName, ex.Message);
                    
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
        
        /// <summary>
        /// Asks the owner to select this row when the control first loads.
        /// </summary>
        private void DatasourceEditableListItemView_Load(object sender, EventArgs e)
        {
            try
            {
                this.RaiseOnSelectEvent();
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Shift does not block the move, only Alt and Ctrl do. Each event is raised only when it
        /// has a subscriber.
        /// </summary>
        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!e.Alt && !e.Control)
                {
                    if (e.KeyCode == Keys.Down
                        && this.OnNextItemMoveRequired != null)
                    {
                            this.OnNextItemMoveRequired(this, EventArgs.Empty);
                    }
                    else
                    {
                        if (e.KeyCode == Keys.Up
                            && this.OnPreviousItemMoveRequired != null)
                        {
                            this.OnPreviousItemMoveRequired(this, EventArgs.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        private void btnDeleteItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (OnItemRemoveRequested != null)
                {
                    OnItemRemoveRequested(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Writes the new selection into the definition. If the list has no selection the cast
        /// passes null through, and the definition receives null.
        /// </summary>
        private void cmbInstrumentDef_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (mFreezeHandlers)
                {
                    return;
                }

                this.mDef.InstrumentDefinition = (IInstrumentDefinition) this.cmbInstrumentDef.SelectedItem;
                if (this.OnItemDataChanged != null)
                {
                    this.OnItemDataChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }
        
        /// <summary>
        /// Mirrors the instrument handler for the timeframe. It does not update the stream type
        /// combo's Enabled state; that happens only in RefreshView.
        /// </summary>
        private void cmbTimeframeDef_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (mFreezeHandlers)
                {
                    return;
                }

                this.mDef.TimeframeDefinition = (ITimeframeDefinition) this.cmbTimeframeDef.SelectedItem;
                if (this.OnItemDataChanged != null)
                {
                    this.OnItemDataChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Reverses the mapping in RefreshView: index 0 means Bid and 1 means Ask. Any other index,
        /// including -1 when nothing is selected, gives UserSelected.
        /// </summary>
        private void cmbPriceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (mFreezeHandlers)
                {
                    return;
                }

                // Any index other than 0 or 1 maps to UserSelected, and that includes -1.
                if (this.cmbPriceType.SelectedIndex == 0)
                {
                    this.mDef.PriceType = PriceTypes.Bid;
                }
                else
                {
                    if (this.cmbPriceType.SelectedIndex == 1)
                    {
                        this.mDef.PriceType = PriceTypes.Ask;
                    }
                    else
                    {
                        this.mDef.PriceType = PriceTypes.UserSelected;
                    }
                }

                if (this.OnItemDataChanged != null)
                {
                    this.OnItemDataChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// SelectedItem is unboxed to DataSourceStreamTypes, so it must be one of the enum values
        /// added by FillStreamTypes. Any failure is passed to the error handling service.
        /// </summary>
        private void cmbStreamType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (mFreezeHandlers)
                {
                    return;
                }
                
                this.mDef.StreamType =
                    (DataSourceStreamTypes) this.cmbStreamType.SelectedItem;

                if (this.OnItemDataChanged != null)
                {
                    this.OnItemDataChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Raises OnSelectRequired only when it has a subscriber.
        /// </summary>
        private void RaiseOnSelectEvent()
        {
            if (this.OnSelectRequired != null)
            {
                this.OnSelectRequired(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises OnNextItemMoveRequired only when it has a subscriber.
        /// </summary>
        private void RaiseOnNextItemMovingEvent()
        {
            if (this.OnNextItemMoveRequired != null)
            {
                this.OnNextItemMoveRequired(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Loads the project's instruments into the combo and selects the one equal to the
        /// definition's instrument. The previous freeze value is saved and restored, so a call made
        /// during ShowView stays frozen and a call made outside any freeze ends unfrozen.
        /// </summary>
        private void FillInstrumentDefs()
        {
            if (!this.mNeedRefillInstrumentDefs)
            {
                return;
            }

            // Clearing may change the selection. ShowView calls this while handlers are frozen, so
            // the definition is not changed.
            this.cmbInstrumentDef.Items.Clear();
            foreach (IInstrumentDefinition instrumentDef
                in this.mProject.Instruments)
            {
                this.cmbInstrumentDef.Items.Add(instrumentDef);
                if (instrumentDef.Equals(this.mDef.InstrumentDefinition))
                {
                    bool oldFreeze = mFreezeHandlers;
                    try
                    {
                        mFreezeHandlers = true;
                        this.cmbInstrumentDef.SelectedItem = instrumentDef;
                    }
                    finally
                    {
                        mFreezeHandlers = oldFreeze;
                    }
                }
            }
            // These are property names on the list items, used by the combo when formatting them
            // for display.
            this.cmbInstrumentDef.ValueMember = "ID";
            this.cmbInstrumentDef.DisplayMember = "Name";

            mNeedRefillInstrumentDefs = false;
        }

        /// <summary>
        /// Same pattern as FillInstrumentDefs, using the project's timeframes and the definition's
        /// timeframe.
        /// </summary>
        private void FillTimeframeDefs()
        {
            if (!this.mNeedRefillTimeframeDefs)
            {
                return;
            }

            this.cmbTimeframeDef.Items.Clear();
            foreach (ITimeframeDefinition timeframeDef
                in this.mProject.Timeframes)
            {
                this.cmbTimeframeDef.Items.Add(timeframeDef);
                if (timeframeDef.Equals(this.mDef.TimeframeDefinition))
                {
                    bool oldFreeze = mFreezeHandlers;
                    try
                    {
                        mFreezeHandlers = true;
                        this.cmbTimeframeDef.SelectedItem = timeframeDef;
                    }
                    finally
                    {
                        mFreezeHandlers = oldFreeze; 
                    }
                }
            }
            this.cmbTimeframeDef.ValueMember = "ID";
            this.cmbTimeframeDef.DisplayMember = "Name";

            this.mNeedRefillTimeframeDefs = false;
        }

        /// <summary>
        /// Adds the five stream types in a fixed order. The constructors call this while frozen, so
        /// selecting index 0 does not touch the definition.
        /// </summary>
        private void FillStreamTypes()
        {
            this.cmbStreamType.Items.Clear();
            this.cmbStreamType.Items.Add(DataSourceStreamTypes.Bar);
            this.cmbStreamType.Items.Add(DataSourceStreamTypes.Open);
            this.cmbStreamType.Items.Add(DataSourceStreamTypes.High);
            this.cmbStreamType.Items.Add(DataSourceStreamTypes.Low);
            this.cmbStreamType.Items.Add(DataSourceStreamTypes.Close);
            // The first entry, Bar, is the initial selection until RefreshView applies the
            // definition's stream type.
            this.cmbStreamType.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns false for the user-selected timeframe ID, since that is not a platform
        /// timeframe. Otherwise asks the project's platform adapter for the timeframe with that ID.
        /// An unknown ID returns false, so the stream type combo stays enabled.
        /// </summary>
        private bool IsTickTimeframe(ITimeframeDefinition tmDef)
        {
            if (this.mProject.Timeframes.SELECTED_BY_USER_TIMEFRAME_ID
                == tmDef.PlatformTimeframeID)
            {
                return false;
            }

            IPlatformAdapter platformAdapter
                = WizardUtils.GetPlatformAdapter(mProject);
            IPlatformTimeframe platformTimeframe
                = platformAdapter.Timeframes.GetByID(tmDef.PlatformTimeframeID);
            if (platformTimeframe == null)
            {
                return false;
            }

            return platformTimeframe.IsTickTimeframe;
        }

        /// <summary>
        /// Disposes the components container only on explicit disposal, then lets the base class
        /// release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, applies their localized resources and wires every handler.
        /// It runs inside the constructors' freeze, so selection changes made here are ignored. The
        /// three price type strings are added in resource order, which the index mapping in
        /// RefreshView and cmbPriceType_SelectedIndexChanged depends on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources
                = new System.ComponentModel.ComponentResourceManager(typeof(DatasourceEditableListItemView));
            this.cmbInstrumentDef = new ComboBox();
            this.txtName = new TextBox();
            this.errProvider = new ErrorProvider(this.components);
            this.cmbTimeframeDef = new ComboBox();
            this.cmbPriceType = new ComboBox();
            this.cmbStreamType = new ComboBox();
            ((System.ComponentModel.ISupportInitialize) this.errProvider).BeginInit();
            this.SuspendLayout();

            // cmbInstrumentDef
            this.cmbInstrumentDef.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbInstrumentDef.FormattingEnabled = true;
            resources.ApplyResources(this.cmbInstrumentDef, "cmbInstrumentDef");
            this.cmbInstrumentDef.Name = "cmbInstrumentDef";
            this.cmbInstrumentDef.SelectedIndexChanged += new EventHandler(this.cmbInstrumentDef_SelectedIndexChanged);

            // txtName
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
            this.txtName.KeyDown += new KeyEventHandler(this.txtName_KeyDown);

            // errProvider
            this.errProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.errProvider.ContainerControl = this;
            resources.ApplyResources(this.errProvider, "errProvider");

            // cmbTimeframeDef
            this.cmbTimeframeDef.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbTimeframeDef.FormattingEnabled = true;
            resources.ApplyResources(this.cmbTimeframeDef, "cmbTimeframeDef");
            this.cmbTimeframeDef.Name = "cmbTimeframeDef";
            this.cmbTimeframeDef.SelectedIndexChanged += new EventHandler(this.cmbTimeframeDef_SelectedIndexChanged);

            // cmbPriceType
            this.cmbPriceType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPriceType.FormattingEnabled = true;
            this.cmbPriceType.Items.AddRange(new object[] {
                resources.GetString("cmbPriceType.Items"),
                resources.GetString("cmbPriceType.Items1"),
                resources.GetString("cmbPriceType.Items2")});
            resources.ApplyResources(this.cmbPriceType, "cmbPriceType");
            this.cmbPriceType.Name = "cmbPriceType";
            this.cmbPriceType.SelectedIndexChanged += new EventHandler(this.cmbPriceType_SelectedIndexChanged);

            // cmbStreamType
            this.cmbStreamType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbStreamType.FormattingEnabled = true;
            resources.ApplyResources(this.cmbStreamType, "cmbStreamType");
            this.cmbStreamType.Name = "cmbStreamType";
            this.cmbStreamType.SelectedIndexChanged += new EventHandler(this.cmbStreamType_SelectedIndexChanged);

            // DatasourceEditableListItemView
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.cmbStreamType);
            this.Controls.Add(this.cmbPriceType);
            this.Controls.Add(this.cmbTimeframeDef);
            this.Controls.Add(this.cmbInstrumentDef);
            this.Name = "DatasourceEditableListItemView";
            this.Load += new EventHandler(this.DatasourceEditableListItemView_Load);
            ((System.ComponentModel.ISupportInitialize) this.errProvider).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
