using System.Windows.Forms;
using Zalsatix.StrategyWizard.Dialogs;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// Row of the indicators step: name, data source, a digest of the configuration and a button
    /// that opens IndicatorDialog.
    /// </summary>
    internal class IndicatorEditableListItemView : DialogEditableListItemView
    {
        private IIndicatorDefinition mDef;

        /// <summary>
        /// Creates the row of an indicator definition
        /// </summary>
        public IndicatorEditableListItemView(IStrategyProject project, IIndicatorDefinition def)
            : base(project, def)
        {
            mDef = def;
            Name = "IndicatorEditableListItemView";
        }

        protected override void FillChoices()
        {
            foreach (IDataSourceDefinition ds in mProject.DataSources)
            {
                cmbChoice.Items.Add(new ComboItem(ds, ds.Name));
                if (ds == mDef.Datasource)
                    cmbChoice.SelectedIndex = cmbChoice.Items.Count - 1;
            }
        }

        protected override void ApplyChoice(object value)
        {
            mDef.Datasource = (IDataSourceDefinition)value;
        }

        protected override string GetSummary()
        {
            if (mDef.PlatformIndicatorConfiguration != null && mDef.Datasource != null)
                return mDef.PlatformIndicatorConfiguration.CreateDigest(mDef.Datasource.Name);
            return string.Empty;
        }

        protected override string GetChoiceError()
        {
            return mDef.Datasource == null ? Resources.ERR_INVALID_DATASOURCE : null;
        }

        /// <summary>
        /// The indicator must be chosen and fit the data source, and its parameters must be valid
        /// </summary>
        protected override string GetDialogError()
        {
            IPlatformIndicatorConfiguration conf = mDef.PlatformIndicatorConfiguration;
            if (conf == null || conf.Indicator == null || (mDef.Datasource != null && !conf.ValidateFor(mDef.Datasource)))
                return Resources.ERR_INVALID_INDICATOR;
            if (!conf.Validate())
                return Resources.ERR_INVALID_INDICATOR_PARAMETERS;
            return null;
        }

        /// <summary>
        /// IndicatorDialog offers the indicators that fit the data source, so it needs one
        /// </summary>
        protected override bool CanOpenDialog()
        {
            return mDef.Datasource != null;
        }

        protected override bool OpenDialog()
        {
            using (IndicatorDialog dlg = new IndicatorDialog(mDef, mProject))
            {
                if (dlg.ShowDialog(FindForm()) != DialogResult.OK)
                    return false;
                mDef.PlatformIndicatorConfiguration = dlg.PlatformIndicatorConfiguration;
                return true;
            }
        }
    }
}
