using System.Collections.Generic;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Collection of the data sources of a project
    /// </summary>
    internal class DataSourcesDefinitions : EntityDefinitions, IDataSourcesDefinitions
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="project">the project</param>
        public DataSourcesDefinitions(Project project)
            : base(project)
        {
        }

        #region IDataSourcesDefinitions Members

        /// <summary>
        /// Creates a data source
        /// </summary>
        public IDataSourceDefinition Create()
        {
            return new DataSourceDefinition(this);
        }

        /// <summary>
        /// Adds a data source to the project
        /// </summary>
        /// <param name="entity">data source</param>
        /// <returns>TRUE if added, FALSE if the project refused it</returns>
        public bool Add(IDataSourceDefinition entity)
        {
            if (mProject.DataSourcesChanging(entity, ProjectDataChangeKinds.Adding))
            {
                Add((ModelEntity)entity);
                mProject.DataSourcesChanged(entity, ProjectDataChangeKinds.Adding);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes a data source from the project together with the indicators that use it
        /// </summary>
        /// <param name="entity">data source</param>
        /// <returns>TRUE if removed, FALSE if the project refused it</returns>
        public bool Remove(IDataSourceDefinition entity)
        {
            if (mProject.DataSourcesChanging(entity, ProjectDataChangeKinds.Removing))
            {
                Remove((ModelEntity)entity);
                RemoveDependentEntities(entity);
                mProject.DataSourcesChanged(entity, ProjectDataChangeKinds.Removing);
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Removes the data source without asking the project (used by the cascades)
        /// </summary>
        /// <param name="entity">data source</param>
        /// <returns>always TRUE</returns>
        internal bool RemoveEntity(IDataSourceDefinition entity)
        {
            Remove((ModelEntity)entity);
            RemoveDependentEntities(entity);
            Project.DataSourcesChanged(entity, ProjectDataChangeKinds.Removing);
            return true;
        }

        /// <summary>
        /// Removes the indicators that use the data source
        /// </summary>
        private void RemoveDependentEntities(IDataSourceDefinition entity)
        {
            List<IIndicatorDefinition> lstToRemove = new List<IIndicatorDefinition>();
            foreach (IIndicatorDefinition indicator in Project.Indicators)
            {
                if (entity.Equals(indicator.Datasource))
                    lstToRemove.Add(indicator);
            }
            foreach (IIndicatorDefinition indicator in lstToRemove)
            {
                Project.Indicators.RemoveEntity(indicator);
            }
        }
    }
}
