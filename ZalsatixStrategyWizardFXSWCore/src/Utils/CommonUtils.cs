using System;
using Zalsatix.StrategyWizard.FXSWCore.Model;
using Zalsatix.StrategyWizard.Interfaces.Model;
using System.Text;
namespace Zalsatix.StrategyWizard.FXSWCore.Utils
{
    /// <summary>
    /// Common utilitifes uses in different parts of wizard (core)
    /// </summary>
    class CommonUtils
    {
        #region Methods
        #region Public
        /// <summary>
        /// Returns valid entity name for the string (some symbols not allowed will be replaced with
        /// underscore or various other rules)
        /// </summary>
        /// <param name="sName">Source string</param>
        /// <returns>Valid entity name for the source string</returns>
        public static String ConvertToValidEntityName(String sName)
        {
            // Starting from the null character lets a leading invalid symbol still produce an
            // underscore, since it never equals '_'.
            char chLastValidChar = '\0';
            StringBuilder sbInitialName = new StringBuilder();
            String sResult;
            foreach (char chSymbol in sName)
            {
                if (CommonUtils.IsSymbolValidForEntityName(chSymbol))
                {
                    sbInitialName.Append(chSymbol);
                    chLastValidChar = chSymbol;
                }
                else if (chLastValidChar != '_')
                {
                    // Runs of invalid symbols collapse into one underscore, so "a  b" becomes
                    // "a_b" and not "a__b".
                    sbInitialName.Append('_');
                    chLastValidChar = '_';
                }
            }

            //Удаляем знак подчеркивания на конце строки
            sResult = sbInitialName.ToString();
            // Only one trailing underscore can exist, because of the run collapsing above, so a
            // single trim is enough.
            if (sResult.EndsWith("_"))
                sResult = sResult.Substring(0, sResult.Length - 1);
            // An all-invalid or empty input would leave nothing, so a fixed fallback name keeps
            // the result non-empty.
            if (sResult.Length == 0)
                sResult = "var";

            // A name must start with a Latin letter, so "15_Minutes" becomes "var15_Minutes".
            if (!IsLatinLetter(sResult[0]))
                sResult = "var" + sResult;
            return sResult;
        }
        /// <summary>
        /// Returns true if string contains valid entity name like indicator,
        /// instrument or timeframe alias
        /// </summary>
        /// <param name="sName">Name of entity</param>
        /// <returns>True if contains valid entity name, false if not</returns>
        public static bool IsValidEntityName(String sName)
        {
            // Null and empty names are rejected before indexing the first character below.
            if (String.IsNullOrEmpty(sName)) return false;
            foreach (char chSymbol in sName)
            {
                if (!IsSymbolValidForEntityName(chSymbol)) return false;
            }
            // The first character must be a Latin letter, so "_a" and "9a" are invalid even though
            // every symbol is allowed.
            return IsLatinLetter(sName[0]);
        }
        /// <summary>
        /// Returns true if symbol can be part of any entity name like indicator,
        /// instrument or timeframe alias
        /// </summary>
        /// <param name="cSymbol">Symbol that should be validated</param>
        /// <returns>True if symbol can be part of entity name, false if not</returns>
        public static bool IsSymbolValidForEntityName(char cSymbol)
        {
            // char.IsDigit also accepts non-ASCII Unicode digits, while letters are limited to
            // ASCII A-Z and a-z.
            return (IsLatinLetter(cSymbol) || char.IsDigit(cSymbol) ||
                cSymbol.Equals('_'));
        }
        /// <summary>
        /// Returns true if character is a latin letter: A-Z, a-z
        /// </summary>
        /// <param name="cSymbol">Character</param>
        public static bool IsLatinLetter(char cSymbol)
        {
            return "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(cSymbol) > -1;
        }
        /// <summary>
        /// Returns platform adapter used in a project
        /// </summary>
        /// <param name="project">Project</param>
        /// <returns>Platform adatper</returns>
        public static Interfaces.PlatformAdapter.IPlatformAdapter GetPlatformAdapter(Project project)
        {
            // Получаем адаптер используемой в проекте платформы.
            return project.Wizard.AvailablePlatforms.GetByID(project.TargetPlatformID);
        }

        /// <summary>
        /// Validates whether fromType type can be converted to the toType without explicit conversion
        /// </summary>
        /// <param name="fromType">Source type</param>
        /// <param name="toType">Destination type to check possibility of converting</param>
        /// <returns>True if conversion possible, false if not</returns>
        public static bool IsTypeConvertibleFromTo(Interfaces.PlatformAdapter.PlatformValueTypes fromType, Interfaces.PlatformAdapter.PlatformValueTypes toType)
        {
            // Equal types are always convertible; the only widening allowed is Integer to Double,
            // so Double to Integer returns false.
            if (!fromType.Equals(toType))
            {
                if (fromType.Equals(Interfaces.PlatformAdapter.PlatformValueTypes.Integer) &&
                    toType.Equals(Interfaces.PlatformAdapter.PlatformValueTypes.Double))
                { }
                else
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
        #endregion
    }
}
