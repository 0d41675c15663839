namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// Code generation results.
    /// </summary>
    public enum CodeGenerationResults
    {
        /// <summary>
        /// GeneratedWithWarnings means output was written but Warning events fired.
        /// </summary>
        OK = 0,
        GeneratedWithWarnings = 1,
        Failed = 2
    }
}
