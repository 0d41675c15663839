using System.Linq;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Dialogs;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// Row of the expressions step: name, calculation timeframe (one that a data source uses), the
    /// formula and a button that opens FormulaDialog.
    /// </summary>
    internal class ExpressionEditableListItemView : DialogEditableListItemView
    {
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

        /// <summary>
        /// The timeframes of the data sources, each once
        /// </summary>
        protected override void FillChoices()
        {
            foreach (IDataSourceDefinition ds in mProject.DataSources)
            {
                ITimeframeDefinition tf = ds.TimeframeDefinition;
                if (tf == null || cmbChoice.Items.Cast<ComboItem>().Any(item => item.Value == tf))
                    continue;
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

        /// <summary>
        /// The timeframe must be one a data source uses
        /// </summary>
        protected override string GetChoiceError()
        {
            bool bUsed = mDef.CalculationTimeframe != null && mProject.DataSources.Cast<IDataSourceDefinition>()
                .Any(ds => ds.TimeframeDefinition == mDef.CalculationTimeframe);
            return bUsed ? null : Resources.ERR_INVALID_TIMEFRAME;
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
