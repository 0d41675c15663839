using System;
using System.Text;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Utils;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Views;
using System.Drawing;


namespace Zalsatix.StrategyWizard.Dialogs
{
	/// <summary>
	/// Function selector dialog class.
	/// Allows select function from platform functions and add it to the code file.
	/// </summary>
	public partial class FunctionSelectorDialog : Form
	{
		/// <summary> Height of text field in dialog </summary>
		private const int TEXT_LINE_HEIGHT = 18;
		/// <summary> Height of row line in dialog </summary>
		private const int ROW_LINE_HEIGHT = 27;
		/// <summary> Default dialog height </summary>
		private const int DEFAULT_DLG_HEIGHT = 163;
		/// <summary> Number of characters in info text line </summary>
		private const int CHARS_IN_DESC_LINE = 65;

		/// <summary> Platform functions array </summary>
		private IPlatformFunction[] mFunctions;
		/// <summary> Strategy project </summary>
		private IStrategyProject mProject;
		/// <summary> Indicators selection dialog </summary>
		private SelectSourceStreamDialog mDlg;
		/// <summary> Selected parameter value </summary>
		private string mValue;

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="functions"> Platform function array </param>
		/// <param name="project"> Strategy project </param>
		public FunctionSelectorDialog( IPlatformFunction[] functions, IStrategyProject project )
		{
			InitializeComponent();

			this.mFunctions = functions;
			mProject = project;
			mDlg = new SelectSourceStreamDialog( this.mProject );
			// Disposed with the designer components when this dialog is disposed.
			components.Add( mDlg );

			InitIndicatorsAndDatasourcesDialog();
			// This runs after mDlg is filled, because selecting the only function raises
			// SelectedIndexChanged, which builds editors that use mDlg.
			InitializeFunctionOveloads();
		}

		/// <summary>
		/// Selected parameter value.
		/// </summary>
		public string Value
		{
			get
			{
				// This stays null until Insert succeeds.
				return mValue;
			}
		}

		/// <summary>
		/// Initialize available functions list.
		/// </summary>
		private void InitializeFunctionOveloads()
		{
			cmbFunctionType.Items.Clear();
			foreach ( IPlatformFunction overload in mFunctions )
			{
				cmbFunctionType.Items.Add( WizardUtils.GetFuncDefintion( overload ) );
			}

			//select first indicator overload
			if ( cmbFunctionType.Items.Count != 1 )
			{
				// With several functions, or none, nothing is preselected, so the user must
				// choose.
				cmbFunctionType.SelectedIndex = -1;
			}
			else
			{
				cmbFunctionType.SelectedIndex = 0;
			}
			// A preselected single function can be inserted at once.
			btnInsert.Enabled = cmbFunctionType.SelectedIndex != -1;
		}

		/// <summary>
		/// Fill parameters of selected function.
		/// </summary>
		private void FillParameters()
		{
			// Disposing a control also removes it from the table.
			while ( tlpParameters.Controls.Count > 0 )
				tlpParameters.Controls[0].Dispose();

			if ( cmbFunctionType.SelectedIndex == -1 )
				return;

			// Combo items are added in the same order as mFunctions, one per function, so the
			// selected index also indexes the function array.
			IPlatformFunction function = mFunctions[cmbFunctionType.SelectedIndex];
			int rowHeight = 0;

			foreach ( IPlatformFunctionParameter prm in function.Parameters )
				rowHeight += AddParameterControlSet( prm );

			//change dialog height
			this.Height = DEFAULT_DLG_HEIGHT + ( ROW_LINE_HEIGHT * tlpParameters.RowCount )
				+ ( rowHeight - tlpParameters.RowCount ) * TEXT_LINE_HEIGHT;
		}

		/// <summary>
		/// Adds control group name and value.
		/// </summary>
		/// <param name="prm"> Parameter instance </param>
		/// <returns> Returns parameter name row height </returns>
		private int AddParameterControlSet( IPlatformFunctionParameter prm )
		{
			Label lblParamName = new Label();
			lblParamName.Text = prm.Name + ":";

			TextBox txtParamValue = new TextBox();
			txtParamValue.Text = prm.Description;
			txtParamValue.ReadOnly = true;
			txtParamValue.BorderStyle = BorderStyle.None;
			txtParamValue.Dock = DockStyle.Fill;

			int lineCount = 1;

			//for parameters with large description change textbox to multiline mode
			if ( txtParamValue.Text.Length > CHARS_IN_DESC_LINE )
			{
				int remainder;
				// This rounds up, so a 140-character description takes 2 lines with remainder 10,
				// giving 3 lines.
				lineCount = Math.DivRem( txtParamValue.Text.Length, CHARS_IN_DESC_LINE, out remainder );
				if ( remainder > 0 )
					lineCount++;

				txtParamValue.Height = TEXT_LINE_HEIGHT * lineCount;
				txtParamValue.Multiline = true;
				txtParamValue.WordWrap = true;
			}

			ParameterValueView viewParamValue = new ParameterValueView( prm.ParameterType, mProject, mDlg );

			lblParamName.TextAlign = ContentAlignment.MiddleRight;

			// Add order places the label, value editor and description in successive cells, and
			// btnInsert_Click reads editors in this order.
			this.tlpParameters.Controls.Add( lblParamName );
			this.tlpParameters.Controls.Add( viewParamValue );
			this.tlpParameters.Controls.Add( txtParamValue );

			return lineCount;
		}


		/// <summary>
		/// Function selected event handler.
		/// Fills controls on form, when some function is selected.
		/// </summary>
		/// <param name="sender"> Source control </param>
		/// <param name="e"> Event parameters </param>
		private void cmbFunctionType_SelectedIndexChanged( object sender, EventArgs e )
		{
			try
			{
				if ( cmbFunctionType.SelectedIndex == -1 )
				{
					btnInsert.Enabled = false;
					tipFunctionType.SetToolTip( cmbFunctionType, string.Empty );
					return;
				}

				btnInsert.Enabled = true;
				txtInfo.Text = mFunctions[cmbFunctionType.SelectedIndex].Description;
				tipFunctionType.SetToolTip( cmbFunctionType, cmbFunctionType.Text );

				FillParameters();
			}
			catch ( Exception exc )
			{
				ErrorHandlingService.Instance.HandleError( exc );
			}
		}

		/// <summary>
		/// Insert button click handler.
		/// </summary>
		/// <param name="sender"> Source control </param>
		/// <param name="e"> Event parameters </param>
		private void btnInsert_Click( object sender, EventArgs e )
		{
			try
			{
				StringBuilder sbParams = new StringBuilder();
				bool first = true;
				// Controls enumerate in the order they were added, so values follow the parameter
				// order. Labels and description boxes are skipped.
				foreach ( Control ctrl in tlpParameters.Controls )
				{
					if ( ctrl is ParameterValueView )
					{
						if ( !first )
							sbParams.Append( ", " );
						else
							first = false;

						sbParams.Append( ( ctrl as ParameterValueView ).Value );
					}
				}

				IPlatformFunction function = mFunctions[cmbFunctionType.SelectedIndex];
				// Values "a" and "b" give "Name( a, b )". With no parameters the result is "Name(
				// )".
				mValue = string.Format( "{0}( {1} )", function.Name, sbParams.ToString() );

				// This is reached only when building the text succeeds. After an error the dialog
				// stays open.
				this.DialogResult = DialogResult.OK;
			}
			catch ( Exception exc )
			{
				ErrorHandlingService.Instance.HandleError( exc );
			}
		}

		/// <summary>
		/// Initialize indicators and datasources dialog.
		/// </summary>
		private void InitIndicatorsAndDatasourcesDialog()
		{
			if ( mDlg == null )
				return;

			mDlg.Clear();

			foreach ( IIndicatorDefinition ind in this.mProject.Indicators )
				mDlg.Add( ind );

			foreach ( IDataSourceDefinition ds in this.mProject.DataSources )
				mDlg.Add( ds );
		}

	}
}
