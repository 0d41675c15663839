using System.Windows.Forms;

namespace Zalsatix.StrategyWizard.Utils
{
    /// <summary>
    /// Small helpers shared by the program's controllers and views.
    /// </summary>
    internal static class CommonUtils
    {
        /// <summary>
        /// Null-safe equality: two nulls are equal, a null and a non-null are not, otherwise
        /// Equals decides.
        /// </summary>
        public static bool IsEquals(object first, object second)
        {
            if (first == null)
            {
                return second == null;
            }
            return first.Equals(second);
        }

        /// <summary>
        /// Shows the error text next to the control; a null or empty text clears it. A null
        /// provider or control is ignored.
        /// </summary>
        public static void SetErrorProvider(ErrorProvider errorProvider, Control control, string sError)
        {
            if (errorProvider == null || control == null)
            {
                return;
            }
            errorProvider.SetError(control, sError ?? string.Empty);
        }
    }
}
