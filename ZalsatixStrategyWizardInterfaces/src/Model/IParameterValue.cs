using System;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Parameter value.
    /// </summary>
    public interface IParameterValue : IPlatformValue
    {
        /// <summary>
        /// empty the value
        /// </summary>
        void Empty();

        /// <summary>
        /// Sets value as Boolean
        /// </summary>
        /// <param name="bValue">value</param>
        void SetBoolean(bool bValue);

        /// <summary>
        /// Sets value as Int32 (Color RGB)
        /// </summary>
        /// <param name="iColor">int value</param>
        void SetColor(int iColor);

        /// <summary>
        /// Sets value as DateTime
        /// </summary>
        /// <param name="dtValue">DateTime value</param>
        void SetDateTime(DateTime dtValue);

        /// <summary>
        /// Sets value as Double
        /// </summary>
        /// <param name="dValue">double value</param>
        void SetDouble(double dValue);

        /// <summary>
        /// Sets value as File
        /// </summary>
        /// <param name="sFileName">file name</param>
        void SetFile(string sFileName);

        /// <summary>
        /// Sets value as Int32
        /// </summary>
        /// <param name="iValue">int value</param>
        void SetInteger(int iValue);

        /// <summary>
        /// Sets value as String
        /// </summary>
        /// <param name="sValue">string value</param>
        void SetString(string sValue);
    }
}
