using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
    /// <summary>
    /// One parameter of an embedded function: identifier, name, description and type, fixed at creation.
    /// </summary>
    internal class FunctionParameter : IPlatformFunctionParameter
    {
        private string mID;
        private string mName;
        private string mDescription;
        private PlatformValueTypes mType;
        private EmbeddedFunction mParent;

        public FunctionParameter(string id, string name, string description, PlatformValueTypes type)
        {
            mID = id;
            mName = name;
            mDescription = description;
            mType = type;
        }

        /// <summary>
        /// The function the parameter belongs to; set when it is added to the function's parameters.
        /// </summary>
        internal EmbeddedFunction Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        #region IPlatformFunctionParameter Members

        public string ID
        {
            get { return mID; }
        }

        public string Name
        {
            get { return mName; }
        }

        public string Description
        {
            get { return mDescription; }
        }

        public PlatformValueTypes ParameterType
        {
            get { return mType; }
        }

        #endregion
    }
}
