/*
 * Provides the editing row for one timeframe definition in the timeframe list. ShowView fills the
 * timeframe list from the project's platform adapter, but only when the target platform differs
 * from the last fill, and then calls RefreshView. RefreshView copies the definition into the
 * controls and sets the error marks. The change handlers of the controls write back into the same
 * definition through ApplyEdit and ApplyName, which come from the base class. HasErrors then
 * judges the row from the current selection and the error text on the name box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// One row of the timeframe list, editing a single ITimeframeDefinition in place: the
    /// platform timeframe (or the one selected by the user), whether the user may pick a tick
    /// timeframe, and the name.
    /// </summary>
    public class TimeframeEditableListItemView : EditableListItemView
    {
        /// <summary>
        /// The definition this row edits. RefreshView reads it and the three change handlers write
        /// into it.
        /// </summary>
        private ITimeframeDefinition mDef;
        /// <summary>
        /// The platform ID the list was last filled for. It is null until the first ShowView, so
        /// that first call always fills the list.
        /// </summary>
        private string mUsedPlatformIDForFill;

        private ComboBox cmbTimeframe;
        private CheckBox chkAllowTick;
        private TextBox txtName;
        private ErrorProvider errProvider;

        public TimeframeEditableListItemView(IStrategyProject project, ITimeframeDefinition def)
            : base(project, false)
        {
            mDef = def;
            InitializeComponent();
        }

        /// <summary>
        /// The name is judged by the error text RefreshView or txtName_TextChanged put on it.
        /// </summary>
        public override bool HasErrors()
        {
            // Returns true when no timeframe is selected, for example when the definition's ID is
            // not among the listed items, or when the name box carries error text. The error mark
            // on the timeframe list itself is not consulted.
            return cmbTimeframe.SelectedItem == null || !String.IsNullOrEmpty(errProvider.GetError(txtName));
        }

        public override void RefreshView()
        {
            // The flag is raised while controls are set from the model and lowered in finally, so
            // an exception cannot leave it set.
            mFreezeHandlers = true;
            try
            {
                // Selects the listed timeframe whose ID equals the definition's ID. When nothing
                // matches, this loop leaves the selection as it was.
                foreach (IPlatformTimeframe ptf in cmbTimeframe.Items)
                {
                    if (ptf.ID == mDef.PlatformTimeframeID)
                        cmbTimeframe.SelectedItem = ptf;
                }
                // Passing null clears the mark, so the error shows only while nothing is selected.
                CommonUtils.SetErrorProvider(errProvider, cmbTimeframe,
                    cmbTimeframe.SelectedItem == null ? Resources.ERR_INVALID_TIMEFRAME : null);

                // The tick choice only matters for the timeframe the user selects.
                chkAllowTick.Checked = mDef.IsTickTimeframeSelectAllowed;
                // Checked is still loaded from the model when the box is disabled, so the stored
                // setting is shown but cannot be changed.
                chkAllowTick.Enabled = mDef.PlatformTimeframeID == mProject.Timeframes.SELECTED_BY_USER_TIMEFRAME_ID;

                txtName.Text = mDef.Name;
                // The text is trimmed first, so a name of only spaces is marked as empty.
                CommonUtils.SetErrorProvider(errProvider, txtName,
                    String.IsNullOrEmpty(txtName.Text.Trim()) ? Resources.ERR_EMPTY : null);
            }
            finally
            {
                mFreezeHandlers = false;
            }
        }

        public override void FocusView()
        {
            // Focus goes to the first field that needs attention: the timeframe list when nothing
            // is chosen, otherwise the name.
            if (cmbTimeframe.SelectedItem == null)
                cmbTimeframe.Focus();
            else
                txtName.Focus();
        }

        /// <summary>
        /// Fills the list from the target platform (again only after the platform changed): the
        /// timeframe selected by the user first, then the platform's own, without the current
        /// timeframe entry.
        /// </summary>
        public override void ShowView()
        {
            Visible = true;
            mFreezeHandlers = true;
            try
            {
                // Example: the list was filled for platform A and the project now targets B, so
                // the list is refilled. If the project still targets A, the list is kept and only
                // RefreshView runs.
                if (mUsedPlatformIDForFill == null || !mUsedPlatformIDForFill.Equals(mProject.TargetPlatformID))
                {
                    mUsedPlatformIDForFill = mProject.TargetPlatformID;
                    cmbTimeframe.Items.Clear();
                    IPlatformAdapter platformAdapter = WizardUtils.GetPlatformAdapter(mProject);
                    if (platformAdapter != null)
                    {
                        // The pseudo entry is added first so it heads the list. Without an adapter
                        // the list stays empty and RefreshView marks the timeframe as invalid.
                        cmbTimeframe.Items.Add(WizardUtils.GetPseudoTimeframeForSelectedByUser(mProject));
                        foreach (IPlatformTimeframe ptf in platformAdapter.Timeframes)
                        {
                            if (ptf.ID != platformAdapter.Timeframes.CURRENT_TIMEFRAME_ID)
                                cmbTimeframe.Items.Add(ptf);
                        }
                    }
                    // Each item is shown by its Name property.
                    cmbTimeframe.DisplayMember = "Name";
                }
            }
            finally
            {
                mFreezeHandlers = false;
            }
            // Called after the flag is lowered and on every ShowView, even without a refill.
            // RefreshView raises the flag again for its own updates.
            RefreshView();
        }

        private void cmbTimeframe_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty selection stores a null timeframe ID.
            ApplyEdit(delegate { mDef.PlatformTimeframeID = cmbTimeframe.SelectedItem == null ? null : ((IPlatformTimeframe)cmbTimeframe.SelectedItem).ID; });
        }

        private void chkAllowTick_CheckedChanged(object sender, EventArgs e)
        {
            ApplyEdit(delegate { mDef.IsTickTimeframeSelectAllowed = chkAllowTick.Checked; });
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            ApplyName(mDef, txtName, errProvider);
        }

        /// <summary>
        /// The list is a DropDownList, so only listed timeframes can be picked. KeyDown on the name
        /// box and Click on the row go to handlers of the base class.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmbTimeframe = new ComboBox();
            this.chkAllowTick = new CheckBox();
            this.txtName = new TextBox();
            this.errProvider = new ErrorProvider(this.components);
            this.SuspendLayout();

            this.cmbTimeframe.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbTimeframe.Name = "cmbTimeframe";
            this.cmbTimeframe.Location = new Point(8, 6);
            this.cmbTimeframe.Size = new Size(170, 21);
            this.cmbTimeframe.SelectedIndexChanged += new EventHandler(this.cmbTimeframe_SelectedIndexChanged);

            this.chkAllowTick.Name = "chkAllowTick";
            this.chkAllowTick.Text = "Tick allowed";
            this.chkAllowTick.Location = new Point(198, 6);
            this.chkAllowTick.Size = new Size(100, 21);
            this.chkAllowTick.CheckedChanged += new EventHandler(this.chkAllowTick_CheckedChanged);

            this.txtName.Name = "txtName";
            this.txtName.Location = new Point(306, 6);
            this.txtName.Size = new Size(170, 20);
            this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
            this.txtName.KeyDown += new KeyEventHandler(this.MoveKeys_KeyDown);

            this.errProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.errProvider.ContainerControl = this;

            this.Controls.Add(this.cmbTimeframe);
            this.Controls.Add(this.chkAllowTick);
            this.Controls.Add(this.txtName);
            this.Name = "TimeframeEditableListItemView";
            this.Size = new Size(500, 33);
            this.MinimumSize = new Size(500, 33);
            this.Click += new EventHandler(this.Row_Click);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
