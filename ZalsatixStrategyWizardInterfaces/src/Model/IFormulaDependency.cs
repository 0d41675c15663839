namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// represents the dependency of the formula and the model entity
    /// </summary>
    public interface IFormulaDependency
    {
        /// <summary>
        /// entity id
        /// </summary>
        string EntityID
        {
            // Match dependencies by ID; the name can change on rename.
            get;
        }

        /// <summary>
        /// entity type
        /// </summary>
        EntityTypes EntityType
        {
            get;
        }

        /// <summary>
        /// entity name
        /// </summary>
        string EntityName
        {
            // Name the entity had, which lets a missing entity be reported by name.
            get;
        }
    }
}
