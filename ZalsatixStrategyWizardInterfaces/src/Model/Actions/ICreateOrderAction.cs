/*
 * Extends IAction with the instrument an order is placed on and its buy or sell side; both are
 * settable.
 */
namespace Zalsatix.StrategyWizard.Interfaces.Model.Actions
{
    public interface ICreateOrderAction : IAction
    {
        /// <summary>
        /// associated instrument
        /// </summary>
        IInstrumentDefinition Instrument
        {
            get;
            set;
        }

        /// <summary>
        /// Order side.
        /// </summary>
        OrderSides OrderSide
        {
            get;
            set;
        }
    }
}
