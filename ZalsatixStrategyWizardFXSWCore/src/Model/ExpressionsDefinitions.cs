/*
 * Holds a project's expressions and wraps the base collection's Add and Remove in the project's
 * ExpressionsChanging and ExpressionsChanged calls. The first call can refuse the change; only if
 * it agrees is the collection updated and the second call made. Validate checks every expression
 * and reports each failing one through the error event, so a single call can raise several errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.FXSWCore.Services;

using Zalsatix.StrategyWizard.FXSWCore.Exceptions;
using Zalsatix.StrategyWizard.FXSWCore.Properties;
namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// This class implements all required functions for Expressions Definitions collection
    /// represents collection of expressions
    /// </summary>
    internal class ExpressionsDefinitions : EntityDefinitions, IExpressionsDefinitions
    {
        #region constructors

        public ExpressionsDefinitions(Project project)
            : base(project)
        {

        }

        #endregion

        /// <summary>
        /// Create a new expression instance
        /// </summary>
        /// <returns></returns>
        public IExpressionDefinition Create()
        {
            return new ExpressionDefinition(this);
        }

        /// <summary>
        /// Add entity in collection
        /// </summary>
        /// <param name="entity">expression definition</param>
        /// <returns></returns>
        public bool Add(IExpressionDefinition entity)
        {
            // If ExpressionsChanging returns false, nothing changes and false is returned. The
            // cast throws InvalidCastException for an entity that is not a ModelEntity. A
            // duplicate or blank name makes base.Add throw after the change was approved, and
            // ExpressionsChanged is then not sent.
            if (mProject.ExpressionsChanging(entity, ProjectDataChangeKinds.Adding))
            {
                base.Add((ModelEntity)entity);
                mProject.ExpressionsChanged(entity, ProjectDataChangeKinds.Adding);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Remove entity from collection
        /// </summary>
        /// <param name="entity">expression definition</param>
        /// <returns></returns>
        public bool Remove(IExpressionDefinition entity)
        {
            // base.Remove skips an expression that is not in the collection, yet
            // ExpressionsChanged is still sent and true is returned.
            if (mProject.ExpressionsChanging(entity, ProjectDataChangeKinds.Removing))
            {
                base.Remove((ModelEntity)entity);
                mProject.ExpressionsChanged(entity, ProjectDataChangeKinds.Removing);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Validate collection and all entities of collection
        /// </summary>
        /// <returns>true if validation passed</returns>
        public override bool Validate()
        {
            bool bValidationError = false;

            // Each entry is cast to ExpressionDefinition. The loop does not stop at the first
            // failure: with three expressions of which two fail, two events fire and false is
            // returned.
            foreach (ExpressionDefinition entity in mEntities)
            {
                // The null check on CalculationTimeframe runs before IsDSTimeframe reads its ID.
                if (!entity.Formula.IsValid || entity.CalculationTimeframe == null || 
                    string.IsNullOrEmpty(entity.Name) || !IsDSTimeframe(entity.CalculationTimeframe.ID))
                {
                    bValidationError = true;

                    FireOnValidationError(new ValidationErrorEvArgs(entity, string.Format(Resources.ERR_INVALID_ENTITY_DATA, entity.Name)));
                }
            }

            return !bValidationError;
        }

        /// <summary>
        /// Returns true when any data source's timeframe has this ID, compared case-sensitively.
        /// Sources without a timeframe are skipped, and a project with no data sources fails every
        /// expression.
        /// </summary>
        private bool IsDSTimeframe(string timeFrameID)
        {
            foreach (IDataSourceDefinition dataSource in mProject.DataSources)
            {
                if (dataSource.TimeframeDefinition != null &&
                    timeFrameID.Equals(dataSource.TimeframeDefinition.ID))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
