/*
 * Binds the Data sources step to the project's IDataSourcesDefinitions in the same way
 * CustomParametersStepView binds its parameters: the overrides route creating, adding and removing
 * definitions to that collection and build one DatasourceEditableListItemView per definition. It
 * also listens to the project's instrument and timeframe events through OtherData_Changed for as
 * long as the view lives, and detaches in Dispose.
 */
using System;
using System.Collections;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// View of the Data sources step: one DatasourceEditableListItemView row per data source. The
    /// rows fill their instrument and timeframe lists once, so they are rebuilt after the
    /// instruments, timeframes or platform change.
    /// </summary>
    internal class DatasourcesStepView : ListStepView<IDataSourceDefinition>, IDatasourcesStepView
    {
        private IDataSourcesDefinitions mDefs;

        public DatasourcesStepView(IStrategyProject project, IDataSourcesDefinitions defs)
            : base(project)
        {
            mDefs = defs;
            // The same handler serves both events; from here on the project holds a reference to
            // this view until Dispose detaches it.
            mProject.OnInstrumentsChanged += new EventHandler<OnProjectDataChangedEventArgs<IInstrumentDefinition>>(OtherData_Changed);
            mProject.OnTimeframeChanged += new EventHandler<OnProjectDataChangedEventArgs<ITimeframeDefinition>>(OtherData_Changed);
            FillItems();
        }

        protected override IEnumerable Items
        {
            get { return mDefs; }
        }

        protected override IDataSourceDefinition CreateItem()
        {
            return mDefs.Create();
        }

        protected override bool AddToModel(IDataSourceDefinition item)
        {
            return mDefs.Add(item);
        }

        protected override bool RemoveFromModel(IDataSourceDefinition item)
        {
            return mDefs.Remove(item);
        }

        public override IEditableListItemView CreateItemView(IDataSourceDefinition item)
        {
            return new DatasourceEditableListItemView(mProject, item);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing a fresh delegate instance works because delegates compare equal by
                // target and method; without this the project would keep calling a disposed view
                // and keep it alive.
                mProject.OnInstrumentsChanged -= new EventHandler<OnProjectDataChangedEventArgs<IInstrumentDefinition>>(OtherData_Changed);
                mProject.OnTimeframeChanged -= new EventHandler<OnProjectDataChangedEventArgs<ITimeframeDefinition>>(OtherData_Changed);
            }
            base.Dispose(disposing);
        }
    }
}
