using System;
using System.Collections.Generic;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Collection of the timeframes of a project
    /// </summary>
    internal class TimeframesDefinitions : EntityDefinitions, ITimeframesDefinitions
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="project">the project</param>
        public TimeframesDefinitions(Project project)
            : base(project)
        {
        }
        #endregion

        #region ITimeframesDefinitions interface methods
        /// <summary>
        /// Creates a timeframe that can be set to a data source or added to the project
        /// </summary>
        public ITimeframeDefinition Create()
        {
            return new TimeframeDefinition(this);
        }

        /// <summary>
        /// Adds a timeframe to the project
        /// </summary>
        /// <param name="entity">timeframe</param>
        public bool Add(ITimeframeDefinition entity)
        {
            if (mProject.TimeframesChanging(entity, ProjectDataChangeKinds.Adding))
            {
                base.Add((ModelEntity)entity);
                mProject.TimeframesChanged(entity, ProjectDataChangeKinds.Adding);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Removes a timeframe from the project together with the data sources and expressions
        /// that use it
        /// </summary>
        /// <param name="entity">timeframe</param>
        public bool Remove(ITimeframeDefinition entity)
        {
            if (mProject.TimeframesChanging(entity, ProjectDataChangeKinds.Removing))
            {
                base.Remove((ModelEntity)entity);
                RemoveDependentEntities((TimeframeDefinition)entity);
                mProject.TimeframesChanged(entity, ProjectDataChangeKinds.Removing);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// ID of the timeframe the user selects when the strategy runs
        /// </summary>
        public String SELECTED_BY_USER_TIMEFRAME_ID { get { return "?"; } }

        /// <summary>
        /// ID of the current context timeframe
        /// </summary>
        public String CURRENT_CONTEXT_TIMEFRAME_ID
        {
            get
            {
                return new Guid().ToString();
            }
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Removes the data sources and expressions that use the removed timeframe
        /// </summary>
        /// <param name="tf">removed timeframe</param>
        private void RemoveDependentEntities(TimeframeDefinition tf)
        {
            List<IDataSourceDefinition> lstToRemove = new List<IDataSourceDefinition>();
            foreach (IDataSourceDefinition ds in Project.DataSources)
            {
                if (tf.Equals(ds.TimeframeDefinition))
                    lstToRemove.Add(ds);
            }
            foreach (IDataSourceDefinition ds in lstToRemove)
            {
                Project.DataSources.RemoveEntity(ds);
            }

            List<IExpressionDefinition> lstExpressions = new List<IExpressionDefinition>();
            foreach (IExpressionDefinition expr in Project.Expressions)
            {
                if (tf.Equals(expr.CalculationTimeframe))
                    lstExpressions.Add(expr);
            }
            foreach (IExpressionDefinition expr in lstExpressions)
            {
                Project.Expressions.Remove(expr);
            }
        }
        #endregion
    }
}
