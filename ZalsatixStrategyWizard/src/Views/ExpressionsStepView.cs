/*
 * Binds the ListStepView list machinery to the project's expression definitions. The base class
 * handles the rows and the add and remove requests, and these overrides send each one to the
 * IExpressionsDefinitions collection and build an ExpressionEditableListItemView for each row.
 */
using System.Collections;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// View of the Expressions step: one ExpressionEditableListItemView row per expression.
    /// </summary>
    internal class ExpressionsStepView : ListStepView<IExpressionDefinition>, IExpressionsStepView
    {
        private IExpressionsDefinitions mDefs;

        public ExpressionsStepView(IStrategyProject project, IExpressionsDefinitions defs)
            : base(project)
        {
            mDefs = defs;
            // Filled here, not in the base constructor, because Items reads mDefs, which is set
            // only on the line above. This builds the rows before the step is first shown.
            FillItems();
        }

        protected override IEnumerable Items
        {
            get { return mDefs; }
        }

        protected override IExpressionDefinition CreateItem()
        {
            // The new definition is not in the collection yet; AddToModel decides whether it
            // joins.
            return mDefs.Create();
        }

        protected override bool AddToModel(IExpressionDefinition item)
        {
            return mDefs.Add(item);
        }

        protected override bool RemoveFromModel(IExpressionDefinition item)
        {
            return mDefs.Remove(item);
        }

        public override IEditableListItemView CreateItemView(IExpressionDefinition item)
        {
            return new ExpressionEditableListItemView(mProject, item);
        }
    }
}
