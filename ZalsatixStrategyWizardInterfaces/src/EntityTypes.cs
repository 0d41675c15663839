namespace Zalsatix.StrategyWizard.Interfaces
{
    /// <summary>
    /// Usted to identify the type of the entity in the project
    /// </summary>
    public enum EntityTypes
    {
        /// <summary>
        /// Explicit values keep the entity type of a stored formula dependency stable.
        /// </summary>
        Instrument = 0,
        Timeframe = 1,
        DataSource = 2,
        CustomParameter = 3,
        Indicator = 4,
        Expression = 5,
        /// <summary>
        /// Activation points are project entities too and can appear as dependencies.
        /// </summary>
        ActivationPoint = 6
    }
}
