/*
 * Binds the ListStepView list machinery to the project's instrument definitions. The base class
 * handles the rows and the add and remove requests, and these overrides send each one to the
 * IInstrumentsDefinitions collection and build an InstrumentEditableListItemView for each row.
 */
using System.Collections;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// View of the Instruments step: one InstrumentEditableListItemView row per instrument.
    /// </summary>
    internal class InstrumentsStepView : ListStepView<IInstrumentDefinition>, IInstrumentsStepView
    {
        private IInstrumentsDefinitions mDefs;

        public InstrumentsStepView(IStrategyProject project, IInstrumentsDefinitions defs)
            : base(project)
        {
            mDefs = defs;
            // Called only after mDefs is set, because Items returns it. The rows exist from
            // construction, so HasErrors works for a step never shown.
            FillItems();
        }

        protected override IEnumerable Items
        {
            get { return mDefs; }
        }

        protected override IInstrumentDefinition CreateItem()
        {
            return mDefs.Create();
        }

        protected override bool AddToModel(IInstrumentDefinition item)
        {
            // A false result means the project vetoed the add, and the base class then adds no
            // row.
            return mDefs.Add(item);
        }

        protected override bool RemoveFromModel(IInstrumentDefinition item)
        {
            return mDefs.Remove(item);
        }

        public override IEditableListItemView CreateItemView(IInstrumentDefinition item)
        {
            return new InstrumentEditableListItemView(mProject, item);
        }
    }
}
