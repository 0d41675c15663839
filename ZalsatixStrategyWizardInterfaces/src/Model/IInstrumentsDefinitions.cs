/*
 * Instrument container with Create, Add and Remove, plus identifier properties for the
 * user-selected instrument and the current context instrument.
 */
namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// container for instruments.
    /// </summary>
    public interface IInstrumentsDefinitions : IDefinitions
    {
        string SELECTED_BY_USER_INSTRUMENT_ID
        {
            get;
        }

        string CURRENT_CONTEXT_INSTRUMENT_ID
        {
            get;
        }

        IInstrumentDefinition Create();

        bool Add(IInstrumentDefinition entity);

        bool Remove(IInstrumentDefinition entity);
    }
}
