namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Container with defined ActivationPoints
    /// </summary>
    public interface IActivationPointsDefinitions : IDefinitions
    {
        /// <summary>
        /// Constructs definition ActivationPoint definition
        /// </summary>
        /// <returns>New definition</returns>
        IActivationPointDefinition Create();

        /// <summary>
        /// Adds activation point to the container
        /// </summary>
        /// <param name="entity">activation point definition</param>
        /// <returns>succeded or not</returns>
        bool Add(IActivationPointDefinition entity);

        /// <summary>
        /// Removes activation point from the container
        /// </summary>
        /// <param name="entity">activation point definition</param>
        bool Remove(IActivationPointDefinition entity);
    }
}
