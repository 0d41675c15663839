namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represents platform instrument definition
    /// </summary>
    public interface IPlatformInstrument
    {
        /// <summary>
        /// instrument ID
        /// </summary>
        string ID
        {
            // Matched against IInstrumentDefinition.PlatformInstrumentID.
            get;
        }

        /// <summary>
        /// instrument name
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// description
        /// </summary>
        string Description
        {
            // Description text for the instrument.
            get;
        }
    }
}
