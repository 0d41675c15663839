/*
 * Builds one editor control for a function argument, chosen in the constructor by its
 * PlatformValueTypes. Double, Integer and Period get a NumberOrComboView, Boolean gets a
 * true/false combo, Stream gets a read-only text box with a button that opens the given
 * SelectSourceStreamDialog, and any other type gets a plain text box. Only the fields of the
 * chosen editor are set. Value checks which of them is non-null to turn the user's input into
 * formula text.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Dialogs;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;
using Zalsatix.StrategyWizard.Views.ValueView;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// Editor of one function argument: a number or a fitting custom parameter for numeric types,
    /// true/false for a boolean, a stream picked through SelectSourceStreamDialog for a stream,
    /// text otherwise. Value is the argument as formula text.
    /// </summary>
    public class ParameterValueView : UserControl
    {
        /// <summary>
        /// Kept so that Value can choose the number format and the String quoting after
        /// construction.
        /// </summary>
        private PlatformValueTypes mType;
        /// <summary>
        /// Supplied by the caller. The editor only sets its selected stream and shows it.
        /// </summary>
        private SelectSourceStreamDialog mDlg;
        private NumberOrComboView mNumber;
        private ComboBox mCombo;
        private TextBox mText;
        private Button mSelect;

        /// <summary>
        /// Creates the editor for an argument of the given type
        /// </summary>
        /// <param name="type">Argument type</param>
        /// <param name="project">Strategy project (its custom parameters are offered)</param>
        /// <param name="dlg">Dialog that picks a stream</param>
        public ParameterValueView(PlatformValueTypes type, IStrategyProject project, SelectSourceStreamDialog dlg)
        {
            mType = type;
            mDlg = dlg;
            // A fixed 24-pixel height fits one row of controls docked inside.
            Height = 24;
            Margin = new Padding(0);
            switch (type)
            {
                case PlatformValueTypes.Double:
                case PlatformValueTypes.Integer:
                case PlatformValueTypes.Period:
                    mNumber = new NumberOrComboView();
                    // Double allows 5 decimals; Integer and Period take whole numbers.
                    mNumber.DecimalPlaces = type == PlatformValueTypes.Double ? 5 : 0;
                    // Period cannot go below zero; Double and Integer take the full int range.
                    mNumber.Minimum = type == PlatformValueTypes.Period ? 0 : int.MinValue;
                    mNumber.Maximum = int.MaxValue;
                    foreach (ICustomParameter cpDef in project.CustomParameters)
                    {
                        // A custom parameter fits an integer argument only if it is an integer, and
                        // a bar offset (Period) takes a number only.
                        if (type != PlatformValueTypes.Period && (cpDef.ValueType == PlatformValueTypes.Integer
                            || (type == PlatformValueTypes.Double && cpDef.ValueType == PlatformValueTypes.Double)))
                        {
                            mNumber.Add(new ComboItem(cpDef, cpDef.Name));
                        }
                    }
                    // The editor starts in number mode, so a custom parameter is used only when
                    // the user switches to the list.
                    mNumber.IsNumberMode = true;
                    mNumber.Dock = DockStyle.Fill;
                    Controls.Add(mNumber);
                    break;
                case PlatformValueTypes.Boolean:
                    mCombo = new ComboBox();
                    mCombo.DropDownStyle = ComboBoxStyle.DropDownList;
                    mCombo.Items.Add(new ComboItem("true", Resources.STR_TRUE));
                    mCombo.Items.Add(new ComboItem("false", Resources.STR_FALSE));
                    // Preselecting true keeps SelectedItem non-null, which Value casts without a
                    // check.
                    mCombo.SelectedIndex = 0;
                    mCombo.Dock = DockStyle.Fill;
                    Controls.Add(mCombo);
                    break;
                case PlatformValueTypes.Stream:
                    mText = new TextBox();
                    // Read-only, so a stream can only be set through the dialog.
                    mText.ReadOnly = true;
                    mText.Dock = DockStyle.Fill;
                    mSelect = new Button();
                    mSelect.Text = "...";
                    mSelect.Width = 28;
                    mSelect.Dock = DockStyle.Right;
                    mSelect.Click += new EventHandler(mSelect_Click);
                    Controls.Add(mText);
                    Controls.Add(mSelect);
                    break;
                default:
                    mText = new TextBox();
                    mText.Dock = DockStyle.Fill;
                    Controls.Add(mText);
                    break;
            }
        }

        /// <summary>
        /// The argument as formula text
        /// </summary>
        public string Value
        {
            get
            {
                if (mNumber != null)
                {
                    if (!mNumber.IsNumberMode)
                        return mNumber.SelectedItem != null ? ((ICustomParameter)mNumber.SelectedItem.Value).Name : string.Empty;
                    if (mType == PlatformValueTypes.Double)
                        return ((double)mNumber.Value).ToString("0.0####", CultureInfo.InvariantCulture);
                    // Integer and Period values are written as plain whole numbers in invariant
                    // culture.
                    return ((long)mNumber.Value).ToString(CultureInfo.InvariantCulture);
                }
                if (mCombo != null)
                    return (string)((ComboItem)mCombo.SelectedItem).Value;
                if (mType == PlatformValueTypes.String)
                    return string.Format("\"{0}\"", mText.Text.Replace("\"", "\\\""));
                // Stream and other types are passed on as typed, with surrounding spaces trimmed.
                return mText.Text.Trim();
            }
        }

        private void mSelect_Click(object sender, EventArgs e)
        {
            try
            {
                // The current stream is preselected in the dialog; the text changes only when the
                // dialog returns OK.
                mDlg.SelectedStream = mText.Text;
                if (mDlg.ShowDialog(FindForm()) == DialogResult.OK)
                    mText.Text = mDlg.SelectedStream;
            }
            catch (Exception ex)
            {
                // Errors from the dialog go to the shared error handler instead of escaping the
                // click event.
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }
    }
}
