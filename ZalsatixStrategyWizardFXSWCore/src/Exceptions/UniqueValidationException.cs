using System;

namespace Zalsatix.StrategyWizard.FXSWCore.Exceptions
{
    /// <summary>
    /// Thrown when an entity is renamed to a name that its collection already holds
    /// </summary>
    public class UniqueValidationException : Exception
    {
        public UniqueValidationException() : base()
        {
        }
    }
}
