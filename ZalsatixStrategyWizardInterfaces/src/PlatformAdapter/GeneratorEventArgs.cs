/*
 * Carries one message from a code generator's Error, Warning or Info event; the text is set at
 * construction and read-only.
 */
using System;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    public class GeneratorEventArgs : EventArgs
    {
        private string mMessage;

        public GeneratorEventArgs(string sMessage)
        {
            mMessage = sMessage;
        }

        public string Message
        {
            get
            {
                return mMessage;
            }
        }
    }
}
