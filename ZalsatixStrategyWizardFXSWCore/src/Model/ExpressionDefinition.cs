/*
 * Models a named expression made of one numerical-or-logical formula and an optional calculation
 * timeframe, and reports its edits to the owning project. Formula edits and name changes arrive
 * through event handlers wired in the constructor, and each handler talks to the project only
 * while the entity belongs to it. Renames and timeframe changes first ask ExpressionsChanging,
 * which can veto them; formula edits are only reported afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.FXSWCore.Utils;


namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    internal class ExpressionDefinition : ModelEntity, IExpressionDefinition
    {
        private INumericalOrLogicalFormula mFormula;
        private ITimeframeDefinition mCalculationTimeframe;

        /// <summary>
        /// Used when the ID is already known; the chained constructor attaches the name handlers.
        /// </summary>
        public ExpressionDefinition(EntityDefinitions parent, string sId)
            : this(parent)
        {
            mID = sId;
        }

        public ExpressionDefinition(EntityDefinitions parent)
            : base(parent)
        {
            // The cast reaches the formula's change event, so a factory result that is not a
            // Formula would throw InvalidCastException here.
            mFormula = FormulasConstructor.Instance.CreateNumericalOrLogicalFormula(parent.Project);
            ((Formula)mFormula).OnFormulaChanged += new EventHandler(ExpressionDefinition_OnFormulaChanged);
            OnNameChanging += new EventHandler<CancelableEventEventArgs>(ExpressionDefinition_OnNameChanging);
            OnNameChanged += new EventHandler(ExpressionDefinition_OnNameChanged);
        }

        void ExpressionDefinition_OnNameChanged(object sender, EventArgs e)
        {
            // Reported with the NameChanging kind, matching the kind used when permission was
            // asked in the changing handler.
            if (IsInProject())
                Parent.Project.ExpressionsChanged(this, ProjectDataChangeKinds.NameChanging);
        }

        void ExpressionDefinition_OnFormulaChanged(object sender, EventArgs e)
        {
            if (IsInProject())
                Parent.Project.ExpressionsChanged(this, ProjectDataChangeKinds.Modifying);
        }

        void ExpressionDefinition_OnNameChanging(object sender, CancelableEventEventArgs e)
        {
            // Cancel takes the inverse of the project's answer, so a refusal blocks the rename.
            if (IsInProject())
                e.Cancel = !Parent.Project.ExpressionsChanging(this, ProjectDataChangeKinds.NameChanging);
        }

        /// <summary>
        /// Gets the formula
        /// </summary>
        public INumericalOrLogicalFormula Formula
        {
            get { return mFormula; }
        }

        protected override string GetBaseNameForGenerate()
        {
            return "expr";
        }

        public ITimeframeDefinition CalculationTimeframe
        {
            set
            {
                // Assigning the same timeframe again raises no project events.
                if (mCalculationTimeframe == value)
                    return;
                // Outside a project the change is applied without asking; inside, a false answer
                // leaves the old timeframe.
                if (!IsInProject() || Parent.Project.ExpressionsChanging(this, ProjectDataChangeKinds.Modifying))
                {
                    mCalculationTimeframe = value;
                    // A generated name is rebuilt after the new timeframe is stored; a name set by
                    // hand is kept.
                    if (mIsNameGenerated)
                    {
                        GenerateName();
                    }
                    if (IsInProject())
                        Parent.Project.ExpressionsChanged(this, ProjectDataChangeKinds.Modifying);
                }
            }
            get
            {
                return mCalculationTimeframe;
            }
        }
    }
}
