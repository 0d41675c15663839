/*
 * Builds generated Lua source by filling a template read from disk. The constructor loads the
 * template for the requested kind, AddCode then inserts fragments at named placeholders as many
 * times as needed, and AsString returns a copy with the listed placeholders stripped out. Each
 * placeholder stays in the text after an insert, so later inserts at the same place follow earlier
 * ones in call order.
 */
using System;
using System.IO;
using System.Reflection;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator
{
    /// <summary>
    /// Defines the CodeDocument
    /// </summary>
    internal class CodeDocument : ICodeDocument
    {
        #region fields

        /// <summary>
        /// Working text of the document; it still holds placeholder markers until AsString produces
        /// a cleaned copy.
        /// </summary>
        private string mData;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeDocument"/> class.
        /// </summary>
        /// <param name="templateType">The templateType<see cref="TemplateType"/></param>
        public CodeDocument(TemplateType templateType)
        {
            // Templates are looked up in a "MarketscopeTemplates" folder beside the executing
            // assembly, so the result depends on where the assembly is deployed rather than on the
            // working directory.
            string sDirectory = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "MarketscopeTemplates");

            switch (templateType)
            {
                case TemplateType.Strategy:                    
                    // File.ReadAllText throws if the template file is missing or unreadable, so
                    // the constructor fails instead of producing an empty document.
                    mData = File.ReadAllText(Path.Combine(sDirectory, "strategy.lua"));
                    break;
                case TemplateType.Signal:
                    mData = File.ReadAllText(Path.Combine(sDirectory, "signal.lua"));
                    break;
                // Any other template type gives an empty text, so AddCode has nothing to replace
                // and AsString returns an empty string.
                default:
                    mData = string.Empty;
                    break;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// The AddCode
        /// </summary>
        /// <param name="place">The place<see cref="Placeholders"/></param>
        /// <param name="sSource">The sSource<see cref="string"/></param>
        public void AddCode(Placeholders place, string sSource)
        {
            string placeholder = "{$" + place.ToString() + "$}";
            // These three placeholders take their following lines with no added indent; every
            // other placeholder indents the next line by four spaces.
            bool isGlob = (place == Placeholders.Local_FunctionDeclaration
                        || place == Placeholders.Local_VariableDefinition
                        || place == Placeholders.MainComment);

            // The placeholder is replaced by the source, a CRLF, the indent, and the placeholder
            // again. Example: "{$HandleCommand$}" after AddCode("a") becomes "a\r\n
            // {$HandleCommand$}", and after AddCode("b") becomes "a\r\n    b\r\n
            // {$HandleCommand$}".
            mData = mData.Replace(placeholder, string.Format("{0}\r\n{2}{1}",
                sSource,
                    placeholder,
                        (isGlob ? string.Empty : "    ")));
        }

        /// <summary>
        /// The AsString
        /// </summary>
        /// <returns>The <see cref="string"/></returns>
        public string AsString()
        {
            // Cleanup works on a local copy and leaves mData unchanged, so AddCode can still be
            // called after AsString. Only the placeholders named below are removed, and the CRLF
            // and indent left before each one stay in the output.
            string result = mData;
            result = CleanUp(Placeholders.Init_ParameterDefinition, result);
            result = CleanUp(Placeholders.Init_PropertyDefinition, result);
            result = CleanUp(Placeholders.Local_FunctionDeclaration, result);
            result = CleanUp(Placeholders.Local_VariableDefinition, result);
            result = CleanUp(Placeholders.Prepare_DatasourceDefinition, result);
            result = CleanUp(Placeholders.Prepare_IndicatorDefinition, result);            
            result = CleanUp(Placeholders.Prepare_InstanceNameSetup, result);
            result = CleanUp(Placeholders.Prepare_VariableDefinition, result);
            result = CleanUp(Placeholders.Prepare_VariableSetup, result);
            result = CleanUp(Placeholders.Prepare_AddCommand, result);
            result = CleanUp(Placeholders.Prepare_Validation, result);
            result = CleanUp(Placeholders.Update_ActivationPointProcessing, result);
            result = CleanUp(Placeholders.Update_ExpressionDefinition, result);
            result = CleanUp(Placeholders.Update_IndicatorUpdate, result);            
            result = CleanUp(Placeholders.HandleCommand, result);
            result = CleanUp(Placeholders.MainComment, result);
            return result;
        }
        
        /// <summary>
        /// Deletes every occurrence of the marker "{$" + name + "$}" from the given text and
        /// returns the result.
        /// </summary>
        private string CleanUp(Placeholders place, string sTemplate)
        {
            string placeholder = "{$" + place.ToString() + "$}";
            return sTemplate.Replace(placeholder, string.Empty);
        }
        #endregion
    }
}
