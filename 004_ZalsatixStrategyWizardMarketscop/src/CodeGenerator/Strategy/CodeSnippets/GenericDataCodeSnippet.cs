using System;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets
{
    /// <summary>
    /// Helper which contains generic snippet
    /// </summary>
    internal class GenericDataCodeSnippet : ACodeSnippet
    {
        private static string msName = "strategy:name(\"{0}\");";
        private static string msDescription = "strategy:description(\"{0}\");";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="document">document</param>
        /// <param name="notificator">notificator</param>
        public GenericDataCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator)
        {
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
                // Both name and description are written only when a description is given. With a
                // null or empty description, neither line is added.
                if (!string.IsNullOrEmpty(sDescription))
                {
                    // Line breaks in the description become spaces so the quoted Lua string stays
                    // on one line. "\r\n" becomes two spaces.
                    mDocument.AddCode(Placeholders.Init_PropertyDefinition, 
                        string.Format("{0}\r\n    {1}", string.Format(msName, sName), string.Format(msDescription, sDescription.Replace("\n"," ").Replace("\r", " "))));
                }
            }
            catch (Exception ex)
            {
                mNotificator.OnError(new GeneratorEventArgs(ex.Message));
            }
        }
    }
}
