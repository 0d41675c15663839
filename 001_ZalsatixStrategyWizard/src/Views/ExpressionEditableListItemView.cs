using System.Windows.Forms;
using Zalsatix.StrategyWizard.Dialogs;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// Row of the expressions step: name, calculation timeframe (none means the main timeframe),
    /// the formula and a button that opens FormulaDialog.
    /// </summary>
    internal class ExpressionEditableListItemView : DialogEditableListItemView
    {
        /// <summary>
        /// Title of the empty timeframe choice
        /// </summary>
        private const string STR_MAIN_TIMEFRAME = "(main timeframe)";

        private IExpressionDefinition mDef;

        /// <summary>
        /// Creates the row of an expression definition
        /// </summary>
        public ExpressionEditableListItemView(IStrategyProject project, IExpressionDefinition def)
            : base(project, def)
        {
            mDef = def;
            Name = "ExpressionEditableListItemView";
        }

        protected override void FillChoices()
        {
            cmbChoice.Items.Add(new ComboItem(null, STR_MAIN_TIMEFRAME));
            cmbChoice.SelectedIndex = 0;
            foreach (ITimeframeDefinition tf in mProject.Timeframes)
            {
                cmbChoice.Items.Add(new ComboItem(tf, tf.Name));
                if (tf == mDef.CalculationTimeframe)
                    cmbChoice.SelectedIndex = cmbChoice.Items.Count - 1;
            }
        }

        protected override void ApplyChoice(object value)
        {
            mDef.CalculationTimeframe = (ITimeframeDefinition)value;
        }

        protected override string GetSummary()
        {
            return mDef.Formula.AsString();
        }

        protected override string GetChoiceError()
        {
            return null;
        }

        protected override string GetDialogError()
        {
            return mDef.Formula.IsValid ? null : Resources.ERR_INVALID_FORMULA;
        }

        /// <summary>
        /// The dialog parses the text into the definition's own formula on OK
        /// </summary>
        protected override bool OpenDialog()
        {
            using (FormulaDialog dlg = new FormulaDialog(mDef.Formula, mProject, true))
            {
                return dlg.ShowDialog(FindForm()) == DialogResult.OK;
            }
        }
    }
}
