/*
 * Binds the ListStepView list machinery to the project's indicator definitions. The base class
 * handles the rows and the add and remove requests, and these overrides send each one to the
 * IIndicatorsDefinitions collection and build an IndicatorEditableListItemView for each row.
 */
using System.Collections;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// View of the Indicators step: one IndicatorEditableListItemView row per indicator.
    /// </summary>
    internal class IndicatorsStepView : ListStepView<IIndicatorDefinition>, IIndicatorsStepView
    {
        private IIndicatorsDefinitions mDefs;

        public IndicatorsStepView(IStrategyProject project, IIndicatorsDefinitions defs)
            : base(project)
        {
            mDefs = defs;
            // Called after mDefs is set, because Items reads it. This gives HasErrors rows to
            // check before the step is shown.
            FillItems();
        }

        protected override IEnumerable Items
        {
            get { return mDefs; }
        }

        protected override IIndicatorDefinition CreateItem()
        {
            return mDefs.Create();
        }

        protected override bool AddToModel(IIndicatorDefinition item)
        {
            return mDefs.Add(item);
        }

        protected override bool RemoveFromModel(IIndicatorDefinition item)
        {
            // A false result leaves the row in place.
            return mDefs.Remove(item);
        }

        public override IEditableListItemView CreateItemView(IIndicatorDefinition item)
        {
            return new IndicatorEditableListItemView(mProject, item);
        }
    }
}
