namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Container of data sources; Create builds one and Add stores it.
    /// </summary>
    public interface IDataSourcesDefinitions : IDefinitions
    {
        /// <summary>
        /// Creates new definition of the data source.
        /// </summary>
        IDataSourceDefinition Create();

        /// <summary>
        /// Adds data source definition
        /// </summary>
        /// <param name="entity">data source definition</param>
        /// <returns>Whether succeeded</returns>
        bool Add(IDataSourceDefinition entity);

        /// <summary>
        /// Removes data source definition.
        /// </summary>
        /// <param name="entity">data source definition</param>
        /// <returns>Whether succeeded</returns>
        bool Remove(IDataSourceDefinition entity);
    }
}
