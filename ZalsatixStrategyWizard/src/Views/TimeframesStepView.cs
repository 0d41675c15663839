/*
 * Binds the generic list step to the project's timeframe collection. Items, CreateItem, AddToModel
 * and RemoveFromModel all pass straight through to that collection, and each item is shown in a
 * TimeframeEditableListItemView.
 */
using System.Collections;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// View of the Timeframes step: one TimeframeEditableListItemView row per timeframe.
    /// </summary>
    internal class TimeframesStepView : ListStepView<ITimeframeDefinition>, ITimeframesStepView
    {
        private ITimeframesDefinitions mDefs;

        public TimeframesStepView(IStrategyProject project, ITimeframesDefinitions defs)
            : base(project)
        {
            // Assigned before FillItems so that anything read through Items during filling sees
            // the collection and not null.
            mDefs = defs;
            FillItems();
        }

        protected override IEnumerable Items
        {
            get { return mDefs; }
        }

        protected override ITimeframeDefinition CreateItem()
        {
            return mDefs.Create();
        }

        protected override bool AddToModel(ITimeframeDefinition item)
        {
            // Returns the collection's own result, so a refused add reaches the caller as false.
            return mDefs.Add(item);
        }

        protected override bool RemoveFromModel(ITimeframeDefinition item)
        {
            // Likewise passes back the collection's result for a removal.
            return mDefs.Remove(item);
        }

        public override IEditableListItemView CreateItemView(ITimeframeDefinition item)
        {
            return new TimeframeEditableListItemView(mProject, item);
        }
    }
}
