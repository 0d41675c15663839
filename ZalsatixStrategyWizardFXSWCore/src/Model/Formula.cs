using System;
using System.Text.RegularExpressions;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.FXSWCore.AST;
using Zalsatix.StrategyWizard.FXSWCore.Services;

using Zalsatix.StrategyWizard.FXSWCore.Properties;
namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// This class implements all required functions for formula
    /// </summary>
    internal class Formula : IFormula
    {
        #region constructors

        /// <summary>
        /// Reentrancy counter: while above zero, dictionary change notifications are ignored so
        /// that reparsing or raising OnFormulaChanged cannot trigger a nested rename pass.
        /// </summary>
        private int mFreezeHandler;
        protected Project mProject;
        protected FormulaDependencies mFormulaDependencies;
        protected IASTParser mParser;
        protected string mID; 

        public Formula(Project project)
        {
            mProject = project;

            // The ID comes from the global generator, so each formula gets a fresh one even when
            // two formulas hold the same text.
            mID = IDGenerator.Instance.GetGlobalID();

            mFormulaDependencies = new FormulaDependencies();

            mParser = GetParser();

            // The formula subscribes to the project's shared dictionary; Dispose detaches it.
            mProject.SyntaxDictionary.Changed += new EventHandler <DictionaryChangedEventaArgs>(SyntaxDictionary_Changed);
            mIsValid = false;
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Dispose object
        /// </summary>
        public void Dispose()
        {
            if (mParser != null)
            {
                mParser.ASTParsingError -= Formula_ASTParsingError;
            }

            if (mProject != null)
            {
                mProject.SyntaxDictionary.Changed -= SyntaxDictionary_Changed;
            }

            mProject = null;
        }

        #endregion

        #region IFormula

        public string ID { get { return mID; } }

        /// <summary>
        /// Event handler
        /// </summary>
        protected EventHandler OnFormulaChangedEvent;
        /// <summary>
        /// Raises if formula changed
        /// </summary>
        public event EventHandler OnFormulaChanged
        {
            add { OnFormulaChangedEvent += value; }
            remove { OnFormulaChangedEvent -= value; }
        }

        protected EventHandler<FormulaParsingErrorEventArgs> OnFormulaParsingErrorEvent;
        /// <summary>
        /// Raises if formula has an error(s) on parsing stage.
        /// </summary>
        public event EventHandler<FormulaParsingErrorEventArgs> OnFormulaParsingError
        {
            add { OnFormulaParsingErrorEvent += value; }
            remove { OnFormulaParsingErrorEvent -= value; }
        }

        protected IAbstractSyntaxTree mAST;

        protected string mAsString="";

        protected bool mIsValid;

        /// <summary>
        /// Parse text formula and construct syntax tree.
        /// If formula can be parsed without errors will raise OnFormulaChanged event.
        /// If formula has error(s) will raise OnFormulaParsingError event.
        /// </summary>
        /// <param name="sFormulaAsText">string in WL language</param>
        /// <returns></returns>
        public virtual bool TryParse(string sFormulaAsText)
        {
            // The text is stored before parsing, so AsString returns the last attempted text even
            // when parsing fails and the previous tree is kept.
            mAsString = sFormulaAsText;
            // The parser is the project's, shared by all its formulas: this formula hears its
            // errors only while it parses its own text.
            mParser.ASTParsingError += new EventHandler<ASTParsingErrorEventArgs>(Formula_ASTParsingError);
            IAbstractSyntaxTree ast  = mParser.Parse(sFormulaAsText);
            mParser.ASTParsingError -= Formula_ASTParsingError;

            if (ast != null)
            {
                mAST = ast;
                mIsValid = true;

                // Dependencies are rebuilt only after a successful parse; on failure the list
                // still describes the last valid tree.
                RefreshDependencies();

                if (OnFormulaChangedEvent != null)
                {
                    try
                    {
                        // The counter is raised while subscribers run so that any dictionary
                        // change they cause does not re-enter SyntaxDictionary_Changed for this
                        // formula.
                        mFreezeHandler++;
                        OnFormulaChangedEvent(this, EventArgs.Empty);
                    }
                    finally
                    {
                        mFreezeHandler--;
                    }
                }

                return true;
            }

            mIsValid = false;
            return false;
        }

        protected void Formula_ASTParsingError(object sender, ASTParsingErrorEventArgs e)
        {
            if (OnFormulaParsingErrorEvent != null)
            {
                // The offending fragment is inclusive at both ends: positions 3 to 5 give a
                // 3-character substring. The span is clipped to the text, so an error just past the
                // end (an unclosed "(") gives an empty term.
                int iStart = Math.Min(e.StartErrorPosition, e.Source.Length);
                int iEnd = Math.Min(e.EndErrorPosition, e.Source.Length - 1);
                OnFormulaParsingErrorEvent(this, new FormulaParsingErrorEventArgs(e.Description, e.StartErrorPosition, e.Source.Substring(iStart, Math.Max(0, iEnd - iStart + 1))));
            }
        }


        /// <summary>
        /// Returns an reference to the abstract syntax tree of the formula
        /// </summary>
        public IAbstractSyntaxTree AbstractSyntaxTree
        {
            get {
                if (mAST == null)
                {
                    // The tree is rebuilt lazily from the stored text only when none exists; an
                    // empty text leaves it null.
                    IASTParser parser = GetParser();

                    if (parser != null && !string.IsNullOrEmpty(mAsString))
                    {
                        mAST = parser.Parse(mAsString);
                    }
                }

                return mAST;
            }
        }

        /// <summary>
        /// Returns the formula text. If formula is not specified or not valid, than empty string will be return.
        /// </summary>
        /// <returns></returns>
        public string AsString()
        {
            return mAsString!=null?mAsString:string.Empty;
        }


        /// <summary>
        /// Is formula text valid
        /// </summary>
        public bool IsValid
        {
            get { return mIsValid; }
        }

        /// <summary>
        /// Get formula's result type
        /// </summary>
        public PlatformValueTypes ResultType
        {
            get {
                if (mAST != null)
                {
                    if (mAST.First != null && mAST.First.SyntaxEntity != null)
                    {
                        return mAST.First.SyntaxEntity.ResultType;
                    }
                }

                // With no tree, or an empty first node, the result type falls back to the default,
                // which is Integer here and can be overridden.
                return GetDefaultResultType();
            }
        }

        protected virtual PlatformValueTypes GetDefaultResultType()
        {
            return PlatformValueTypes.Integer;
        }

        /// <summary>
        /// Return object with modelEntities links and methods of data analisys. Method allows obtain Tema model entities on wich this formula depends.
        /// </summary>
        public IFormulaDependencies Dependencies
        {
            get { return mFormulaDependencies; }
        }

        /// <summary>
        /// Return an interface to "function and indicators" dictionartary.
        /// This dictionary allows register new custom functions and indicators.
        /// </summary>
        /// <returns></returns>
        public ISyntaxDictionary GetDictionary()
        {
            return mProject.SyntaxDictionary;
        }
        #endregion
        #region Private

        private void SyntaxDictionary_Changed(object sender, DictionaryChangedEventaArgs e)
        {
            if (mFreezeHandler > 0)
                return;
            mFreezeHandler++;
            try
            {
                // A null old name means no entity was renamed or removed, so the formula has
                // nothing to update.
                if (e.OldName == null)
                    return;
                // Only formulas that actually reference the changed entity are rewritten;
                // everything else is left alone.
                if (mFormulaDependencies.GetByModelEntityName(e.OldName) == null)
                {
                    //No need in changes.
                    return;
                }

                // An empty new name means the entity was removed. The unchanged text is reparsed
                // so that the tree and dependencies drop the link.
                if (string.IsNullOrEmpty(e.NewName))
                {
                    //re-parse formula if the dependency was revoked
                    TryParse(AsString());
                    return;
                }
                // Replacement works on whole tokens, so renaming "ma" to "ema" changes "ma + ma_2"
                // into "ema + ma_2". The pattern matches the characters of an entity name: latin
                // letters, digits and underscores.
                string asString = msVariableNameWord.Replace(AsString(),
                    (Match match) => { return match.Value.Equals(e.OldName) ? e.NewName : match.Value; }
                    );

                TryParse(asString);
            }
            finally
            {
                mFreezeHandler--;
            }
        }

        /// <summary>
        /// Compiled once and shared by all formulas because the rename handler can run for many
        /// formulas on each dictionary change.
        /// </summary>
        protected static Regex msVariableNameWord = new Regex("[A-Za-z0-9_]+", RegexOptions.Singleline | RegexOptions.Compiled);

        #endregion

        #region internal methods

        internal IASTParser GetParser()
        {
            return mProject.ASTParser;
        }

        private void RefreshDependencies()
        {
            mFormulaDependencies.Clear();

            AddDependenciesByTreeNode(mAST);
        }

        protected void AddDependenciesByTreeNode(IASTNodesContainer container)
        {
            foreach (IASTNode astNode in container)
            {
                // Only nodes tied to named entities or parameters become dependencies; operators
                // and literals still have their leaves visited further down.
                if (astNode.SyntaxEntity.Type == SyntaxEntityTypes.Variable ||
                    astNode.SyntaxEntity.Type == SyntaxEntityTypes.Function)
                {
                    SyntaxEntity syntaxEntity = (SyntaxEntity)astNode.SyntaxEntity;
                    IModelEntity modelEntity = syntaxEntity.AssociatedEntity as IModelEntity;
                    if (modelEntity != null)
                    {
                        EntityTypes? entityType = null;
                        if (modelEntity is IIndicatorDefinition)
                            entityType = EntityTypes.Indicator;
                        else if (modelEntity is IDataSourceDefinition)
                            entityType = EntityTypes.DataSource;
                        else if (modelEntity is IExpressionDefinition)
                            entityType = EntityTypes.Expression;
                        else if (modelEntity is ICustomParameter)
                            entityType = EntityTypes.CustomParameter;

                        if (entityType.HasValue)
                        {
                            // Dependencies are keyed by entity ID, so a second reference under
                            // another term is merged into the existing entry instead of creating a
                            // duplicate.
                            IFormulaDependency dependency = mFormulaDependencies.GetByModelEntityID(modelEntity.ID);
                            if (dependency != null)
                            {
                                ((FormulaDependency)dependency).AddTerm(syntaxEntity.Name);
                            }
                            else
                            {
                                mFormulaDependencies.Add(new FormulaDependency(modelEntity.ID, entityType.Value, modelEntity.Name, syntaxEntity.Name));
                            }
                        }
                    }
                }
                // Recursion goes down every branch, so nested calls still contribute their
                // dependencies.
                if (astNode is IASTNodeWithLeaves)
                {
                    AddDependenciesByTreeNode(((IASTNodeWithLeaves)astNode).Leaves);
                }
            }            
        }
        #endregion
    }
}
