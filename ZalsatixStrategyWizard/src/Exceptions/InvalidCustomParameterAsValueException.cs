/*
 * Declares an internal exception type with only a parameterless constructor, so it carries no
 * message or inner exception.
 */
using System;

namespace Zalsatix.StrategyWizard.Exceptions
{
    class InvalidCustomParameterAsValueException : Exception
    {
        public InvalidCustomParameterAsValueException()
        {
        }
    }
}
