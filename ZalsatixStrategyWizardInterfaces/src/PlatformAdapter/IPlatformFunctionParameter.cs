namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represents function parameter
    /// </summary>
    public interface IPlatformFunctionParameter
    {
        /// <summary>
        /// parameter's  identifier
        /// </summary>
        string ID
        {
            // Stable identifier used for lookups.
            get;
        }

        /// <summary>
        /// parameter name
        /// </summary>
        string Name
        {
            // Display name.
            get;
        }

        /// <summary>
        /// parameter description
        /// </summary>
        string Description
        {
            get;
        }

        /// <summary>
        /// parameter type
        /// </summary>
        PlatformValueTypes ParameterType
        {
            // The type the argument must have.
            get;
        }
    }
}
