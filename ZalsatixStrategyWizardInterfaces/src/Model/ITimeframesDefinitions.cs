namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Container of timeframes.
    /// </summary>
    public interface ITimeframesDefinitions : IDefinitions
    {
        /// <summary>
        /// Identifier for user's selected timeframe.
        /// </summary>
        string SELECTED_BY_USER_TIMEFRAME_ID
        {
            // Reserved ID meaning the timeframe the user picks when the strategy runs.
            get;
        }

        /// <summary>
        /// Identifier for current context timeframe.
        /// </summary>
        string CURRENT_CONTEXT_TIMEFRAME_ID
        {
            // Reserved ID meaning the platform's current timeframe; depends on the
            // HasCurrentTimeframeContext capability.
            get;
        }

        /// <summary>
        /// Creates new timeframe definition.
        /// </summary>
        /// <returns>New instance of the timeframe description.</returns>
        ITimeframeDefinition Create();

        /// <summary>
        /// Adds timeframe description to the container.
        /// </summary>
        /// <param name="entity">Timeframe description.</param>
        /// <returns>whether succeded</returns>
        bool Add(ITimeframeDefinition entity);

        /// <summary>
        /// Removes timeframe description from the container.
        /// </summary>
        /// <param name="entity">timeframe description</param>
        /// <returns>whether succeded</returns>
        bool Remove(ITimeframeDefinition entity);
    }
}
