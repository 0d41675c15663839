using System;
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
            // The rows list the target platform's instruments.
            mProject.OnTargetPlatformChanged += new EventHandler<OnProjectDataChangedEventArgs<string>>(OtherData_Changed);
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

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mProject.OnTargetPlatformChanged -= new EventHandler<OnProjectDataChangedEventArgs<string>>(OtherData_Changed);
            }
            base.Dispose(disposing);
        }
    }
}
