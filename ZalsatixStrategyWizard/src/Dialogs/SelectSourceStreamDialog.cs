using System;
using System.Drawing;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.FXSWCore;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Properties;

namespace Zalsatix.StrategyWizard.Dialogs
{
    /// <summary>
    /// Lets the user pick a stream of a data source or an indicator, under the name formulas use
    /// for it, as the argument of a function.
    /// </summary>
    public class SelectSourceStreamDialog : Form
    {
        private IStrategyProject mProject;
        private ListBox lstStreams;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Creates an empty dialog for the project
        /// </summary>
        /// <param name="project">Strategy project</param>
        public SelectSourceStreamDialog(IStrategyProject project)
        {
            mProject = project;
            InitializeComponent();
        }

        /// <summary>
        /// Name of the stream chosen, null if none
        /// </summary>
        public string SelectedStream
        {
            get { return lstStreams.SelectedItem as string; }
            set { lstStreams.SelectedItem = value; }
        }

        /// <summary>
        /// Removes all streams
        /// </summary>
        public void Clear()
        {
            lstStreams.Items.Clear();
        }

        /// <summary>
        /// Adds the output streams of an indicator
        /// </summary>
        public void Add(IIndicatorDefinition indicator)
        {
            lstStreams.Items.AddRange(CoreUtils.GetNamesForIndicatorOutputStreams(indicator));
        }

        /// <summary>
        /// Adds the streams of a data source: its bar fields, or its own name for a tick source
        /// </summary>
        public void Add(IDataSourceDefinition dataSource)
        {
            if (dataSource.CalculateKind() != CalculatedDatasourceKinds.Tick)
                lstStreams.Items.AddRange(CoreUtils.GetFuncNamesForBarStream(dataSource.Name));
            else
                lstStreams.Items.Add(dataSource.Name);
        }

        private void lstStreams_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = lstStreams.SelectedItem != null;
        }

        private void lstStreams_DoubleClick(object sender, EventArgs e)
        {
            if (lstStreams.SelectedItem != null)
                DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lstStreams = new ListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lstStreams
            // 
            this.lstStreams.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstStreams.IntegralHeight = false;
            this.lstStreams.Location = new Point(12, 12);
            this.lstStreams.Name = "lstStreams";
            this.lstStreams.Size = new Size(260, 200);
            this.lstStreams.TabIndex = 0;
            this.lstStreams.SelectedIndexChanged += new EventHandler(this.lstStreams_SelectedIndexChanged);
            this.lstStreams.DoubleClick += new EventHandler(this.lstStreams_DoubleClick);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new Point(116, 220);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(197, 220);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // SelectSourceStreamDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 255);
            this.Controls.Add(this.lstStreams);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "SelectSourceStreamDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Resources.STR_OUTPUT_STREAM;
            this.ResumeLayout(false);
        }
    }
}
