using System;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets
{
    /// <summary>
    /// Helper which contains generic snippet
    /// </summary>
    internal class GenericDataCodeSnippet : ACodeSnippet
    {
        private static string msName = "{0}:name(\"{1}\");";
        private static string msDescription = "{0}:description(\"{1}\");";

        /// <summary>
        /// The script object the data is set on: "strategy", or "indicator" for a signal.
        /// </summary>
        private string mObjectName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="document">document</param>
        /// <param name="notificator">notificator</param>
        public GenericDataCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : this(document, notificator, "strategy")
        {
        }

        /// <summary>
        /// Constructor for the script object of the given name
        /// </summary>
        /// <param name="document">document</param>
        /// <param name="notificator">notificator</param>
        /// <param name="sObjectName">script object, e.g. "indicator"</param>
        public GenericDataCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator, string sObjectName)
            : base(document, notificator)
        {
            mObjectName = sObjectName;
        }

        /// <summary>
        /// Add generic description of strategy (ony name and description)
        /// </summary>
        /// <param name="sName">name of strategy</param>
        /// <param name="sDescription">description of strategy</param>
        public void AddGenericData(string sName, string sDescription)
        {
            try
            {
                // The name is always written; the description only when one is given.
                mDocument.AddCode(Placeholders.Init_PropertyDefinition, string.Format(msName, mObjectName, EscapeString(sName)));
                if (!string.IsNullOrEmpty(sDescription))
                {
                    // Line breaks in the description become spaces so the quoted Lua string stays
                    // on one line. "\r\n" becomes two spaces.
                    mDocument.AddCode(Placeholders.Init_PropertyDefinition, 
                        string.Format(msDescription, mObjectName, EscapeString(sDescription.Replace("\n"," ").Replace("\r", " "))));
                }
            }
            catch (Exception ex)
            {
                mNotificator.OnError(new GeneratorEventArgs(ex.Message));
            }
        }
    }
}
