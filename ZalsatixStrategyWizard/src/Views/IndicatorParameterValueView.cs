/*
 * Builds one editor for a single indicator parameter and hosts it in pnlPlaceholder. The editor is
 * a ComboBox, DateTimePicker, NumberOrComboView or TextBox, chosen from the value's platform type.
 * The checkbox decides where edits go: unchecked writes into the parameter's own value, while
 * checked empties that value and writes into the default instead. Each editor handler records
 * itself in mExecuteDelegate, and chkSetup_CheckedChanged replays it against mControl so the
 * current editor content moves to the new target when the checkbox flips. Numeric editors can also
 * bind the parameter to a project custom parameter, which disables the checkbox.
 */
using System;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.FXSWCore;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;

using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Views.ValueView;

namespace Zalsatix.StrategyWizard.Views
{
    public partial class IndicatorParameterValueView : UserControl
    {
        /// <summary>
        /// Creates only the designer layout and leaves mValue, mControl and the other fields null,
        /// so the editing members depend on the parameterised constructor.
        /// </summary>
        public IndicatorParameterValueView()
        {
            this.InitializeComponent();
        }

        public IndicatorParameterValueView(IStrategyProject project,
            ICustomParameterOrValue valueObj, IParameterValue defaultValueObj, 
            IPlatformValue minValueObj, IPlatformValue maxValueObj) 
            : this ()
        {
            this.mProject = project;
            this.mValue = valueObj;
            this.mDefaultValue = defaultValueObj;

            // In every case the editor gets its initial content before its change handler is
            // attached, so filling it here writes nothing back. When the stored value is missing
            // or empty, the default is shown and mExecuteDelegate is primed, so a later checkbox
            // toggle can copy the editor content to the right target before the user edits
            // anything.
            switch (valueObj.Type)
            {
                case PlatformValueTypes.Boolean:
                    {
                        ComboBox cmb = new ComboBox();
                        cmb.Items.Add(Resources.STR_TRUE);
                        cmb.Items.Add(Resources.STR_FALSE);
                        cmb.DropDownStyle = ComboBoxStyle.DropDownList;
                        if (valueObj.IsValue && !valueObj.Value.IsEmpty)
                        {
                            // Index 0 is the true item and index 1 the false item; the handler
                            // maps back with SelectedIndex == 0.
                            cmb.SelectedIndex = (valueObj.Value.GetBoolean() ? 0 : 1);
                        }
                        else
                        {
                            cmb.SelectedIndex = (mDefaultValue.GetBoolean() ? 0 : 1);
                            mExecuteDelegate = new EventHandler(this.cmbBoolean_SelectedIndexChanged);
                        }
                        cmb.SelectedIndexChanged += new System.EventHandler(this.cmbBoolean_SelectedIndexChanged);

                        mControl = cmb;
                    }
                    break;
                case PlatformValueTypes.Color:
                    {
                        // Colour parameters have no editor here, and throwing ends construction.
                        throw new NotSupportedException();
                    }
                case PlatformValueTypes.Date:
                    {
                        DateTimePicker dtp = new DateTimePicker();
                        if (valueObj.IsValue && !valueObj.Value.IsEmpty)
                        {
                            dtp.Value = valueObj.Value.GetDateTime();
                        }
                        else
                        {
                            dtp.Value = mDefaultValue.GetDateTime();
                            mExecuteDelegate = new EventHandler(this.dtpDate_ValueChanged);
                        }
                        dtp.ValueChanged += new System.EventHandler(this.dtpDate_ValueChanged);

                        mControl = dtp;
                    }
                    break;
                case PlatformValueTypes.Double:
                    {
                        NumberOrComboView upn = new NumberOrComboView();
                        upn.DecimalPlaces = 5;     
                        // A missing or empty bound leaves that side open to the full decimal
                        // range; for example, no maximum gives decimal.MaxValue.
                        if (minValueObj != null && !minValueObj.IsEmpty)
                        {
                            upn.Minimum = (decimal)(minValueObj.GetDouble());
                        }
                        else
                        {
                            upn.Minimum = decimal.MinValue;
                        }
                        if (maxValueObj != null && !maxValueObj.IsEmpty)
                        {
                            upn.Maximum = (decimal)(maxValueObj.GetDouble());
                        }
                        else
                        {
                            upn.Maximum = decimal.MaxValue;
                        }
                        if (valueObj.IsValue && !valueObj.Value.IsEmpty)
                        {
                            upn.Value = (decimal)valueObj.Value.GetDouble();
                        }
                        else
                        {
                            upn.Value = (decimal)mDefaultValue.GetDouble();
                            mExecuteDelegate = new EventHandler(this.upNum_ValueChanged);
                        }

                        // Double parameters can be bound to custom parameters of either numeric
                        // type, and the item whose ID matches the parameter's current entity is
                        // preselected.
                        foreach (ICustomParameter cpDef in mProject.CustomParameters)
                        {
                            if (cpDef.ValueType == PlatformValueTypes.Double 
                                || cpDef.ValueType == PlatformValueTypes.Integer)
                            {
                                ComboItem cmbItem = new ComboItem(cpDef, cpDef.Name);
                                upn.Add(cmbItem);
                                if (valueObj.Entity != null 
                                    && valueObj.Entity.ID == cpDef.ID)
                                {
                                    upn.SelectedItem = cmbItem;
                                }
                            }
                        }
                        // Number mode is shown only when the parameter holds a literal value;
                        // otherwise the combo part with the bound custom parameter is shown.
                        upn.IsNumberMode = valueObj.IsValue;
                        upn.ValueChanged +=new EventHandler(this.upNum_ValueChanged);

                        mControl = upn;
                    }
                    break;
                case PlatformValueTypes.Integer:
                    {
                        NumberOrComboView upn = new NumberOrComboView();
                        upn.DecimalPlaces = 0;
                        // Integer bounds fall back to the int range rather than the decimal range
                        // used for doubles.
                        if (maxValueObj != null && !maxValueObj.IsEmpty)
                        {
                            upn.Maximum = maxValueObj.GetInteger();
                        }
                        else
                        {
                            upn.Maximum = int.MaxValue;
                        }
                        if (minValueObj != null && !minValueObj.IsEmpty)
                        {
                            upn.Minimum = (minValueObj.GetInteger());
                        }
                        else
                        {
                            upn.Minimum = int.MinValue;
                        }
                        if (valueObj.IsValue && !valueObj.Value.IsEmpty)
                        {
                            upn.Value = (valueObj.Value.GetInteger());
                        }
                        else
                        {
                            upn.Value = (mDefaultValue.GetInteger());
                            mExecuteDelegate = new EventHandler(this.upNumInt_ValueChanged);
                        }

                        foreach (ICustomParameter cpDef in mProject.CustomParameters)
                        {
                            // Only Integer custom parameters are offered here, whereas the Double
                            // case also lists Integer ones.
                            if (cpDef.ValueType == PlatformValueTypes.Integer)
                            {
                                ComboItem cmbItem = new ComboItem(cpDef, cpDef.Name);
                                upn.Add(cmbItem);
                                if (valueObj.Entity != null 
                                    && valueObj.Entity.ID == cpDef.ID)
                                {
                                    upn.SelectedItem = cmbItem;
                                }
                            }
                        }
                        upn.IsNumberMode = valueObj.IsValue;
                        upn.ValueChanged += new EventHandler(this.upNumInt_ValueChanged);

                        mControl = upn;
                    }
                    break;
                case PlatformValueTypes.String:
                    {
                        TextBox txt = new TextBox();
                        txt.MaxLength = 255;

                        // Unlike the other cases, this tests only emptiness and not IsValue.
                        if (! valueObj.Value.IsEmpty)
                        {
                            txt.Text = valueObj.Value.GetString();
                        }
                        else
                        {
                            txt.Text = mDefaultValue.GetString();
                            mExecuteDelegate = new EventHandler(this.txt_TextChanged);
                        }
                        txt.TextChanged += new EventHandler(this.txt_TextChanged);

                        mControl = txt;
                    }
                    break;
            }
            // mControl stays null only for a type that matches no case, and then nothing is
            // hosted.
            if (mControl != null)
            {
                pnlPlaceholder.Controls.Add(mControl);
            }
            // A literal value enables the checkbox and checks it when that value is empty, meaning
            // the default applies. Checking it here raises chkSetup_CheckedChanged, which empties
            // the value and replays mExecuteDelegate, writing the shown default into
            // mDefaultValue. A bound custom parameter leaves the checkbox disabled and unchecked.
            if (valueObj.IsValue)
            {
                chkSetup.Enabled = true;
                chkSetup.Checked = valueObj.Value.IsEmpty;
            }
            else
            {
                chkSetup.Enabled = false;
                chkSetup.Checked = false;
            }
        }

        /// <summary>
        /// Parameter being edited; its Value receives edits while the checkbox is unchecked, and it
        /// can be switched between a literal value and a custom parameter.
        /// </summary>
        private ICustomParameterOrValue mValue;
        /// <summary>
        /// Editor created by the constructor; it is the sender passed when a handler is replayed
        /// and the control that error messages attach to.
        /// </summary>
        private Control mControl;
        /// <summary>
        /// Default value that receives edits while the checkbox is checked.
        /// </summary>
        private IParameterValue mDefaultValue;
        /// <summary>
        /// Supplies the custom parameters offered by the numeric editors.
        /// </summary>
        private IStrategyProject mProject;

        /// <summary>
        /// Sets the error
        /// </summary>
        /// <param name="sError">The s error.</param>
        public void SetError(string sError)
        {
            // ClearError passes null to the same helper to remove the message, and HasError reads
            // it back from mControl.
            CommonUtils.SetErrorProvider(errProvider, mControl, sError);
        }

        /// <summary>
        /// Clears the error
        /// </summary>
        public void ClearError()
        {
            CommonUtils.SetErrorProvider(errProvider, mControl, null);
        }

        /// <summary>
        /// Determines whether this instance has error
        /// </summary>
        public bool HasError()
        {
            // An error counts only if a non-empty message is attached to the hosted editor.
            return (!String.IsNullOrEmpty(errProvider.GetError(mControl)));
        }

        /// <summary>
        /// Handles the event when the text was changed
        /// </summary>
        private void txt_TextChanged(object sender, EventArgs e)
        {
            TextBox txt = (TextBox)sender;
            // Text is trimmed before storing, so "  abc " is stored as "abc" in whichever target
            // the checkbox selects.
            if (! chkSetup.Checked)
            {
                mValue.Value.SetString(txt.Text.Trim());
            }
            else
            {
                mDefaultValue.SetString(txt.Text.Trim());
            }
            // Recording this handler lets a later checkbox toggle resend the current text to the
            // other target.
            mExecuteDelegate = new EventHandler(this.txt_TextChanged);
        }

        /// <summary>
        /// Handles the event when selected integer value was changed
        /// </summary>
        private void upNumInt_ValueChanged(object sender, EventArgs e)
        {
            NumberOrComboView up = (NumberOrComboView)sender;
            // In number mode the literal goes to the target chosen by the checkbox, and the
            // parameter is switched to a value.
            if (up.IsNumberMode)
            {
                chkSetup.Enabled = true;
                if (! chkSetup.Checked)
                {
                    mValue.Value.SetInteger(Convert.ToInt32(up.Value));
                }
                else
                {
                    mDefaultValue.SetInteger(Convert.ToInt32(up.Value));
                }
                mValue.SetupAsValue();
            }
            else
            {
                // Choosing a custom parameter disables and unchecks the checkbox, so the default
                // switch does not apply to a bound parameter. If the box was checked, unchecking
                // raises chkSetup_CheckedChanged, which can replay this handler before the binding
                // below runs.
                chkSetup.Enabled = false;
                chkSetup.Checked = false;
                // With no item selected, the binding is set to null.
                if (up.SelectedItem != null)
                {
                    mValue.SetupAsCustomParameter((ICustomParameter)up.SelectedItem.Value);
                }
                else
                {
                    mValue.SetupAsCustomParameter(null);
                }
            }
            mExecuteDelegate = new EventHandler(this.upNumInt_ValueChanged);
        }

        /// <summary>
        /// Handles the event when selected float value was changed
        /// </summary>
        private void upNum_ValueChanged(object sender, EventArgs e)
        {
            NumberOrComboView up = (NumberOrComboView)sender;
            if (up.IsNumberMode)
            {
                // The parameter is switched to a literal value before the number is stored.
                mValue.SetupAsValue();
                chkSetup.Enabled = true;
                if (! chkSetup.Checked)
                {
                    mValue.Value.SetDouble(Convert.ToDouble(up.Value));
                }
                else
                {
                    mDefaultValue.SetDouble(Convert.ToDouble(up.Value));
                }
            }
            else
            {
                chkSetup.Enabled = false;
                chkSetup.Checked = false;
                if (up.SelectedItem != null)
                {
                    mValue.SetupAsCustomParameter((ICustomParameter)up.SelectedItem.Value);
                }
                else
                {
                    mValue.SetupAsCustomParameter(null);
                }
            }
            mExecuteDelegate = new EventHandler(this.upNum_ValueChanged);
        }

        /// <summary>
        /// Last editor handler to run, or the one primed by the constructor when a default was
        /// shown. When it is null, toggling the checkbox only empties the value.
        /// </summary>
        private EventHandler mExecuteDelegate;
        /// <summary>
        /// Handles the event when selected date value was changed
        /// </summary>
        private void dtpDate_ValueChanged(object sender, EventArgs e)
        {
            DateTimePicker dtp = (DateTimePicker)sender;
            if (! chkSetup.Checked)
            {
                mValue.Value.SetDateTime(dtp.Value);
            }
            else
            {
                mDefaultValue.SetDateTime(dtp.Value);
            }
            mExecuteDelegate = new EventHandler(this.dtpDate_ValueChanged);
        }

        /// <summary>
        /// Handles the event when selected boolean value from was changed
        /// </summary>
        private void cmbBoolean_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cmb = (ComboBox)sender;
            if (!chkSetup.Checked)
            {
                // Index 0 stands for true, so selecting the second item stores false.
                mValue.Value.SetBoolean(cmb.SelectedIndex == 0);
            }
            else
            {
                mDefaultValue.SetBoolean(cmb.SelectedIndex == 0);
            }
            mExecuteDelegate = new EventHandler(this.cmbBoolean_SelectedIndexChanged);
        }

        /// <summary>
        /// Handles the event when "setup" checkbox was changed
        /// </summary>
        private void chkSetup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Checking empties the parameter's own value so the default applies; unchecking
                // leaves the value as it is.
                if (chkSetup.Checked)
                {
                    mValue.Value.Empty();
                }
                // Replaying the last handler with mControl copies the editor's current content to
                // the target the checkbox now selects. For example, checking while a Boolean
                // editor shows true stores true into mDefaultValue, and unchecking stores true
                // back into the value.
                if (mExecuteDelegate != null)
                {
                    mExecuteDelegate.Invoke(mControl, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                // Failures from the replayed handler go to the shared error service instead of
                // leaving the event.
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }
    }
}
