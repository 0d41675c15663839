/*
 * Lets the user create or edit a formula in a code editor, then writes the text back to the
 * formula only when OK is accepted. The constructor loads the formula text into the editor, builds
 * a separate test formula of the matching kind for trial parsing, and fills an operator toolbar
 * plus lists of functions, expressions, indicators, custom parameters and data sources, each item
 * tagged with the dictionary entries that match its name. Clicking a toolbar button or list item
 * inserts text at the editor selection, sometimes after a selector dialog. Validation parses into
 * the test formula, whose error event writes messages to the info box and selects the bad term.
 * Call tips and the autocomplete list are built from the editor text and the caret position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.FXSWCore;
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;
using ScintillaNet;

namespace Zalsatix.StrategyWizard.Dialogs
{
    /// <summary>
    /// Dialog to create/edit a formula
    /// </summary>
    public partial class FormulaDialog : Form
    {
        #region Fields
        /// <summary>
        /// Error string
        /// </summary>
        private string mError = string.Empty;
        /// <summary>
        /// Formula syntax dictionary
        /// </summary>
        private ISyntaxDictionary mDictionary;
        /// <summary>
        /// Formula
        /// </summary>
        private IFormula mFormula;
        /// <summary>
        /// Test formula
        /// </summary>
        private IFormula mTestFormula;
        /// <summary>
        /// Project that contains formula
        /// </summary>
        private IStrategyProject mProject;
        /// <summary>
        /// Expected formula types
        /// </summary>
        private PlatformValueTypes[] mExpectedResultTypes;
        /// <summary>
        /// Freeze change handlers flag
        /// </summary>
        private bool mFreezeChangeHandler = false;
        /// <summary>
        /// Init operation flag
        /// </summary>
        private bool bInit = false;
        /// <summary>
        /// Call tips generator
        /// </summary>
        private CallTipsGenerator mCallTipGenerator;
        /// <summary>
        /// Work extractor 
        /// </summary>
        private CallTipsGenerator.FormulaWordExtractor mWordExtractor;
        /// <summary>
        /// Formula entities list
        /// </summary>
        private List<string> mEntitiesList;
        /// <summary>
        /// Known names
        /// </summary>
        private string mAutocompleteEntities;
        /// <summary>
        /// Starting selection position
        /// </summary>
        private int mStartSel = 0;
        /// <summary>
        /// Selection length
        /// </summary>
        private int mSelLength = 0;
        /// <summary>
        /// Call tips list
        /// </summary>
        private List<TipInfo> mTips;
        #endregion
        #region Construction
        /// <summary>
        /// Construct formula dialog
        /// </summary>
        /// <param name="formula">Formula to be created/edited</param>
        /// <param name="project">Project</param>
        /// <param name="allowExpressions">Allow project expressions in formula</param>
        public FormulaDialog(IFormula formula, IStrategyProject project, bool allowExpressions)
        {
            // Creates the controls and wires the handlers declared in the designer file, so it
            // must run before any control is touched below.
            InitializeComponent();
            // The call tip generator gets the same word extractor instance that
            // RefreshAutoCompleteList later uses on its own.
            mWordExtractor = new CallTipsGenerator.FormulaWordExtractor();
            mCallTipGenerator = new CallTipsGenerator(formula, mWordExtractor);
            // The timer's Tick handler stops it and then validates once.
            tmParseTime.Stop();
            mProject = project;
            mFormula = formula;
            // The dictionary is read once here and drives the editor keywords and every list and
            // toolbar lookup made through GetTermsList.
            mDictionary = mFormula.GetDictionary();
            sciFormula.Text = mFormula.AsString();
            // For non-empty text the caret goes to the end with nothing selected; for example 12
            // characters give start 12, length 0.
            if (sciFormula.Text.Length > 0)
            {
                sciFormula.Selection.Start = sciFormula.Text.Length;
                sciFormula.Selection.Length = 0;
            }
            // Every other formula kind, including numeric-or-logical ones, takes the else branch.
            if (formula is ILogicalFormula)
            {
                lblFormulaResultType.Text = Resources.STR_LOGIC_FORMULA;
                // The test formula is a separate object, so trial parses by Validate, the timer or
                // OK never change mFormula.
                mTestFormula = FormulasConstructor.Instance.CreateLogicalFormula(mProject);
                mExpectedResultTypes = new PlatformValueTypes[] { default(PlatformValueTypes) };
            }
            else
            {
                lblFormulaResultType.Text = Resources.STR_NUMERIC_OR_BOOL_FORMULA;
                mTestFormula = FormulasConstructor.Instance.CreateNumericalOrLogicalFormula(mProject);
                mExpectedResultTypes = new PlatformValueTypes[] { PlatformValueTypes.Boolean, PlatformValueTypes.Double, default(PlatformValueTypes) };
            }
            // Subscribed before any TryParse on the test formula, including the one at the end of
            // this constructor, so every parse error reaches the info box.
            mTestFormula.OnFormulaParsingError += mTestFormula_OnFormulaParsingError;
            // These steps need mFormula, mDictionary and mProject set above, since each one looks
            // names up in the dictionary or the project.
            InitScintilla();
            FillOperators();
            FillDataSources();
            FillCustomParameters();
            FillIndicators();
            FillFunctions();
            // When expressions are not allowed, their label and list are taken out of the resource
            // table, leaving those cells empty.
            if (allowExpressions)
            {

                FillExpressions();
            }
            else
            {
                tlpResources.Controls.Remove(lblExpressions);
                tlpResources.Controls.Remove(lvwExpressions);
            }
            // An existing non-empty formula already marked invalid is re-parsed at once so its
            // error appears, and its bad term is selected, when the dialog opens.
            if (!string.IsNullOrEmpty(mFormula.AsString()) && !mFormula.IsValid)
            {
                // While bInit is set, the error handler replaces the info text instead of
                // appending and then clears the flag itself.
                bInit = true;
                mTestFormula.TryParse(mFormula.AsString());
                bInit = false;
            }
        }

        /// <summary>
        /// Initialize scintilla control
        /// </summary>
        private void InitScintilla()
        {
            // Builds the highlighting keyword set and the autocomplete entries from the formula
            // dictionary.
            sciFormula.ConfigurationManager.Language = "lua";
            List<string> formulaKeywords = new List<string>();
            StringBuilder keywordBuilder = new StringBuilder();
            StringBuilder logicKeywordBuilder = new StringBuilder();
            // Entries with an associated entity count only when that entity is an indicator, data
            // source or platform function; any other associated entity is skipped. Operators count
            // only when they have no associated entity. A name seen twice is added once, for
            // example two entries named "sma" give one keyword.
            foreach (var entity in mFormula.GetDictionary())
                if (entity.AssociatedEntity != null)
                {
                    if (entity.AssociatedEntity is IIndicatorDefinition || entity.AssociatedEntity is IDataSourceDefinition)
                    {
                        if (!formulaKeywords.Contains(entity.Name))
                        {
                            keywordBuilder.AppendFormat("{0} ", entity.Name);
                            logicKeywordBuilder.AppendFormat("{0} ", entity.Name);
                            formulaKeywords.Add(entity.Name);
                        }
                    }
                    else if (entity.AssociatedEntity is IPlatformFunction)
                    {
                        if (!formulaKeywords.Contains(entity.Name))
                        {
                            keywordBuilder.AppendFormat("{0} ", entity.Name);
                            logicKeywordBuilder.AppendFormat("{0} ", entity.Name);
                            formulaKeywords.Add(entity.Name);
                        }
                    }
                }
                else if (entity.Type == SyntaxEntityTypes.UnaryOperator || entity.Type == SyntaxEntityTypes.BinaryOperator)
                {
                    if (!formulaKeywords.Contains(entity.Name))
                    {
                        keywordBuilder.AppendFormat("{0} ", entity.Name);
                        formulaKeywords.Add(entity.Name);
                    }
                }
            // Keyword set 0 holds all collected names, operators included, separated by spaces.
            sciFormula.Lexing.Keywords[0] = keywordBuilder.ToString();
            sciFormula.AutoComplete.List.Clear();
            // The autocomplete list gets the same names without the operators, because operators
            // are appended only to keywordBuilder.
            mEntitiesList = new List<string>(logicKeywordBuilder.ToString().Trim().Split(' '));
            sciFormula.AutoComplete.List.Clear();
            sciFormula.AutoComplete.List.AddRange(mEntitiesList);
        }

        /// <summary>
        /// Fill operators
        /// </summary>
        private void FillOperators()
        {
            // Each operator name gets one toolbar button, whose Tag holds all dictionary entries
            // for that name that pass the result-type filter.
            List<String> opAdded = new List<string>();
            foreach (var item in mDictionary)
            {
                if (item.Type == SyntaxEntityTypes.UnaryOperator || item.Type == SyntaxEntityTypes.BinaryOperator)
                {
                    if (!opAdded.Contains(item.Name))
                    {
                        var tsbButton = new ToolStripButton(item.Name);
                        // For logical and numeric-or-logical formulas, operators are looked up
                        // with no result-type filter. Any other formula accepts only Boolean or
                        // Double operator entries.
                        if (mFormula is ILogicalFormula || mFormula is INumericalOrLogicalFormula)
                        {
                            // An empty filter array makes GetTermsList accept every result type.
                            if (item.Type == SyntaxEntityTypes.UnaryOperator)
                           tsbButton.Tag = GetTermsList(item.Name, SyntaxEntityTypes.UnaryOperator, new PlatformValueTypes[] { });
                        else
                            tsbButton.Tag = GetTermsList(item.Name, SyntaxEntityTypes.BinaryOperator, new PlatformValueTypes[] { });
                        }
                        else
                        {
                            // With two filters an entry matches when its result type is Boolean or
                            // Double.
                            if (item.Type == SyntaxEntityTypes.UnaryOperator)
                                tsbButton.Tag = GetTermsList(item.Name, SyntaxEntityTypes.UnaryOperator,
                                                    new PlatformValueTypes[] { PlatformValueTypes.Boolean, PlatformValueTypes.Double });
                            else
                                tsbButton.Tag = GetTermsList(item.Name, SyntaxEntityTypes.BinaryOperator,
                                                    new PlatformValueTypes[] { PlatformValueTypes.Boolean, PlatformValueTypes.Double });

                        }
                        // A button is added only when some entry matched; opAdded records only
                        // added names, so a name whose lookup returned null is looked up again if
                        // it recurs.
                        if (tsbButton.Tag != null)
                        {
                            tsbButton.Click += tsbButton_Click;
                            tbSimpleOperations.Items.Add(tsbButton);
                            opAdded.Add(item.Name);
                        }
                    }
                }
            };
            {
                // The parentheses button carries a plain string Tag, which tsbButton_Click inserts
                // as is.
                var tsbButton = new ToolStripButton("()");
                tsbButton.Tag = "()";
                tsbButton.Click += tsbButton_Click;
                tbSimpleOperations.Items.Add(tsbButton);
            }
        }

        /// <summary>
        /// Fill data sources
        /// </summary>
        private void FillDataSources()
        {
            // Only data sources whose lookup finds dictionary entries appear in the list.
            lvwDataSources.Items.Clear();
            // The explicit cast in the foreach throws if the collection holds any item that is not
            // a data source definition.
            foreach (IDataSourceDefinition item in mProject.DataSources)
            {
                ListViewItem lvItem = new ListViewItem(item.Name);
                // Data sources other than Tick sources are looked up through the names generated
                // for their bar streams. Tick sources are looked up by their own name.
                if (item.CalculateKind() != CalculatedDatasourceKinds.Tick)
                {
                    lvItem.Tag = GetTermsListForBarStream(item.Name, SyntaxEntityTypes.Function);
                }
                else
                {
                    lvItem.Tag = GetTermsList(item.Name, SyntaxEntityTypes.Function);
                }
                // The tooltip is the source name; for bar sources the Tag can hold entries for
                // several generated names.
                lvItem.ToolTipText = item.Name;
                if (lvItem.Tag != null)
                {
                    lvwDataSources.Items.Add(lvItem);
                }
            };
            // The Click handler is attached here, so this method must run only once per dialog, or
            // each click would insert the text twice.
            lvwDataSources.Click += lvw_DoubleClick;
        }

        /// <summary>
        /// Fill custom parameters
        /// </summary>
        private void FillCustomParameters()
        {
            // Custom parameters are matched as Variable entries, with no result-type filter.
            lvwCustomParameters.Items.Clear();
            foreach (ICustomParameter item in mProject.CustomParameters)
            {
                ListViewItem lvItem = new ListViewItem(item.Name);
                lvItem.Tag = GetTermsList(item.Name, SyntaxEntityTypes.Variable);
                // The tooltip shows the parameter name and its value type through the resource
                // format string.
                lvItem.ToolTipText = string.Format(Resources.STR_VAR_TIP, item.Name, item.ValueType.ToString());
                if (lvItem.Tag != null)
                {
                    lvwCustomParameters.Items.Add(lvItem);
                }
            };
            // As with the other lists, attaching Click here means the method must run once only.
            lvwCustomParameters.Click += lvw_DoubleClick;
        }

        /// <summary>
        /// Fill indicators
        /// </summary>
        private void FillIndicators()
        {
            // Indicators are matched through the names generated for their output streams, so one
            // item can carry entries for several outputs.
            lvwIndicators.Items.Clear();
            foreach (IIndicatorDefinition item in mProject.Indicators)
            {
                ListViewItem lvItem = new ListViewItem(item.Name);
                lvItem.Tag = GetTermsListForIndicatorOutputStream(item, SyntaxEntityTypes.Function);
                lvItem.ToolTipText= item.Name;
                if (lvItem.Tag != null)
                {
                    lvwIndicators.Items.Add(lvItem);
                }
            };
            // Clicks on any list go to the same handler, which tells the lists apart by sender.
            lvwIndicators.Click += lvw_DoubleClick;
        }

        /// <summary>
        /// Fill project functions
        /// </summary>
        private void FillFunctions()
        {
            // Platform functions come from the project's platform adapter, not from the project
            // itself.
            lvwFunctions.Items.Clear();
            var adapter = WizardUtils.GetPlatformAdapter(mProject);
            List<string> funcAdded = new List<string>();
            // Overloads share a name, so only the first function with each name makes a list item
            // and supplies its tooltip.
            foreach (var item in adapter.EmbeddedFunctions)
            {
                if (!funcAdded.Contains(item.Name))
                {
                    ListViewItem lvItem = new ListViewItem(item.Name);
                    lvItem.Tag = GetTermsList(item.Name, SyntaxEntityTypes.Function);
                    // The tooltip is the function definition and its description on two lines.
                    lvItem.ToolTipText = string.Format("{0}\n{1}", WizardUtils.GetFuncDefintion(item), item.Description);
                    if (lvItem.Tag != null)
                    {
                        lvwFunctions.Items.Add(lvItem);
                    }
                    // The name is recorded even when no entry matched, so each name is tried only
                    // once.
                    funcAdded.Add(item.Name);
                }
            };
            // Attached once here; calling this method twice would insert twice per click.
            lvwFunctions.Click += lvw_DoubleClick;

        }

        /// <summary>
        /// Fill project expressions
        /// </summary>
        private void FillExpressions()
        {
            // Expressions are matched as Variable entries, like custom parameters.
            lvwExpressions.Items.Clear();
            foreach (IExpressionDefinition item in mProject.Expressions)
            {
                ListViewItem lvItem = new ListViewItem(item.Name);
                lvItem.Tag = GetTermsList(item.Name, SyntaxEntityTypes.Variable);
                // The tooltip shows the expression's name and the result type of its formula.
                lvItem.ToolTipText = string.Format(Resources.STR_VAR_TIP, item.Name, item.Formula.ResultType.ToString());
                if (lvItem.Tag != null)
                {
                    lvwExpressions.Items.Add(lvItem);
                }
            };
            // Attached once here; this method runs only when expressions are allowed.
            lvwExpressions.Click += lvw_DoubleClick;
        }

        /// <summary>
        /// Get syntax entity which corresponds to current data source barstream
        /// </summary>
        /// <param name="sName">Barstream datasource name</param>
        /// <param name="typeFilter">Type filter</param>
        /// <param name="resultTypeFilters">Result type filter</param>
        /// <returns>Entity or collection of entities</returns>
        private ISyntaxEntity[] GetTermsListForBarStream(string sName, SyntaxEntityTypes typeFilter, params PlatformValueTypes[] resultTypeFilters)
        {
            // Looks up every name generated for the bar stream and gathers all matches into one
            // array.
            var names = CoreUtils.GetFuncNamesForBarStream(sName);
            List<ISyntaxEntity> entities = new List<ISyntaxEntity>();
            foreach (var name in names)
            {
                var ses = GetTermsList(name, typeFilter, resultTypeFilters);
                if (ses != null && ses.Length > 0)
                    entities.AddRange(ses);
            }
            // Returns null rather than an empty array, so callers can test the Tag for null.
            if (entities.Count > 0)
                return entities.ToArray();
            else
                return null;
        }

        /// <summary>
        /// Get syntax entity which correspond to current indicator output names
        /// </summary>
        /// <param name="ind">Indicator</param>
        /// <param name="typeFilter">Type filter</param>
        /// <param name="resultTypeFilters">Result type filters</param>
        /// <returns>Entity or collection of entities</returns>
        private ISyntaxEntity[] GetTermsListForIndicatorOutputStream(IIndicatorDefinition ind, SyntaxEntityTypes typeFilter, params PlatformValueTypes[] resultTypeFilters)
        {
            // Same gathering as for bar streams, but over the names generated for the indicator's
            // output streams.
            var names = CoreUtils.GetNamesForIndicatorOutputStreams(ind);
            List<ISyntaxEntity> entities = new List<ISyntaxEntity>();
            foreach (var name in names)
            {
                var ses = GetTermsList(name, typeFilter, resultTypeFilters);
                if (ses != null && ses.Length > 0)
                    entities.AddRange(ses);
            }
            // Null when no output name matched, which keeps the indicator out of its list.
            if (entities.Count > 0)
                return entities.ToArray();
            return null;
        }

        /// <summary>
        /// Get syntax entities with given parameters
        /// </summary>
        /// <param name="sName">Name</param>
        /// <param name="typeFilter">Type filter</param>
        /// <param name="resultTypeFilters">Result type filters</param>
        /// <returns>Entity or collection of entities</returns>
        private ISyntaxEntity[] GetTermsList(string sName, SyntaxEntityTypes typeFilter, params PlatformValueTypes[] resultTypeFilters)
        {
            // Keeps each entry found by name whose syntax type equals typeFilter and, when filters
            // are given, whose result type equals one of them.
            List<ISyntaxEntity> entities = new List<ISyntaxEntity>();
            foreach (var item in mDictionary.FindAll(sName))
            {
                if (item.Type.Equals(typeFilter))
                {
                    // No filters means any result type is accepted.
                    if (resultTypeFilters.Length == 0)
                    {
                        entities.Add(item);
                    }
                    else
                    {
                        // Each filter is tested in turn; an entry is added once per filter it
                        // equals.
                        foreach (var restype in resultTypeFilters)
                        {
                            if (item.ResultType.Equals(restype))
                                entities.Add(item);
                        }
                    }
                }
            }
            // An empty result becomes null, which every Fill method and the toolbar treat as "do
            // not show".
            if (entities.Count > 0)
                return entities.ToArray();
            return null;
        }
        #endregion
        #region Event handlers
        /// <summary>
        /// Handles OK button click
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The test formula is parsed first; mFormula is written only once the user accepts.
            try
            {
                var formulaText = sciFormula.Text;
                // The confirmation is asked only when the parse fails; declining it returns and
                // leaves the dialog open with mFormula unchanged.
                if (!mTestFormula.TryParse(formulaText) && !DialogService.ShowDialog(Resources.ERR_INVALID_FORMULA_CONFIRM, DialogService.DialogTypes.Confirmation))
                {
                    return;
                }
                // The error string is cleared before the result is stored.
                mError = string.Empty;
                // The text is stored in mFormula even when it failed to parse, if the user
                // confirmed.
                mFormula.TryParse(formulaText);
                // Setting DialogResult on the modal form closes it with OK.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }

        }
                
        /// <summary>
        /// Handles left-button click on toolstrip buttons
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void tsbButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Formula buttons carry an array of entries, while the parentheses button carries
                // a string.
                var tsbutton = (ToolStripItem)sender;
                if (tsbutton.Tag is ISyntaxEntity[])
                {
                    // Only the first matching entry is used; its text is inserted with a space on
                    // each side, replacing the selection.
                    var entity = ((ISyntaxEntity[])tsbutton.Tag)[0];
                    sciFormula.Selection.Text = string.Format(" {0} ", entity.AsString());
                }
                else if (tsbutton.Tag is string)
                {
                    // For example the parentheses button inserts " () " over the current
                    // selection.
                    sciFormula.Selection.Text = string.Format(" {0} ", tsbutton.Tag.ToString());
                }

            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Handles click on list view items
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void lvw_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Inserts text only when an item is selected and tagged with entries; with hover
                // selection on, the selection follows the mouse.
                if (sender is ListView)
                {
                    ListView lvw = (ListView)sender;
                    if (lvw.SelectedItems.Count > 0 && lvw.SelectedItems[0].Tag is ISyntaxEntity[])
                    {
                        if (sender.Equals(lvwDataSources))
                        {
                            // The first entry's associated entity is cast to a data source
                            // definition, so these entries must carry one.
                            bool skipBaseValue = false;
                            var entity = ((ISyntaxEntity[])lvw.SelectedItems[0].Tag)[0];
                            var dataSource = (IDataSourceDefinition)entity.AssociatedEntity;
                            // Sources other than Tick sources show the type selector with the bar
                            // values instead of the tick value.
                            skipBaseValue = dataSource.CalculateKind() != CalculatedDatasourceKinds.Tick;
                            // The selector dialog is disposed by the using block whether or not it
                            // is confirmed.
                            using (DataTypeSelectorDialog dlg = new DataTypeSelectorDialog(skipBaseValue))
                            {
                                if (dlg.ShowDialog() == DialogResult.OK)
                                {
                                    var suffix = string.Empty;
                                    // A bar value adds a property suffix; for example item "src",
                                    // property "P" and period 5 with Selected usage give "src.P( 5
                                    // )".
                                    if (dlg.IsBarSource)
                                    {
                                        suffix = string.Format(".{0}", CoreUtils.GetBarStreamPropertyName(dlg.ValueType));
                                    }
                                    // The visible item text, not the entry name, forms the start
                                    // of the inserted name.
                                    var dsName = lvw.SelectedItems[0].Text + suffix;
                                    // Selected usage inserts the name with the chosen period as a call,
                                    // as in "name( period )". Any other usage inserts the bare name.
                                    if (dlg.Usage == SelectedUsage.Selected)
                                    {
                                        sciFormula.Selection.Text = string.Format("{0}( {1} )", dsName, dlg.Period);
                                    }
                                    else
                                    {
                                        sciFormula.Selection.Text = string.Format("{0}", dsName);
                                    }
                                }
                            }
                        }
                        else if(sender.Equals(lvwIndicators))
                        {
                            // This flag stays false, so the indicator selector always gets false
                            // for it.
                            bool skipDataSourcePeriod = false;
                            var entity = ((ISyntaxEntity[])lvw.SelectedItems[0].Tag)[0];
                            var ind = (IIndicatorDefinition)entity.AssociatedEntity;
                            var outputNames=new List<string>();
                            // Output names are offered only when the indicator has a platform
                            // configuration and more than one output stream; otherwise an empty
                            // array is passed.
                            if (ind.PlatformIndicatorConfiguration != null)
                            if (ind.PlatformIndicatorConfiguration.Indicator.OutputStreams.Count > 1)
                            {
                                foreach (var indOs in ind.PlatformIndicatorConfiguration.Indicator.OutputStreams)
                                {
                                    outputNames.Add(indOs.Name);
                                }
                            }
                            using (IndicatorDataSelectorDialog dlg = new IndicatorDataSelectorDialog(skipDataSourcePeriod, outputNames.ToArray()))
                            {
                                if (dlg.ShowDialog() == DialogResult.OK)
                                {
                                    var suffix = string.Empty;
                                    // A chosen output stream is appended after a dot, as in
                                    // "ind.out"; Selected usage then adds the period in
                                    // parentheses.
                                    if(!string.IsNullOrEmpty( dlg.OutputStreamName))
                                    {
                                        suffix = string.Format(".{0}", dlg.OutputStreamName);
                                    }
                                    var indName = lvw.SelectedItems[0].Text + suffix;
                                    if (dlg.Usage == SelectedUsage.Selected)
                                    {
                                        sciFormula.Selection.Text = string.Format("{0}( {1} )", indName, dlg.Period);
                                    }
                                    else
                                    {
                                        sciFormula.Selection.Text = string.Format("{0}", indName);
                                    }
                                }
                            }
                        }
                        else if (sender.Equals(lvwFunctions))
                        {
                            // Gathers every embedded function sharing the first entry's name, so
                            // the selector can offer all overloads.
                            var funcs = new List<IPlatformFunction>();
                            var funcname = ((ISyntaxEntity[])lvw.SelectedItems[0].Tag)[0].Name;
                            var adapter = WizardUtils.GetPlatformAdapter(mProject);
                            foreach (var func in adapter.EmbeddedFunctions)
                            {
                                if (func.Name.Equals(funcname))
                                {
                                    funcs.Add(func);
                                }
                            }
                            using (FunctionSelectorDialog dlg = new FunctionSelectorDialog(funcs.ToArray(),mProject))
                            {
                                if (dlg.ShowDialog() == DialogResult.OK)
                                {
                                    // The text built by the function selector is inserted exactly
                                    // as returned.
                                    sciFormula.Selection.Text = dlg.Value;
                                }
                            }
                        }
                        else
                        {
                            // Custom parameters and expressions insert the first entry's text
                            // without padding.
                            sciFormula.Selection.Text = ((ISyntaxEntity[])lvw.SelectedItems[0].Tag)[0].AsString();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Handles text changes in formula
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void rtxFormula_TextChanged(object sender, EventArgs e)
        {
            // Returns early while the flag is set; ValidateFormula and the parse error handler set
            // it around their edits.
            if (mFreezeChangeHandler)
            {
                return;
            }
        }

        /// <summary>
        /// Starts formula validation after pause
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void tmParseTime_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopped first so one tick runs at most one validation.
                tmParseTime.Stop();
                ValidateFormula();
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Handles error while parsing formula
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void mTestFormula_OnFormulaParsingError(object sender, FormulaParsingErrorEventArgs e)
        {
            // The flag is held for the whole handler and cleared in finally even if the update
            // throws.
            mFreezeChangeHandler = true;
            try
            {
                // Selects the invalid term so the user sees it; the length comes from the term
                // text.
                sciFormula.Selection.Start = e.InvalidPosition;
                sciFormula.Selection.Length = e.InvalidTerm.Length;
                // Outside the opening parse, messages are appended, so one validation can list
                // several errors below each other.
                if (!bInit)
                    txtInfo.Text += string.Format("Error in {0} at pos {1} : {2}\r\n", e.InvalidTerm, e.InvalidPosition, e.Description);
                else
                {
                    // During the opening parse the first message replaces the info text, and bInit
                    // is cleared so later ones append.
                    txtInfo.Text = string.Format("Error in {0} at pos {1} : {2}\r\n", e.InvalidTerm, e.InvalidPosition, e.Description);
                    bInit = false;
                }

            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
            finally
            {
                // Cleared in finally so a failing update cannot leave the flag set.
                mFreezeChangeHandler = false;
            }
        }

        /// <summary>
        /// Saves formula selection information (Needed for proper eddition)
        /// </summary>
        private void SaveSelection()
        {
            // Records start and length for RestoreSelection.
            mStartSel = sciFormula.Selection.Start;
            mSelLength = sciFormula.Selection.Length;
        }

        /// <summary>
        /// Restores saved formula selection information (Needed for proper editing)
        /// </summary>
        private void RestoreSelection()
        {
            // Clamps the saved selection to the current text, which may have become shorter.
            if (mStartSel < sciFormula.Text.Length)
            {
                sciFormula.Selection.Start = mStartSel;
                // For example text length 10, saved start 8 and length 5 give start 8 and length
                // 2.
                if (mStartSel + mSelLength < sciFormula.Text.Length)
                {
                    sciFormula.Selection.Length = mSelLength;
                }
                else
                {
                    sciFormula.Selection.Length = sciFormula.Text.Length - mStartSel;
                }
            }
            else
            {
                // A saved start at or past the end puts the caret at the end with nothing
                // selected.
                sciFormula.Selection.Start = sciFormula.Text.Length;
                sciFormula.Selection.Length = 0;
            }
        }

        /// <summary>
        /// Handles list view resize
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void lvw_SizeChanged(object sender, EventArgs e)
        {
            // The only column is stretched to the client width so the header-less list fills its
            // area.
            try
            {
                ((ListView)sender).Columns[0].Width = ((ListView)sender).ClientSize.Width;
            }
            catch (Exception ex)
            {
                // Resize errors are only logged, not shown through the error handling service.
                LoggingService.Instance.LogError(ex);
            }
        }

        /// <summary>
        /// Handles validation button click
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void btnValidate_Click(object sender, EventArgs e)
        {
            try
            {
                ValidateFormula();
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }
        
        /// <summary>
        /// Validates formula
        /// </summary>
        private void ValidateFormula()
        {
            // The flag is raised before editing the info box and cleared in finally.
            mFreezeChangeHandler = true;
            try
            {
                // Cleared first, so the messages appended by the parse error handler start from an
                // empty box.
                txtInfo.Text = string.Empty;
                    // On failure nothing is written here; the parse error event supplies the
                    // messages.
                    if (mTestFormula.TryParse(sciFormula.Text))
                    {
                        txtInfo.Text = Resources.STR_FORMULA_OK;
                    }                    
            }
            finally
            {
                mFreezeChangeHandler = false;
            }
        }

        /// <summary>
        /// Handles text changes in info box
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void txtInfo_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles rich edit entering
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void rtxFormula_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Focus on scintilla on form shown
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void FormulaDialog_Shown(object sender, EventArgs e)
        {
            // Focuses the editor only when it can take focus, so typing can start at once.
            if(sciFormula.CanFocus)
                sciFormula.Focus();
        }

        #region Call tips
        /// <summary>
        /// Handles mouse click in scintilla control
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void sciFormula_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // A caret at or past the end of the text hides any tip; otherwise the tip is
                // rebuilt for the caret.
                if (sciFormula.Selection.Start >= sciFormula.Text.Length)
                    sciFormula.CallTip.Hide();
                else
                    ProcessTip();
            }
            catch (Exception ex)
            {
                LoggingService.Instance.LogError(ex);
            }
        }

        /// <summary>
        /// Highlights overloaded call tip function
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Full arguments</param>
        private void sciFormula_CallTipClick(object sender, CallTipClickEventArgs e)
        {
            try
            {
                // The clicked index reads mTips, which ProcessTip filled from the same list that
                // built the overloads, so the indexes match.
                HighlightTip(mTips[e.NewIndex],!(e.OverloadList==null));
            }
            catch (Exception ex)
            {
                LoggingService.Instance.LogError(ex);
            }
        }

        /// <summary>
        /// Processes tips for current cursor position
        /// </summary>
        private void ProcessTip()
        {
            // Any old tip is hidden before the generator is asked for new ones.
            sciFormula.CallTip.Hide();
            // The tips depend on the full text and the caret offset and are kept in mTips for the
            // click and key handlers.
            mTips = mCallTipGenerator.GetCallTip(sciFormula.Text, sciFormula.Selection.Start);
            if (mTips != null && mTips.Count > 0)
            {
                // One tip is shown plainly; two or more become an overload list.
                if (mTips.Count == 1)
                {
                    var tip = mTips[0];
                    sciFormula.CallTip.Show(tip.TipText);
                    HighlightTip(tip,false);
                }
                else
                {
                    List<string> overloads = new List<string>();
                    foreach(var tipInf in mTips)
                    {
                        overloads.Add(tipInf.TipText);
                    }
                    // The overload list keeps the order of mTips so the same index names the same
                    // tip in both.
                    OverloadList ol = new OverloadList(overloads);

                    // The list is set before either ShowOverload call below.
                    sciFormula.CallTip.OverloadList = ol;
                   
                    // Show the overload list at the current position
                    if (sciFormula.CallTip.IsActive && sciFormula.CallTip.OverloadList != null)
                    {
                        sciFormula.CallTip.ShowOverload(sciFormula.CallTip.OverloadList.CurrentIndex);
                        HighlightTip(mTips[sciFormula.CallTip.OverloadList.CurrentIndex],true);
                    }
                    else
                    {
                        // Otherwise the first overload is shown and highlighted.
                        sciFormula.CallTip.ShowOverload(0);
                        HighlightTip(mTips[0],true);
                    }
                }
            }
            else sciFormula.CallTip.Hide();
        }

        /// <summary>
        /// Highlights specific tip
        /// </summary>
        /// <param name="tipInfo">Tip info</param>
        /// <param name="forOverloads">For overloads or single tip</param>
        private void HighlightTip(TipInfo tipInfo,bool forOverloads)
        {
            // Both the single tip and the overload form use this. The start and end offsets come
            // from TipInfo and are taken literally; only the overload form shifts them past its
            // prefix. An EndHighlight of zero or less clears any highlight.
            if (tipInfo != null && tipInfo.EndHighlight > 0)
            {
                //for overloads
                int addCount=forOverloads?11:0;
                sciFormula.CallTip.HighlightTextColor = sciFormula.CallTip.ForeColor;
                // For example StartHighlight 3 and EndHighlight 7 become 14 and 18 in the overload
                // form and stay 3 and 7 for a single tip.
                sciFormula.CallTip.HighlightStart = tipInfo.StartHighlight + addCount;
                sciFormula.CallTip.HighlightEnd = tipInfo.EndHighlight + addCount;
                sciFormula.CallTip.HighlightTextColor = Color.Blue;
            }
            else
            {
                sciFormula.CallTip.HighlightStart = 0;
                sciFormula.CallTip.HighlightEnd = 0;
            }
            
        }

        /// <summary>
        /// Handles event on new char added in scintilla
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void sciFormula_CharAdded(object sender, CharAddedEventArgs e)
        {
            try
            {
                // Only an opening parenthesis or a comma starts a tip, since both begin a new
                // argument.
                if ('('.Equals(e.Ch) || ','.Equals(e.Ch))
                {
                    // Unlike the mouse handler, a caret exactly at the end still builds a tip,
                    // which fits a '(' just typed at the end.
                    if (sciFormula.Selection.Start > sciFormula.Text.Length)
                        sciFormula.CallTip.Hide();
                    else
                        ProcessTip();
                }
            }
            catch (Exception ex)
            {
                LoggingService.Instance.LogError(ex);
            }
        }

        /// <summary>
        /// Refreshes autocomplete list for current editing position
        /// </summary>
        private void RefreshAutoCompleteList()
        {
            // Nothing is done while text is selected.
            if (sciFormula.Selection.Length > 0)
            {
                return;
            }
            // Looks at the character before the caret, clamped to 0 at the start of the text.
            int curPos = sciFormula.Selection.Start - 1;
            if (curPos < 0)
            {
                curPos = 0;
            }
            var posInfo = mWordExtractor.GetWordBeginInfo(sciFormula.Text, curPos);
            // With no word at the caret the full entity list is offered.
            if (posInfo == null)
            {
                sciFormula.AutoComplete.List.Clear();
                sciFormula.AutoComplete.List.AddRange(mEntitiesList);
            }
            else
            {
                // Offers only the rest of each name starting with the typed word; for example "ma"
                // with "macd", "max" and "sma" gives "cd" and "x". StartsWith here is
                // case-sensitive.
                var newList = new List<string>();
                foreach (var item in mEntitiesList)
                {
                    if (item.StartsWith(posInfo.Word))
                    {
                        newList.Add(item.Substring(posInfo.Word.Length));
                    }
                }
                sciFormula.AutoComplete.List.Clear();
                sciFormula.AutoComplete.List.AddRange(newList);                
            }
        }

        /// <summary>
        /// Handles up/down keys in scintilla control
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void sciFormula_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Keys are examined only while a call tip is showing.
                if (sciFormula.CallTip.IsActive)
                {
                    if (sciFormula.CallTip.OverloadList != null)
                    {
                        int overloadIndex = sciFormula.CallTip.OverloadList.CurrentIndex;
                        if (e.KeyCode == Keys.Down)
                        {
                            // Down wraps from the last overload to the first; for example with 3
                            // overloads index 2 goes to 0.
                            if (sciFormula.CallTip.OverloadList.CurrentIndex == sciFormula.CallTip.OverloadList.Count - 1)
                                overloadIndex = 0;
                            else
                                overloadIndex++;
                            // Marked handled so the key does not also move the editor caret.
                            e.Handled = true;
                            if(mTips!=null)
                            {
                                // The overload and its highlight use the same index, which relies
                                // on mTips matching the overload list.
                                sciFormula.CallTip.ShowOverload((uint)overloadIndex);
                                HighlightTip(mTips[overloadIndex],true);
                            }
                        }
                        else if (e.KeyCode == Keys.Up)
                        {
                            // Up wraps from the first overload to the last; for example with 3
                            // overloads index 0 goes to 2.
                            if (sciFormula.CallTip.OverloadList.CurrentIndex == 0)
                                overloadIndex = sciFormula.CallTip.OverloadList.Count - 1;
                            else
                                overloadIndex--;
                            e.Handled = true;
                            if (mTips != null)
                            {
                                sciFormula.CallTip.ShowOverload((uint)overloadIndex);
                                HighlightTip(mTips[overloadIndex],true);
                            }
                        }
                        else if (IsNavigationKey(e.KeyCode))
                            ProcessTip();

                    }
                    else if (IsNavigationKey(e.KeyCode))
                        ProcessTip();
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Determines if key code is of navigation type
        /// </summary>
        /// <param name="keyCode">Key code to be checked</param>
        /// <returns>True if key code is of navigation type</returns>
        private bool IsNavigationKey(Keys keyCode)
        {
            // Arrow keys, Home, End and Page Up or Down count as navigation; these make the key
            // handler rebuild the tip.
            switch (keyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.PageDown:
                case Keys.PageUp:
                case Keys.Up:
                case Keys.Down:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Preview key-down for scintilla
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args</param>
        private void sciFormula_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            try
            {
                // Ctrl+Space rebuilds the autocomplete list for the word at the caret.
                if (e.Control && e.KeyCode == Keys.Space)
                {
                    RefreshAutoCompleteList();
                }
            }
            catch (Exception ex)
            {
                LoggingService.Instance.LogError(ex);
            }
        }
        #endregion


        #endregion
    }



}
