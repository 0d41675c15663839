/*
 * Event data that pairs a command value with an untyped payload. Both are set once in the
 * constructor and can only be read afterwards.
 */
using System;

namespace Zalsatix.StrategyWizard.Interfaces
{
    class ViewCommandEventArgs<TViewCommandsEnum> : EventArgs
    {
        private TViewCommandsEnum mCommand;
        private object mCommandData;

        public ViewCommandEventArgs(TViewCommandsEnum command, object commandData)
        {
            mCommandData = commandData;
            mCommand = command;
        }

        public TViewCommandsEnum Command
        {
            get
            {
                return mCommand;
            }
        }

        /// <summary>
        /// The payload is untyped, so receivers must cast it to whatever the given command carries.
        /// </summary>
        public object CommandData
        {
            get
            {
                return mCommandData;
            }
        }
    }
}
