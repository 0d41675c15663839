namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// instrument definition, which unites platform adapter specific instruments
    /// </summary>
    public interface IInstrumentDefinition : IModelEntity
    {
        /// <summary>
        /// platform adapter ID
        /// </summary>
        string PlatformInstrumentID
        {
            // Identifier of the matching instrument in the target platform.
            get;
            set;
        }
    }
}
