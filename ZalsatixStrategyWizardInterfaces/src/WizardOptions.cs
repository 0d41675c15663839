namespace Zalsatix.StrategyWizard.Interfaces
{
    //wizard options
    public enum WizardOptions
    {
        /// <summary>
        /// The only option so far; SendEmailMessage actions use this address.
        /// </summary>
        EmailAddress = 0 //email address to be used with SendEmailMessage action, user defined.
    }
}
