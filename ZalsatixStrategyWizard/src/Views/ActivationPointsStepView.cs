/*
 * Fits the activation points collection into the generic list step. The base class gets the points
 * to show from Items, makes new points through CreateItem, and adds or removes them through the
 * collection, whose bool result reports success. Each point gets its own editable row.
 */
using System.Collections;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// View of the Activation points step: one ActivationPointEditableListItemView row per point.
    /// </summary>
    internal class ActivationPointsStepView : ListStepView<IActivationPointDefinition>, IActivationPointsStepView
    {
        private IActivationPointsDefinitions mDefs;

        public ActivationPointsStepView(IStrategyProject project, IActivationPointsDefinitions defs)
            : base(project)
        {
            mDefs = defs;
            // mDefs is assigned before FillItems runs, since Items returns mDefs and would be null
            // before that.
            FillItems();
        }

        protected override IEnumerable Items
        {
            get { return mDefs; }
        }

        protected override IActivationPointDefinition CreateItem()
        {
            return mDefs.Create();
        }

        protected override bool AddToModel(IActivationPointDefinition item)
        {
            return mDefs.Add(item);
        }

        /// <summary>
        /// The step controller asks the user before the removal goes ahead.
        /// </summary>
        protected override bool RemoveFromModel(IActivationPointDefinition item)
        {
            return mDefs.Remove(item);
        }

        public override IEditableListItemView CreateItemView(IActivationPointDefinition item)
        {
            // Rows are always created editable, through the constructor that passes readOnlyMode
            // false.
            return new ActivationPointEditableListItemView(mProject, item);
        }
    }
}
