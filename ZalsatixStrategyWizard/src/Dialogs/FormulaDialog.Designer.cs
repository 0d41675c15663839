namespace Zalsatix.StrategyWizard.Dialogs
{
    partial class FormulaDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormulaDialog));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.lblFormulaResultType = new System.Windows.Forms.Label();
            this.tbSimpleOperations = new System.Windows.Forms.ToolStrip();
            this.lblCustomParameters = new System.Windows.Forms.Label();
            this.lblDataSources = new System.Windows.Forms.Label();
            this.lblIndicators = new System.Windows.Forms.Label();
            this.lblFunctions = new System.Windows.Forms.Label();
            this.lblExpressions = new System.Windows.Forms.Label();
            this.lvwCustomParameters = new System.Windows.Forms.ListView();
            this.colParamName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.lvwDataSources = new System.Windows.Forms.ListView();
            this.colDSName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.lvwIndicators = new System.Windows.Forms.ListView();
            this.IndicatorName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.lvwFunctions = new System.Windows.Forms.ListView();
            this.colFunName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.lvwExpressions = new System.Windows.Forms.ListView();
            this.colExpressionName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.tlpResources = new System.Windows.Forms.TableLayoutPanel();
            this.tmParseTime = new System.Windows.Forms.Timer(this.components);
            this.pnlEditBox = new System.Windows.Forms.Panel();
            this.sciFormula = new ScintillaNet.Scintilla();
            this.btnValidate = new System.Windows.Forms.Button();
            this.splitAreas = new System.Windows.Forms.SplitContainer();
            this.tlpResources.SuspendLayout();
            this.pnlEditBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sciFormula)).BeginInit();
            this.splitAreas.Panel1.SuspendLayout();
            this.splitAreas.Panel2.SuspendLayout();
            this.splitAreas.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // txtInfo
            // 
            resources.ApplyResources(this.txtInfo, "txtInfo");
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.TextChanged += new System.EventHandler(this.txtInfo_TextChanged);
            // 
            // lblFormulaResultType
            // 
            resources.ApplyResources(this.lblFormulaResultType, "lblFormulaResultType");
            this.lblFormulaResultType.Name = "lblFormulaResultType";
            // 
            // tbSimpleOperations
            // 
            resources.ApplyResources(this.tbSimpleOperations, "tbSimpleOperations");
            this.tbSimpleOperations.Name = "tbSimpleOperations";
            // 
            // lblCustomParameters
            // 
            resources.ApplyResources(this.lblCustomParameters, "lblCustomParameters");
            this.lblCustomParameters.Name = "lblCustomParameters";
            // 
            // lblDataSources
            // 
            resources.ApplyResources(this.lblDataSources, "lblDataSources");
            this.lblDataSources.Name = "lblDataSources";
            // 
            // lblIndicators
            // 
            resources.ApplyResources(this.lblIndicators, "lblIndicators");
            this.lblIndicators.Name = "lblIndicators";
            // 
            // lblFunctions
            // 
            resources.ApplyResources(this.lblFunctions, "lblFunctions");
            this.lblFunctions.Name = "lblFunctions";
            // 
            // lblExpressions
            // 
            resources.ApplyResources(this.lblExpressions, "lblExpressions");
            this.lblExpressions.Name = "lblExpressions";
            // 
            // lvwCustomParameters
            // 
            this.lvwCustomParameters.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvwCustomParameters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colParamName});
            resources.ApplyResources(this.lvwCustomParameters, "lvwCustomParameters");
            this.lvwCustomParameters.FullRowSelect = true;
            this.lvwCustomParameters.GridLines = true;
            this.lvwCustomParameters.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvwCustomParameters.HotTracking = true;
            this.lvwCustomParameters.HoverSelection = true;
            this.lvwCustomParameters.MultiSelect = false;
            this.lvwCustomParameters.Name = "lvwCustomParameters";
            this.lvwCustomParameters.ShowItemToolTips = true;
            this.lvwCustomParameters.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvwCustomParameters.UseCompatibleStateImageBehavior = false;
            this.lvwCustomParameters.View = System.Windows.Forms.View.Details;
            this.lvwCustomParameters.SizeChanged += new System.EventHandler(this.lvw_SizeChanged);
            // 
            // colParamName
            // 
            resources.ApplyResources(this.colParamName, "colParamName");
            // 
            // lvwDataSources
            // 
            this.lvwDataSources.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvwDataSources.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDSName});
            resources.ApplyResources(this.lvwDataSources, "lvwDataSources");
            this.lvwDataSources.FullRowSelect = true;
            this.lvwDataSources.GridLines = true;
            this.lvwDataSources.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvwDataSources.HotTracking = true;
            this.lvwDataSources.HoverSelection = true;
            this.lvwDataSources.MultiSelect = false;
            this.lvwDataSources.Name = "lvwDataSources";
            this.lvwDataSources.ShowItemToolTips = true;
            this.lvwDataSources.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvwDataSources.UseCompatibleStateImageBehavior = false;
            this.lvwDataSources.View = System.Windows.Forms.View.Details;
            this.lvwDataSources.SizeChanged += new System.EventHandler(this.lvw_SizeChanged);
            // 
            // colDSName
            // 
            resources.ApplyResources(this.colDSName, "colDSName");
            // 
            // lvwIndicators
            // 
            this.lvwIndicators.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvwIndicators.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.IndicatorName});
            resources.ApplyResources(this.lvwIndicators, "lvwIndicators");
            this.lvwIndicators.FullRowSelect = true;
            this.lvwIndicators.GridLines = true;
            this.lvwIndicators.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvwIndicators.HotTracking = true;
            this.lvwIndicators.HoverSelection = true;
            this.lvwIndicators.MultiSelect = false;
            this.lvwIndicators.Name = "lvwIndicators";
            this.lvwIndicators.ShowItemToolTips = true;
            this.lvwIndicators.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvwIndicators.UseCompatibleStateImageBehavior = false;
            this.lvwIndicators.View = System.Windows.Forms.View.Details;
            this.lvwIndicators.SizeChanged += new System.EventHandler(this.lvw_SizeChanged);
            // 
            // IndicatorName
            // 
            resources.ApplyResources(this.IndicatorName, "IndicatorName");
            // 
            // lvwFunctions
            // 
            this.lvwFunctions.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvwFunctions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFunName});
            resources.ApplyResources(this.lvwFunctions, "lvwFunctions");
            this.lvwFunctions.FullRowSelect = true;
            this.lvwFunctions.GridLines = true;
            this.lvwFunctions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvwFunctions.HotTracking = true;
            this.lvwFunctions.HoverSelection = true;
            this.lvwFunctions.MultiSelect = false;
            this.lvwFunctions.Name = "lvwFunctions";
            this.lvwFunctions.ShowItemToolTips = true;
            this.lvwFunctions.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvwFunctions.UseCompatibleStateImageBehavior = false;
            this.lvwFunctions.View = System.Windows.Forms.View.Details;
            this.lvwFunctions.SizeChanged += new System.EventHandler(this.lvw_SizeChanged);
            // 
            // colFunName
            // 
            resources.ApplyResources(this.colFunName, "colFunName");
            // 
            // lvwExpressions
            // 
            this.lvwExpressions.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvwExpressions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colExpressionName});
            resources.ApplyResources(this.lvwExpressions, "lvwExpressions");
            this.lvwExpressions.FullRowSelect = true;
            this.lvwExpressions.GridLines = true;
            this.lvwExpressions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvwExpressions.HotTracking = true;
            this.lvwExpressions.HoverSelection = true;
            this.lvwExpressions.MultiSelect = false;
            this.lvwExpressions.Name = "lvwExpressions";
            this.lvwExpressions.ShowItemToolTips = true;
            this.lvwExpressions.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvwExpressions.UseCompatibleStateImageBehavior = false;
            this.lvwExpressions.View = System.Windows.Forms.View.Details;
            this.lvwExpressions.SizeChanged += new System.EventHandler(this.lvw_SizeChanged);
            // 
            // colExpressionName
            // 
            resources.ApplyResources(this.colExpressionName, "colExpressionName");
            // 
            // tlpResources
            // 
            resources.ApplyResources(this.tlpResources, "tlpResources");
            this.tlpResources.Controls.Add(this.lblCustomParameters, 3, 0);
            this.tlpResources.Controls.Add(this.lvwIndicators, 2, 1);
            this.tlpResources.Controls.Add(this.lblExpressions, 1, 0);
            this.tlpResources.Controls.Add(this.lvwFunctions, 0, 1);
            this.tlpResources.Controls.Add(this.lblIndicators, 2, 0);
            this.tlpResources.Controls.Add(this.lvwDataSources, 4, 1);
            this.tlpResources.Controls.Add(this.lvwCustomParameters, 3, 1);
            this.tlpResources.Controls.Add(this.lblFunctions, 0, 0);
            this.tlpResources.Controls.Add(this.lvwExpressions, 1, 1);
            this.tlpResources.Controls.Add(this.lblDataSources, 4, 0);
            this.tlpResources.Name = "tlpResources";
            // 
            // tmParseTime
            // 
            this.tmParseTime.Interval = 1000;
            this.tmParseTime.Tick += new System.EventHandler(this.tmParseTime_Tick);
            // 
            // pnlEditBox
            // 
            this.pnlEditBox.Controls.Add(this.sciFormula);
            this.pnlEditBox.Controls.Add(this.lblFormulaResultType);
            this.pnlEditBox.Controls.Add(this.tbSimpleOperations);
            resources.ApplyResources(this.pnlEditBox, "pnlEditBox");
            this.pnlEditBox.Name = "pnlEditBox";
            // 
            // sciFormula
            // 
            this.sciFormula.AcceptsReturn = false;
            resources.ApplyResources(this.sciFormula, "sciFormula");
            this.sciFormula.AutoComplete.DropRestOfWord = true;
            this.sciFormula.AutoComplete.FillUpCharacters = "{TAB}";
            this.sciFormula.AutoComplete.IsCaseSensitive = false;
            this.sciFormula.AutoComplete.ListString = "";
            this.sciFormula.Caret.IsSticky = true;
            this.sciFormula.Indentation.TabIndents = false;
            this.sciFormula.Indentation.UseTabs = false;
            this.sciFormula.IsBraceMatching = true;
            this.sciFormula.Lexing.Lexer = ScintillaNet.Lexer.Lua;
            this.sciFormula.Lexing.LexerName = "lua";
            this.sciFormula.Lexing.LineCommentPrefix = "";
            this.sciFormula.Lexing.StreamCommentPrefix = "";
            this.sciFormula.Lexing.StreamCommentSufix = "";
            this.sciFormula.Lexing.WordChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_.";
            this.sciFormula.Name = "sciFormula";
            this.sciFormula.Styles.BraceBad.FontName = "Verdana";
            this.sciFormula.Styles.BraceLight.FontName = "Verdana";
            this.sciFormula.Styles.ControlChar.FontName = "Verdana";
            this.sciFormula.Styles.Default.FontName = "Verdana";
            this.sciFormula.Styles.IndentGuide.FontName = "Verdana";
            this.sciFormula.Styles.LastPredefined.FontName = "Verdana";
            this.sciFormula.Styles.LineNumber.FontName = "Verdana";
            this.sciFormula.Styles.Max.FontName = "Verdana";
            this.sciFormula.CharAdded += new System.EventHandler<ScintillaNet.CharAddedEventArgs>(this.sciFormula_CharAdded);
            this.sciFormula.CallTipClick += new System.EventHandler<ScintillaNet.CallTipClickEventArgs>(this.sciFormula_CallTipClick);
            this.sciFormula.MouseClick += new System.Windows.Forms.MouseEventHandler(this.sciFormula_MouseClick);
            this.sciFormula.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.sciFormula_PreviewKeyDown);
            this.sciFormula.KeyDown += new System.Windows.Forms.KeyEventHandler(this.sciFormula_KeyDown);
            // 
            // btnValidate
            // 
            resources.ApplyResources(this.btnValidate, "btnValidate");
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.UseVisualStyleBackColor = true;
            this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
            // 
            // splitAreas
            // 
            resources.ApplyResources(this.splitAreas, "splitAreas");
            this.splitAreas.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitAreas.Name = "splitAreas";
            // 
            // splitAreas.Panel1
            // 
            this.splitAreas.Panel1.Controls.Add(this.pnlEditBox);
            // 
            // splitAreas.Panel2
            // 
            this.splitAreas.Panel2.Controls.Add(this.tlpResources);
            // 
            // FormulaDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.splitAreas);
            this.Controls.Add(this.btnValidate);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "FormulaDialog";
            this.ShowIcon = false;
            this.Shown += new System.EventHandler(this.FormulaDialog_Shown);
            this.tlpResources.ResumeLayout(false);
            this.tlpResources.PerformLayout();
            this.pnlEditBox.ResumeLayout(false);
            this.pnlEditBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sciFormula)).EndInit();
            this.splitAreas.Panel1.ResumeLayout(false);
            this.splitAreas.Panel2.ResumeLayout(false);
            this.splitAreas.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtInfo;
        private System.Windows.Forms.Label lblFormulaResultType;
        private System.Windows.Forms.ToolStrip tbSimpleOperations;
        private System.Windows.Forms.Label lblCustomParameters;
        private System.Windows.Forms.Label lblDataSources;
        private System.Windows.Forms.Label lblIndicators;
        private System.Windows.Forms.Label lblFunctions;
        private System.Windows.Forms.Label lblExpressions;
        private System.Windows.Forms.ListView lvwCustomParameters;
        private System.Windows.Forms.ListView lvwDataSources;
        private System.Windows.Forms.ListView lvwIndicators;
        private System.Windows.Forms.ListView lvwFunctions;
        private System.Windows.Forms.ListView lvwExpressions;
        private System.Windows.Forms.TableLayoutPanel tlpResources;
        private System.Windows.Forms.ColumnHeader colParamName;
        private System.Windows.Forms.ColumnHeader colDSName;
        private System.Windows.Forms.ColumnHeader IndicatorName;
        private System.Windows.Forms.ColumnHeader colFunName;
        private System.Windows.Forms.ColumnHeader colExpressionName;
        private System.Windows.Forms.Timer tmParseTime;
        private System.Windows.Forms.Panel pnlEditBox;
        private System.Windows.Forms.Button btnValidate;
        private ScintillaNet.Scintilla sciFormula;
        private System.Windows.Forms.SplitContainer splitAreas;
    }
}
