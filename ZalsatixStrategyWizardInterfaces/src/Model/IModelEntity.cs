namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Model entity, which can be used in the formulas
    /// </summary>
    public interface IModelEntity
    {
        /// <summary>
        /// unique identifier
        /// </summary>
        string ID
        {
            // Stable across renames, so references should use the ID rather than Name.
            get;
        }

        /// <summary>
        /// name
        /// </summary>
        string Name
        {
            get;
            // User-editable; name lookups can fail after a rename.
            set;
        }
    }
}
