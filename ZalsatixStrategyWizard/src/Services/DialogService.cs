using System.Windows.Forms;
using Zalsatix.StrategyWizard.Properties;

namespace Zalsatix.StrategyWizard.Services
{
    /// <summary>
    /// Shows messages and questions to the user in a modal message box.
    /// </summary>
    internal static class DialogService
    {
        /// <summary>
        /// Kinds of dialogs. Asking, Confirmation and Warning ask a yes/no question; the others only
        /// inform.
        /// </summary>
        public enum DialogTypes
        {
            Error,
            Exclamation,
            Asking,
            Confirmation,
            Information,
            Warning
        }

        /// <summary>
        /// Shows the text in a dialog of the given type.
        /// </summary>
        /// <returns>For Asking, Confirmation and Warning: whether the user answered yes. For the
        /// other types: true.</returns>
        public static bool ShowDialog(string text, DialogTypes type)
        {
            switch (type)
            {
                case DialogTypes.Error:
                    MessageBox.Show(text, Resources.STR_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return true;
                case DialogTypes.Exclamation:
                    MessageBox.Show(text, Resources.STR_WARNING, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return true;
                case DialogTypes.Information:
                    MessageBox.Show(text, Resources.STR_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return true;
                case DialogTypes.Asking:
                    return MessageBox.Show(text, Resources.STR_CONFIRMATION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                case DialogTypes.Confirmation:
                    return MessageBox.Show(text, Resources.STR_CONFIRMATION, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                default:
                    return MessageBox.Show(text, Resources.STR_WARNING, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
            }
        }
    }
}
