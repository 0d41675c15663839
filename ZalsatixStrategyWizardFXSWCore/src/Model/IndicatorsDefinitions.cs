using System.Linq;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Collection of IndicatorsDefinitions of a project
    /// </summary>
    internal class IndicatorsDefinitions : EntityDefinitions, IIndicatorsDefinitions
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="project">the project</param>
        public IndicatorsDefinitions(Project project)
            : base(project)
        {
        }

        #region IIndicatorsDefinitions Members

        /// <summary>
        /// Create IndicatorDefinition
        /// </summary>
        /// <returns>a new IndicatorDefinition</returns>
        public IIndicatorDefinition Create()
        {
            return new IndicatorDefinition(this);
        }
        
        /// <summary>
        /// Add a new IndicatorDefinition to the project
        /// </summary>
        /// <param name="entity">a new IndicatorDefinition</param>
        /// <returns>TRUE if the IndicatorDefinition was added successfully, FALSE otherwise</returns>
        public bool Add(IIndicatorDefinition entity)
        {
            // The project can veto the add; only when it agrees is the entity stored and the
            // change announced.
            if (mProject.IndicatorsChanging(entity, Interfaces.ProjectDataChangeKinds.Adding))
            {
                // The cast selects the base-class overload; without it this call would recurse
                // into this method.
                Add((ModelEntity)entity);
                mProject.IndicatorsChanged(entity, Interfaces.ProjectDataChangeKinds.Adding);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Remove the entity from the project
        /// </summary>
        /// <param name="entity">the entity to remove</param>
        /// <returns>TRUE if the entity was removed successfully and FALSE otherwise</returns>
        public bool Remove(IIndicatorDefinition entity)
        {
            // Same veto as Add: a refused removal leaves the collection and listeners untouched.
            if (mProject.IndicatorsChanging(entity, Interfaces.ProjectDataChangeKinds.Removing))
            {
                Remove((ModelEntity)entity);
                // Runs after the entity leaves the collection and before listeners hear of the
                // removal.
                RemoveDependencies();
                mProject.IndicatorsChanged(entity, Interfaces.ProjectDataChangeKinds.Removing);
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Validate the model.
        /// </summary>
        /// <returns>TRUE if the validation is successfully passed and FALSE otherwise</returns>
        public override bool Validate()
        {
            bool isErrors = false;
            // Without an adapter for the project's target platform no indicator can be checked, so
            // validation fails without raising any per-entity error.
            IPlatformAdapter pa = Project.Wizard.AvailablePlatforms.GetByID(Project.TargetPlatformID);
            if (pa == null)
                return false;

            // Every entity is checked even after a failure, so each invalid one raises its own
            // error event.
            foreach (var entity in mEntities)
            {
                var item = (IIndicatorDefinition)entity;
                // The null checks come first, so ValidateFor is only called with a configuration,
                // an indicator and a data source present.
                if ((item.Datasource == null) || (item.PlatformIndicatorConfiguration == null) 
                    || (item.PlatformIndicatorConfiguration.Indicator == null) || (!item.PlatformIndicatorConfiguration.ValidateFor(item.Datasource)))
                {
                    isErrors = true;
                    FireOnValidationError(new ValidationErrorEvArgs(entity, string.Format(Properties.Resources.ERR_INVALID_ENTITY_DATA, entity.Name)));
                }
                // A null configuration fails both checks, so such an entity raises two errors.
                if ((item.PlatformIndicatorConfiguration == null) || (!(item.PlatformIndicatorConfiguration.Validate())))
                {
                    isErrors = true;
                    FireOnValidationError(new ValidationErrorEvArgs(entity, string.Format(Properties.Resources.ERR_INVALID_ENTITY_DATA, entity.Name)));
                }
            }
            return !isErrors;
        }

        /// <summary>
        /// Remove the entity from the project
        /// </summary>
        /// <param name="entity">an indicator to remove</param>
        /// <returns>always TRUE</returns>
        internal bool RemoveEntity(IIndicatorDefinition entity)
        {
            Remove((ModelEntity)entity);
            Project.IndicatorsChanged(entity, Interfaces.ProjectDataChangeKinds.Removing);
            return true;
        }

        private void RemoveDependencies()
        {
        }
    }
}
