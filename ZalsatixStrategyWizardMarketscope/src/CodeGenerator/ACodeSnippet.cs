using System;
using System.Globalization;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator
{
    /// <summary>
    /// Base of the code snippets; like a builder, a snippet writes its Lua fragments into the
    /// shared document and reports problems through the notificator.
    /// </summary>
    abstract class ACodeSnippet : ABuilder
    {
        public ACodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator)
        {
        }

        /// <summary>
        /// Gives the Lua literal of a value: strings quoted, booleans as true/false, numbers in
        /// invariant culture and null as nil.
        /// </summary>
        protected string GetValueRepresentation(object value)
        {
            if (value == null)
            {
                return "nil";
            }

            if (value is string)
            {
                return string.Format("\"{0}\"", EscapeString((string)value));
            }

            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }

            if (value is IFormattable)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }

            return value.ToString();
        }

        /// <summary>
        /// Escapes backslashes and double quotes so the text can stand inside a double-quoted Lua
        /// literal; null gives an empty text.
        /// </summary>
        internal static string EscapeString(string value)
        {
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");
        }
    }
}
