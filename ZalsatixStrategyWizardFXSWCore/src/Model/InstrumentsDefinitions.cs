using System;
using System.Collections.Generic;
using System.Linq;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    class InstrumentsDefinitions : EntityDefinitions, IInstrumentsDefinitions
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="project"></param>
        public InstrumentsDefinitions(Project project)
            : base(project)
        {
        }
        #endregion
        #region IInstrumentsDefinitions interface methods
        /// <summary>
        /// Creates an instance of instrument entity that can be used either for
        /// setting DatasourceDefinition or for adding to the project
        /// </summary>
        public IInstrumentDefinition Create()
        {
            return new InstrumentDefinition(this);
        }
        /// <summary>
        /// Adds a new instrument to the list of instruments wizard can use
        /// </summary>
        /// <param name="entity">Instrument</param>
        public bool Add(IInstrumentDefinition entity)
        {
            // A false result from InstrumentsChanging vetoes the add, and Add then returns false
            // without changing anything.
            if (mProject.InstrumentsChanging(entity, ProjectDataChangeKinds.Adding))
            {
                base.Add((ModelEntity)entity);
                mProject.InstrumentsChanged(entity, ProjectDataChangeKinds.Adding);
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Removes an instrument from the list of instruments wizard can use
        /// </summary>
        /// <param name="entity">Instrument</param>
        public bool Remove(IInstrumentDefinition entity)
        {
            if (mProject.InstrumentsChanging(entity, ProjectDataChangeKinds.Removing))
            {
                // The instrument is removed first and its dependent data sources afterwards,
                // before the Changed notification, so listeners see a consistent project.
                base.Remove((ModelEntity)entity);
                RemoveDependentEntities((InstrumentDefinition)entity);
                mProject.InstrumentsChanged(entity, ProjectDataChangeKinds.Removing);
                return true;
            }
            else
                return false;

        }
        /// <summary>
        /// Returns ID of the user selected instrument from this project
        /// if there are multiple instruments in project definitions and DataSourceDefinition
        /// has flag UserSelected is set to true. If there is only single instrument
        /// in a project and it is user selected then current context instrument should
        /// be returned
        /// </summary>
        public String SELECTED_BY_USER_INSTRUMENT_ID { get { return "?"; } }
        /// <summary>
        /// Returns ID of current instrument. User selected instrucment is returned only if
        /// there are multiple instruments user can use or there is only one instrument with
        /// isUserSelected flag
        /// </summary>
        public String CURRENT_CONTEXT_INSTRUMENT_ID
        {
            get
            {
                // A default Guid is all zeros and always yields the same string.
                return new Guid().ToString();
            }
        }
        #endregion
        #region Implementation
        /// <summary>
        /// Removes all entities that depends on this one. This method is called
        /// when instrument is deleted from the project. Method removes
        /// datasources that use this instrument and bounded with it in
        /// DatasourceDefinition
        /// </summary>
        /// <param name="ins">Instance of instrument definition that will be removed from colelction</param>
        private void RemoveDependentEntities(InstrumentDefinition ins)
        {
            // Matches are collected first, because removing data sources while enumerating the
            // collection would invalidate the enumeration.
            List<IDataSourceDefinition> lstToRemove = new List<IDataSourceDefinition>();
            foreach (IDataSourceDefinition ds in Project.DataSources)
            {
                if (ins.Equals(ds.InstrumentDefinition))
                {
                    lstToRemove.Add(ds);
                }
            }
            // Удаляем датасорсы
            foreach (IDataSourceDefinition ds in lstToRemove)
            {
                Project.DataSources.RemoveEntity(ds);
            }
        }
        #endregion
    }
}
