namespace Zalsatix.StrategyWizard.Interfaces
{
    /// <summary>
    /// Connection parameters types
    /// </summary>
    public enum ConnectionParatemersTypes
    {
        /// <summary>
        /// Chooses which fields of ConnectionParametersRequiredEventArgs a handler must fill.
        /// </summary>
        UsernameAndPassword = 0,//login and password
        SessionAndPIN = 1//session ID and PIN
    }
}
