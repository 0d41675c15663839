using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Collection of the activation points of a project
    /// </summary>
    internal class ActivationPointsDefinitions : EntityDefinitions, IActivationPointsDefinitions
    {
        #region constructors

        public ActivationPointsDefinitions(Project project)
            : base(project)
        {
        }

        #endregion

        /// <summary>
        /// Create a new activation point
        /// </summary>
        public IActivationPointDefinition Create()
        {
            return new ActivationPointDefinition(this);
        }

        /// <summary>
        /// Add an activation point to the project
        /// </summary>
        /// <param name="entity">activation point</param>
        public bool Add(IActivationPointDefinition entity)
        {
            if (mProject.ActivationPointsChanging(entity, ProjectDataChangeKinds.Adding))
            {
                base.Add((ModelEntity)entity);
                mProject.ActivationPointsChanged(entity, ProjectDataChangeKinds.Adding);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Remove an activation point from the project
        /// </summary>
        /// <param name="entity">activation point</param>
        public bool Remove(IActivationPointDefinition entity)
        {
            if (mProject.ActivationPointsChanging(entity, ProjectDataChangeKinds.Removing))
            {
                base.Remove((ModelEntity)entity);
                mProject.ActivationPointsChanged(entity, ProjectDataChangeKinds.Removing);

                return true;
            }

            return false;
        }
    }
}
