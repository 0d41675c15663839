/*
 * Sorts the offered indicators into one tree node per group and keeps the chosen one in a field
 * that both tree selection and the SelectedIndicator setter write. OK is enabled only while that
 * field holds an indicator. Group nodes carry no Tag, so selecting one clears the field.
 * Double-clicking closes the dialog with OK under the same condition.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Services;

namespace Zalsatix.StrategyWizard.Dialogs
{
    /// <summary>
    /// Lets the user pick one of the given platform indicators, listed by group.
    /// </summary>
    public class SelectIndicatorDialog : Form
    {
        private TreeView tvwIndicators;
        private TextBox txtDescription;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// Indicator of the node selected last (kept, since the tree may drop its selection once hidden)
        /// </summary>
        private IPlatformIndicator mSelectedIndicator;

        /// <summary>
        /// Creates the dialog for the indicators that may be chosen
        /// </summary>
        /// <param name="indicators">Indicators offered</param>
        public SelectIndicatorDialog(IEnumerable<IPlatformIndicator> indicators)
        {
            InitializeComponent();
            FillIndicators(indicators);
            // No node is selected yet, so OK starts disabled.
            RefreshButtonsState();
        }

        /// <summary>
        /// The indicator chosen; setting it preselects it in the list
        /// </summary>
        public IPlatformIndicator SelectedIndicator
        {
            get
            {
                return mSelectedIndicator;
            }
            set
            {
                // Walks only two levels, groups and then their indicators, and matches by ID
                // rather than by reference. A null or unmatched value clears the selection.
                foreach (TreeNode group in tvwIndicators.Nodes)
                {
                    foreach (TreeNode node in group.Nodes)
                    {
                        if (value != null && ((IPlatformIndicator)node.Tag).ID == value.ID)
                        {
                            // Assigning SelectedNode raises AfterSelect, which stores the node's
                            // own indicator and refreshes OK. The next line then keeps the passed
                            // object instead.
                            tvwIndicators.SelectedNode = node;
                            mSelectedIndicator = value;
                            node.EnsureVisible();
                            return;
                        }
                    }
                }
                tvwIndicators.SelectedNode = null;
                mSelectedIndicator = null;
            }
        }

        /// <summary>
        /// Fills the tree: one node per group, the indicators below it, both sorted by name
        /// </summary>
        private void FillIndicators(IEnumerable<IPlatformIndicator> indicators)
        {
            // SortedDictionary orders the group nodes by name using the default string comparer.
            SortedDictionary<string, List<IPlatformIndicator>> groups = new SortedDictionary<string, List<IPlatformIndicator>>();
            foreach (IPlatformIndicator indicator in indicators)
            {
                // A null or empty group name falls into the default group taken from the
                // resources.
                string sGroup = string.IsNullOrEmpty(indicator.GroupName) ? Resources.STR_DEFAULT_INDICATOR_GROUP : indicator.GroupName;
                if (!groups.ContainsKey(sGroup))
                    groups.Add(sGroup, new List<IPlatformIndicator>());
                groups[sGroup].Add(indicator);
            }
            // BeginUpdate and EndUpdate hold off repainting while the tree is rebuilt.
            tvwIndicators.BeginUpdate();
            tvwIndicators.Nodes.Clear();
            foreach (KeyValuePair<string, List<IPlatformIndicator>> group in groups)
            {
                TreeNode groupNode = tvwIndicators.Nodes.Add(group.Key);
                // Indicators sort by ID, ordinal and ignoring case, so EMA, macd and RSI come out
                // in that order.
                group.Value.Sort((a, b) => string.Compare(a.ID, b.ID, StringComparison.OrdinalIgnoreCase));
                foreach (IPlatformIndicator indicator in group.Value)
                {
                    TreeNode node = groupNode.Nodes.Add(string.Format("{0} - {1}", indicator.ID, indicator.Name));
                    node.Tag = indicator;
                }
            }
            // All groups are opened, so every indicator is visible without expanding.
            tvwIndicators.ExpandAll();
            tvwIndicators.EndUpdate();
        }

        private void RefreshButtonsState()
        {
            btnOK.Enabled = SelectedIndicator != null;
        }

        private void tvwIndicators_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // e.Node is checked before use. A node without an indicator Tag gives null, which
                // empties the description and disables OK.
                IPlatformIndicator indicator = e.Node != null ? e.Node.Tag as IPlatformIndicator : null;
                mSelectedIndicator = indicator;
                txtDescription.Text = indicator != null ? indicator.Description : string.Empty;
                RefreshButtonsState();
            }
            catch (Exception ex)
            {
                // Errors raised here go to the error service instead of out of the event handler.
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        private void tvwIndicators_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (SelectedIndicator != null)
                DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// HideSelection is off, so the chosen node stays highlighted when focus leaves the tree.
        /// The tree and description stretch with the window while the buttons stay at the lower
        /// right.
        /// </summary>
        private void InitializeComponent()
        {
            this.tvwIndicators = new TreeView();
            this.txtDescription = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // tvwIndicators
            // 
            this.tvwIndicators.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tvwIndicators.HideSelection = false;
            this.tvwIndicators.Location = new Point(12, 12);
            this.tvwIndicators.Name = "tvwIndicators";
            this.tvwIndicators.Size = new Size(410, 290);
            this.tvwIndicators.TabIndex = 0;
            this.tvwIndicators.AfterSelect += new TreeViewEventHandler(this.tvwIndicators_AfterSelect);
            this.tvwIndicators.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.tvwIndicators_NodeMouseDoubleClick);
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtDescription.Location = new Point(12, 308);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.Size = new Size(410, 50);
            this.txtDescription.TabIndex = 1;
            this.txtDescription.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(266, 366);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(347, 366);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // SelectIndicatorDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(434, 401);
            this.Controls.Add(this.tvwIndicators);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "SelectIndicatorDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select indicator";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
