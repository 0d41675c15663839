namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Container for defined custom parameters
    /// </summary>
    public interface ICustomParameters : IDefinitions
    {
        /// <summary>
        /// Creates new definition of the custom parameter
        /// </summary>
        /// <returns>New custom parameter definition</returns>
        ICustomParameter Create();

        /// <summary>
        /// Adds cyustom parameter definition to the container
        /// </summary>
        /// <param name="entity">custom paramater definition</param>
        /// <returns>succeeded or not</returns>
        bool Add(ICustomParameter entity);

        /// <summary>
        /// Removes custom parameter definition from the container.
        /// </summary>
        /// <param name="entity">custom parameter definition</param>
        /// <returns>succeded or not</returns>
        bool Remove(ICustomParameter entity);
    }
}
