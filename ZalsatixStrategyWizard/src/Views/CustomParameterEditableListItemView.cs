/*
 * Edits one custom parameter in a single row of controls that are built in code. Each handler
 * sends its model write through ApplyAndShow, which wraps it in ApplyEdit and calls RefreshView in
 * a finally block. The row is therefore redrawn from the model even when the write throws.
 * RefreshView sets the type, decimals, default and optional limits while the freeze flag is set.
 * It clamps the values it shows to plus or minus 1,000,000,000, the range every number box has.
 * Leaving a number box or pressing Enter in it pushes the typed text into its Value, which raises
 * ValueChanged and reaches the model.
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
    /// One row of the custom parameter list, editing a single ICustomParameter in place: name,
    /// type (Double or Integer, the types the parameter's users accept), default value and the
    /// optional min and max. Each edit is written to the model and the row then shows the
    /// model's values again, so corrections the model makes (a default past a limit goes back)
    /// are seen.
    /// </summary>
    public class CustomParameterEditableListItemView : EditableListItemView
    {
        /// <summary>
        /// This is the shared bound for every number box, from -msLimit to msLimit. GetValue clamps
        /// model values to it because setting a NumericUpDown Value outside its Minimum and Maximum
        /// throws.
        /// </summary>
        private static decimal msLimit = 1000000000m;

        private ICustomParameter mDef;

        private TextBox txtName;
        private ComboBox cmbType;
        private Label lblDefault;
        private NumericUpDown nudDefault;
        private CheckBox chkMin;
        private NumericUpDown nudMin;
        private CheckBox chkMax;
        private NumericUpDown nudMax;
        private ErrorProvider errProvider;

        public CustomParameterEditableListItemView(IStrategyProject project, ICustomParameter def)
            : base(project, false)
        {
            mDef = def;
            InitializeComponent();
        }

        public override bool HasErrors()
        {
            // Only the name mark counts here; the number boxes cannot hold a value outside their
            // range.
            return !String.IsNullOrEmpty(errProvider.GetError(txtName));
        }

        public override void RefreshView()
        {
            mFreezeHandlers = true;
            try
            {
                txtName.Text = mDef.Name;
                // A blank name gets ERR_EMPTY; for example, "  " trims to "" and is marked.
                CommonUtils.SetErrorProvider(errProvider, txtName,
                    String.IsNullOrEmpty(txtName.Text.Trim()) ? Resources.ERR_EMPTY : null);

                // The selection is cleared first, so a ValueType that matches neither of the two
                // items leaves the combo empty instead of showing the previous pick.
                cmbType.SelectedIndex = -1;
                foreach (ComboItem item in cmbType.Items)
                {
                    if ((PlatformValueTypes)item.Value == mDef.ValueType)
                        cmbType.SelectedItem = item;
                }

                // Integer shows whole numbers and any other type shows four decimals, so 2.5 shows
                // as 2.5000. All three boxes always share one setting.
                int decimals = mDef.ValueType == PlatformValueTypes.Integer ? 0 : 4;
                nudDefault.DecimalPlaces = nudMin.DecimalPlaces = nudMax.DecimalPlaces = decimals;
                nudDefault.Value = GetValue(mDef.DefaultValue);

                // A limit box is enabled only while its restriction is on. While it is off, the
                // box keeps the value it last showed and the model's value is not read.
                chkMin.Checked = nudMin.Enabled = mDef.HasMinValueRestriction;
                if (mDef.HasMinValueRestriction)
                    nudMin.Value = GetValue(mDef.MinValue);
                chkMax.Checked = nudMax.Enabled = mDef.HasMaxValueRestriction;
                if (mDef.HasMaxValueRestriction)
                    nudMax.Value = GetValue(mDef.MaxValue);
            }
            finally
            {
                mFreezeHandlers = false;
            }
        }

        public override void FocusView()
        {
            txtName.Focus();
        }

        #region Values

        /// <summary>
        /// The value as a number, limited to the range the boxes show; an empty value is 0.
        /// </summary>
        private decimal GetValue(IParameterValue value)
        {
            if (value == null || value.IsEmpty)
                return 0;
            // Integer values are read as int; any other type is read as double and converted. For
            // example, a double of 3e12 comes back as 1,000,000,000 after the clamp.
            decimal ret = value.Type == PlatformValueTypes.Integer ? value.GetInteger() : (decimal)value.GetDouble();
            return Math.Max(-msLimit, Math.Min(msLimit, ret));
        }

        private void SetValue(IParameterValue value, decimal number)
        {
            // The parameter's type decides the setter, not the value's type. For Integer the cast
            // to int truncates toward zero, so 2.7 is stored as 2.
            if (mDef.ValueType == PlatformValueTypes.Integer)
                value.SetInteger((int)number);
            else
                value.SetDouble((double)number);
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Runs one edit of the model, then shows the model's values and reports the change.
        /// </summary>
        private void ApplyAndShow(Action edit)
        {
            ApplyEdit(delegate
            {
                try
                {
                    edit();
                }
                finally
                {
                    // RefreshView in the finally block makes the row show what the model holds
                    // after the edit, including corrections the model made or a write that failed.
                    RefreshView();
                }
            });
        }

        private void cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyAndShow(delegate
            {
                // SelectedItem is null after RefreshView sets SelectedIndex to -1; in that case
                // the type is left unchanged.
                if (cmbType.SelectedItem != null)
                    mDef.ValueType = (PlatformValueTypes)((ComboItem)cmbType.SelectedItem).Value;
            });
        }

        private void nudDefault_ValueChanged(object sender, EventArgs e)
        {
            ApplyAndShow(delegate { SetValue(mDef.DefaultValue, nudDefault.Value); });
        }

        private void chkMin_CheckedChanged(object sender, EventArgs e)
        {
            ApplyAndShow(delegate { mDef.HasMinValueRestriction = chkMin.Checked; });
        }

        private void nudMin_ValueChanged(object sender, EventArgs e)
        {
            ApplyAndShow(delegate { SetValue(mDef.MinValue, nudMin.Value); });
        }

        private void chkMax_CheckedChanged(object sender, EventArgs e)
        {
            ApplyAndShow(delegate { mDef.HasMaxValueRestriction = chkMax.Checked; });
        }

        private void nudMax_ValueChanged(object sender, EventArgs e)
        {
            ApplyAndShow(delegate { SetValue(mDef.MaxValue, nudMax.Value); });
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            ApplyName(mDef, txtName, errProvider);
        }

        /// <summary>
        /// Mono does not always take the typed text when the box is left or Enter is pressed (its
        /// edit flag can stay cleared after a value is shown), so the text is taken here.
        /// </summary>
        private void Number_Leave(object sender, EventArgs e)
        {
            NumericUpDown nud = (NumericUpDown)sender;
            decimal typed;
            // decimal.TryParse uses the current culture, and text that does not parse is left to
            // the control. A parsed value is clamped to the box's range first, so 5000000000
            // becomes 1000000000. Setting Value raises ValueChanged, which writes the number to
            // the model.
            if (decimal.TryParse(nud.Text, out typed) && typed != nud.Value)
                nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, typed));
        }

        private void Number_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter is handled like leaving the box, so the typed value is taken without moving
            // focus.
            if (e.KeyCode == Keys.Enter)
                Number_Leave(sender, e);
        }

        #endregion

        #region Layout

        /// <summary>
        /// Each number box gets the shared range and the Leave and Enter handling, plus its own
        /// ValueChanged handler. All of them sit on the row's single line at y 6.
        /// </summary>
        private NumericUpDown CreateNumber(string name, int left, EventHandler handler)
        {
            NumericUpDown nud = new NumericUpDown();
            nud.Name = name;
            nud.Minimum = -msLimit;
            nud.Maximum = msLimit;
            nud.Location = new Point(left, 6);
            nud.Size = new Size(72, 20);
            nud.ValueChanged += handler;
            nud.Leave += new EventHandler(this.Number_Leave);
            nud.KeyDown += new KeyEventHandler(this.Number_KeyDown);
            return nud;
        }

        private CheckBox CreateCheck(string name, string text, int left, EventHandler handler)
        {
            CheckBox chk = new CheckBox();
            chk.Name = name;
            chk.Text = text;
            chk.Location = new Point(left, 6);
            chk.Size = new Size(46, 21);
            chk.CheckedChanged += handler;
            return chk;
        }

        /// <summary>
        /// components is created before the error provider, which is registered in it. The row is
        /// 565x33 with that as its minimum size, and a click on the row itself goes to Row_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.components = new System.ComponentModel.Container();

            this.txtName = new TextBox();
            this.txtName.Name = "txtName";
            this.txtName.Location = new Point(8, 6);
            this.txtName.Size = new Size(95, 20);
            this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);

            this.cmbType = new ComboBox();
            this.cmbType.Name = "cmbType";
            this.cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbType.Location = new Point(110, 6);
            this.cmbType.Size = new Size(70, 21);
            this.cmbType.Items.Add(new ComboItem(PlatformValueTypes.Double, PlatformValueTypes.Double.ToString()));
            this.cmbType.Items.Add(new ComboItem(PlatformValueTypes.Integer, PlatformValueTypes.Integer.ToString()));
            this.cmbType.SelectedIndexChanged += new EventHandler(this.cmbType_SelectedIndexChanged);

            this.lblDefault = new Label();
            this.lblDefault.Name = "lblDefault";
            this.lblDefault.Text = "Default";
            this.lblDefault.Location = new Point(186, 9);
            this.lblDefault.Size = new Size(46, 18);

            this.nudDefault = CreateNumber("nudDefault", 232, new EventHandler(this.nudDefault_ValueChanged));
            this.chkMin = CreateCheck("chkMin", "Min", 312, new EventHandler(this.chkMin_CheckedChanged));
            this.nudMin = CreateNumber("nudMin", 358, new EventHandler(this.nudMin_ValueChanged));
            this.chkMax = CreateCheck("chkMax", "Max", 438, new EventHandler(this.chkMax_CheckedChanged));
            this.nudMax = CreateNumber("nudMax", 486, new EventHandler(this.nudMax_ValueChanged));

            this.errProvider = new ErrorProvider(this.components);
            this.errProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.errProvider.ContainerControl = this;

            this.Controls.AddRange(new Control[] {
                this.txtName, this.cmbType, this.lblDefault, this.nudDefault, this.chkMin, this.nudMin, this.chkMax, this.nudMax });
            this.Name = "CustomParameterEditableListItemView";
            this.Size = new Size(565, 33);
            this.MinimumSize = new Size(565, 33);
            this.Click += new EventHandler(this.Row_Click);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
