namespace Zalsatix.StrategyWizard.Interfaces.Model.Actions
{
    /// <summary>
    /// Describes an action, which is performed when some event occurs - sends email message to user's email address.
    /// </summary>
    public interface ISendEmailAction : IAction
    {
        /// <summary>
        /// Sent to the address held in the EmailAddress wizard option.
        /// </summary>
        string Message
        {
            get;
            set;
        }

        string Subject
        {
            get;
            set;
        }
    }
}
