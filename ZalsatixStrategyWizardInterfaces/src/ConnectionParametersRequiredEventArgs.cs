using System;

namespace Zalsatix.StrategyWizard.Interfaces
{
    /// <summary>
    /// This event is used to request connection parameters by Platform Adapter
    /// </summary>
    public class ConnectionParametersRequiredEventArgs : EventArgs
    {
        #region construction
        /// <summary>
        /// Tells the handler which pair of fields to fill in; it can also be changed by the
        /// handler.
        /// </summary>
        private ConnectionParatemersTypes mRequiredParametersType;
        private string mUsername;
        private string mPassword;
        private string mDatabase;
        private string mSession;
        private string mPIN;

        //Constructor.
        //requiredParametersType - the type of connection parameters required
        public ConnectionParametersRequiredEventArgs(ConnectionParatemersTypes requiredParametersType)
        {
            mRequiredParametersType = requiredParametersType;

            // All answer fields start as null, so a field still null after the event was not
            // supplied by any handler.
            mUsername = null;
            mPassword = null;
            mDatabase = null;
            mSession = null;
            mPIN = null;
        }
        #endregion construction

        #region properties
        //the type of connection parameters required
        public ConnectionParatemersTypes RequiredParametersType
        {
            get
            {
                return mRequiredParametersType;
            }
            // Settable so a handler can report that it supplied a different kind of credentials
            // than asked for.
            set
            {
                mRequiredParametersType = value;
            }
        }

        //user name, should filled by event handler
        public string Username
        {
            get
            {
                return mUsername;
            }
            // The handler writes the answers here; the adapter reads them after the event returns.
            set
            {
                mUsername = value;
            }

        }

        //password, should filled by event handler
        public string Password
        {
            get
            {
                return mPassword;
            }
            // Kept as a plain string for as long as this object lives.
            set
            {
                mPassword = value;
            }
        }

        //database name, should filled by event handler
        public string Database
        {
            get
            {
                return mDatabase;
            }
            set
            {
                mDatabase = value;
            }
        }

        //session number, should filled by event handler
        public string Session
        {
            get
            {
                return mSession;
            }
            // Used together with PIN when the requested type is SessionAndPIN.
            set
            {
                mSession = value;
            }
        }

        //PIN code, should filled by event handler
        public string PIN
        {
            get
            {
                return mPIN;
            }
            set
            {
                mPIN = value;
            }
        }
        #endregion properties
    }
}
