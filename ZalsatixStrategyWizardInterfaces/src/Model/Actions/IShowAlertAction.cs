namespace Zalsatix.StrategyWizard.Interfaces.Model.Actions
{
    /// <summary>
    /// This interface describes action, which is performed on strategy event - showing the message box.
    /// </summary>
    public interface IShowAlertAction : IAction
    {
        /// <summary>
        /// Shown in the alert; AllowUserToStop lets the user halt the strategy from it.
        /// </summary>
        string Message
        {
            get;
            set;
        }

        bool AllowUserToStop
        {
            get;
            set;
        }

        /// <summary>
        /// The instrument the alert refers to.
        /// </summary>
        IInstrumentDefinition Instrument
        {
            get;
            set;
        }
    }
}
