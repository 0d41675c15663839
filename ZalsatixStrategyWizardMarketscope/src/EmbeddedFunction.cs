/*
 * Describes one built-in platform function: its ID, name, description, result type and an ordered
 * parameter collection. Both params constructors chain to the four-argument constructor, which
 * creates the collection with this function as its owner, and then append their parameters to it.
 * Only the description can change after construction, and only from code inside this assembly. The
 * class also implements IFormulaTermEntity, so the same object can be used where a formula term
 * entity is expected.
 */
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces.AST;
using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
    internal class EmbeddedFunction : IPlatformFunction, IFormulaTermEntity
    {
        private string mID;
        private string mName;
        private string mDescription;
        private FunctionParameters mParameters;
        private PlatformValueTypes mResultType;

        /// <summary>
        /// Parameters are added in the order given, which becomes their order in the function's
        /// parameter list.
        /// </summary>
        public EmbeddedFunction(string id, string name, string description, PlatformValueTypes resultType, params FunctionParameter[] parameters) :
            this(id, name, description, resultType)
        {
            // Passing no parameters yields an empty array and adds nothing, but an explicit null
            // array makes this foreach throw NullReferenceException.
            foreach (FunctionParameter oParameter in parameters)
            {
                mParameters.Add(oParameter);
            }
        }

        /// <summary>
        /// Lets callers list parameters as name and type pairs; they are added in array order.
        /// </summary>
        public EmbeddedFunction(string id, string name, string description, PlatformValueTypes resultType, params KeyValuePair<string, PlatformValueTypes>[] parameters)
            : this(id, name, description, resultType)
        {            
            foreach (KeyValuePair<string, PlatformValueTypes> item in parameters)
            {                
                string sArgName = item.Key;
                PlatformValueTypes argType = item.Value;

                // Each parameter's name doubles as its display name and it gets an empty
                // description.
                mParameters.Add(new FunctionParameter(sArgName, sArgName, string.Empty, argType));
            }
        }

        /// <summary>
        /// A call with only four arguments binds to this overload rather than a params one, since
        /// C# prefers the non-expanded form, so the function gets an empty parameter list.
        /// </summary>
        public EmbeddedFunction(string id, string name, string description, PlatformValueTypes resultType)
        {
            mID = id;
            mName = name;
            mResultType = resultType;            

            mDescription = description;
            // Runs before the other constructors' loops, so mParameters is never null while they
            // add parameters.
            mParameters = new FunctionParameters(this);
        }

        #region IPlatformFunction Members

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
            // The internal setter allows code in this assembly to replace the description after
            // construction, while outside callers can only read it.
            internal set { mDescription = value; }
        }

        public IPlatformFunctionParameters Parameters
        {
            get
            {
                if (mParameters == null)
                {
                    mParameters = new FunctionParameters(this);
                }
                return mParameters;
            }
        }

        public PlatformValueTypes ResultType
        {
            get { return mResultType; }
        }

        #endregion
    }
}
