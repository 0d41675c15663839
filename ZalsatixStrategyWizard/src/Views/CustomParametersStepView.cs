/*
 * Binds the Custom parameters step to the project's ICustomParameters collection. The overrides
 * route creating, adding and removing parameters to that collection, and CreateItemView builds one
 * CustomParameterEditableListItemView per parameter.
 */
using System.Collections;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// View of the Custom parameters step: one CustomParameterEditableListItemView row per
    /// parameter.
    /// </summary>
    internal class CustomParametersStepView : ListStepView<ICustomParameter>, ICustomParametersStepView
    {
        private ICustomParameters mDefs;

        public CustomParametersStepView(IStrategyProject project, ICustomParameters defs)
            : base(project)
        {
            mDefs = defs;
            // mDefs is assigned before FillItems because every override in this class reads it.
            FillItems();
        }

        protected override IEnumerable Items
        {
            get { return mDefs; }
        }

        protected override ICustomParameter CreateItem()
        {
            return mDefs.Create();
        }

        protected override bool AddToModel(ICustomParameter item)
        {
            // The collection's answer is passed back unchanged; this class adds no checks of its
            // own.
            return mDefs.Add(item);
        }

        protected override bool RemoveFromModel(ICustomParameter item)
        {
            return mDefs.Remove(item);
        }

        public override IEditableListItemView CreateItemView(ICustomParameter item)
        {
            return new CustomParameterEditableListItemView(mProject, item);
        }
    }
}
