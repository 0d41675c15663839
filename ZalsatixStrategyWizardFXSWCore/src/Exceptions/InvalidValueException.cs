/*
 * Exception whose message is the readable text given to its constructor.
 */
using System;

namespace Zalsatix.StrategyWizard.FXSWCore.Exceptions
{
    public class InvalidValueException : Exception
    {
        public InvalidValueException(string sReadableMessage)
            : base(sReadableMessage)
        {
        }
    }
}
