/*
 * Edits one instrument definition as a list row: a combo picks the platform instrument and a text
 * box holds the definition's name, and both write straight into the definition. ShowView fills the
 * combo from the project's platform adapter, refilling only when the target platform has changed
 * since the last fill. It then calls RefreshView to sync the selection, the name and the error
 * marks from the definition. While these methods load controls, mFreezeHandlers makes the change
 * handlers return early. User edits raise OnItemDataChanged or OnInvalidData, and keys and clicks
 * raise navigation and selection events for the owning list.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.FXSWCore.Exceptions;

namespace Zalsatix.StrategyWizard.Views
{
	/// <summary>
	/// Класс визуального элемента управления для представления элемента списка
	/// </summary>
    public partial class InstrumentEditableListItemView : UserControl, IEditableListItemView
    {
		/// <summary>
		/// Определение источника
		/// </summary>
        private IInstrumentDefinition mDef;
		/// <summary>
		/// Проект
		/// </summary>
        private IStrategyProject mProject;
        /// <summary>
        /// Set only by the constructor. In read-only mode ShowView offers only the definition's own
        /// instrument and makes the name read-only.
        /// </summary>
        private bool mIsReadOnlyMode;
		/// <summary>
		/// Свойство доступа к режиму "только чтение"
		/// </summary>
        public bool IsReadOnly { get { return mIsReadOnlyMode; } }

        /// <summary>
		/// Конструктор
		/// </summary>
        public InstrumentEditableListItemView()
        {
            // Leaves mDef and mProject unset, so ShowView and RefreshView need one of the
            // parameterised constructors.
            mDef = null;
            InitializeComponent();
        }

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="project">Проект</param>
		/// <param name="def">Определение источника</param>
		/// <param name="readOnlyMode">Признак режима "только чтение"</param>
        public InstrumentEditableListItemView(IStrategyProject project, IInstrumentDefinition def, bool readOnlyMode)
        {
            mDef = def;
            mProject = project;
            mIsReadOnlyMode = readOnlyMode;

            InitializeComponent();
        }

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="project">Проект</param>
		/// <param name="def">Определение источника</param>
        public InstrumentEditableListItemView(IStrategyProject project, IInstrumentDefinition def)
            : this(project, def, false)
        {
        }

		/// <summary>
		/// Сообщает о необходимости вставки после этого элемента нового
		/// </summary>
        public event EventHandler OnNewItemInsertRequested;
		/// <summary>
		/// Сообщает о необходимости удаления
		/// </summary>
        public event EventHandler OnItemRemoveRequested;
		/// <summary>
		/// Сообщает о необходимости перемещения выше
		/// </summary>
        public event EventHandler OnPreviousItemMoveRequired;
		/// <summary>
		/// Сообщает о необходимости перемещения ниже
		/// </summary>
        public event EventHandler OnNextItemMoveRequired;
		/// <summary>
		/// Сообщает о необходимости выделения
		/// </summary>
        public event EventHandler OnSelectRequired;

        /// <summary>
        /// Вызывается при изменении данных элемента
        /// </summary>
        public event EventHandler OnItemDataChanged;
        /// <summary>
        /// Вызывается при наличии ошибки в данных
        /// </summary>
        public event EventHandler OnInvalidData;

		/// <summary>
		/// Проверка наличия ошибок
		/// </summary>
		/// <returns>true при наличии ошибки</returns>
        public bool HasErrors()
        {
            // A row is faulty when no instrument is selected or the name carries an error message;
            // the combo's own error mark is not consulted.
            return cmbInstrument.SelectedItem == null || (!String.IsNullOrEmpty(errProvider.GetError(txtName)));
        }

        /// <summary>
        /// True while ShowView or RefreshView loads controls. The change handlers return at once
        /// while it is set, so loading never writes into mDef or raises data events.
        /// </summary>
        private bool mFreezeHandlers;
		/// <summary>
		/// Обновление статуса визуального элемента управления
		/// </summary>
        public void RefreshView()
        {
            mFreezeHandlers = true;
            try
            {
                // The loop has no break, so with duplicate IDs the last match is selected. With no
                // match the previous selection is kept.
                foreach (Object o in cmbInstrument.Items)
                {
                    IPlatformInstrument pinstr = (IPlatformInstrument)o;
                    if (pinstr.ID == mDef.PlatformInstrumentID)
                        cmbInstrument.SelectedItem = pinstr;
                }

                // An unselected combo gets an invalid-instrument mark, for example when the
                // definition's ID is not among the listed instruments.
                if (cmbInstrument.SelectedItem == null)
                {
                    CommonUtils.SetErrorProvider(errProvider, cmbInstrument, Resources.ERR_INVALID_INSTRUMENT);
                }
                else
                {
                    CommonUtils.SetErrorProvider(errProvider, cmbInstrument, null);
                }


                // The name is loaded as it is but checked after trimming, so a name of only spaces
                // is marked as empty.
                txtName.Text = mDef.Name;
                if (String.IsNullOrEmpty(txtName.Text.Trim()))
                {
                    CommonUtils.SetErrorProvider(errProvider, txtName, Resources.ERR_EMPTY);
                }
                else
                {
                    CommonUtils.SetErrorProvider(errProvider, txtName, null);
                }
                Refresh();
            }
            finally
            {
                mFreezeHandlers = false;
            }
        }

		/// <summary>
		/// Помещение фокуса
		/// </summary>
        public void FocusView()
        {
            // Focus goes to the combo when no instrument is chosen, otherwise to the name.
            if (cmbInstrument.SelectedItem == null)
            {
                cmbInstrument.Focus();
            }
            else
            {
                txtName.Focus();
            }
        }
		/// <summary>
		/// Выделение
		/// </summary>
		public void SelectView()
		{
		}
		/// <summary>
		/// Отмена выделения
		/// </summary>
		public void UnselectView()
		{
		}
        
		/// <summary>
		/// "Представление" элемента управления (this)
		/// </summary>
        public Control ViewControl { get { return this; } }
        
		/// <summary>
		/// Отображение представления
		/// </summary>
		public void ShowView()
		{
			Visible = true;
            // RefreshView is called after the finally block because it sets and clears the freeze
            // itself.
            mFreezeHandlers = true;
            try
            {
                // The fill is cached per platform ID: the first call, with the cache null, or a
                // changed TargetPlatformID refills; otherwise the existing items are kept. The
                // cache is updated even when no adapter is found, so an empty list is not retried
                // until the platform changes.
                if (mUsedPlatformIDForFill == null || !mUsedPlatformIDForFill.Equals(mProject.TargetPlatformID))
                {
                    mUsedPlatformIDForFill = mProject.TargetPlatformID;
                    cmbInstrument.Items.Clear();
                    IPlatformAdapter platformAdapter = WizardUtils.GetPlatformAdapter(mProject);
                    if (platformAdapter != null)
                    {
                        if (mIsReadOnlyMode)
                        {
                            // If the adapter does not know the definition's ID, the combo stays
                            // empty and RefreshView marks it invalid.
                            IPlatformInstrument pinstr = platformAdapter.Instruments.GetByID(mDef.PlatformInstrumentID);
                            if (pinstr != null)
                            {
                                cmbInstrument.Items.Add(pinstr);
                            }
                            txtName.ReadOnly = true;
                        }
                        else
                        {
                            // In editable mode the pseudo instrument from WizardUtils is listed
                            // first, and the platform's CURRENT_INSTRUMENT_ID entry is skipped.
                            cmbInstrument.Items.Add(WizardUtils.GetPseudoInstrumentForSelectedByUser(mProject));
                            foreach (IPlatformInstrument pinstr in platformAdapter.Instruments)
                            {
                                if (pinstr.ID != platformAdapter.Instruments.CURRENT_INSTRUMENT_ID)
                                {
                                    cmbInstrument.Items.Add(pinstr);

                                    if (pinstr.ID == mDef.PlatformInstrumentID)
                                    {
                                        cmbInstrument.SelectedItem = pinstr;
                                    }
                                }
                            }
                        }
                    }
                    // Items are displayed by Name and valued by ID.
                    cmbInstrument.ValueMember = "ID";
                    cmbInstrument.DisplayMember = "Name";
                }
            }
            finally
            {
                mFreezeHandlers = false;
            }
			RefreshView();
		}

        /// <summary>
        /// Platform ID used for the last combo fill; it stays null until ShowView first fills the
        /// combo.
        /// </summary>
        private string mUsedPlatformIDForFill;

		/// <summary>
		/// Скрытие представления
		/// </summary>
		public void HideView()
		{
			Visible = false;
		}

        private void cmbInstrument_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Changes made while ShowView or RefreshView is loading the combo are ignored.
                if (mFreezeHandlers)
                    return;
                // An empty selection sets the definition's instrument ID to null.
                if (cmbInstrument.SelectedItem == null)
                    mDef.PlatformInstrumentID = null;
                else
                    mDef.PlatformInstrumentID = ((IPlatformInstrument)cmbInstrument.SelectedItem).ID;

                if (OnItemDataChanged != null)
                {
                    OnItemDataChanged.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from an OnItemDataChanged subscriber, goes to the
                // shared error service.
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (mFreezeHandlers)
                    return;

                try
                {
                    // The Name setter may reject the text with InvalidValueException. Success
                    // clears the name's error mark and raises OnItemDataChanged; rejection shows
                    // the exception message and raises OnInvalidData instead. The empty-name mark
                    // is otherwise set only by RefreshView.
                    mDef.Name = txtName.Text;
                    CommonUtils.SetErrorProvider(errProvider, txtName, null);
                    if (OnItemDataChanged != null)
                    {
                        OnItemDataChanged.Invoke(this, EventArgs.Empty);
                    }
                }
                catch (InvalidValueException ex)
                {
                    CommonUtils.SetErrorProvider(errProvider, txtName, ex.Message);
                    if (OnInvalidData != null)
                    {
                        OnInvalidData.Invoke(this, EventArgs.Empty);
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        private void InstrumentEditableListItemView_Click(object sender, EventArgs e)
        {
            try
            {
                RaiseOnSelectEvent();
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
                    OnItemRemoveRequested.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Up and Down without Alt or Control ask the list to move to the previous or next
                // row; Shift+Down still counts as Down.
                if (!e.Alt && !e.Control)
                {
                    if (e.KeyCode == Keys.Down)
                    {
                        if (OnNextItemMoveRequired != null)
                        {
                            OnNextItemMoveRequired.Invoke(this, EventArgs.Empty);
                        }
                    }
                    else 
                    if (e.KeyCode == Keys.Up)
                    {
                        if (OnPreviousItemMoveRequired != null)
                        {
                            OnPreviousItemMoveRequired.Invoke(this, EventArgs.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Raised when the row's own surface is clicked, so the list can select this item.
        /// </summary>
        private void RaiseOnSelectEvent()
        {
            if (OnSelectRequired != null)
            {
                OnSelectRequired.Invoke(this, EventArgs.Empty);
            }
        }

        private void RaiseOnNextItemMovingEvent()
        {
            if (OnNextItemMoveRequired != null)
            {
                OnNextItemMoveRequired.Invoke(this, EventArgs.Empty);    
            }
        }
    }
}
