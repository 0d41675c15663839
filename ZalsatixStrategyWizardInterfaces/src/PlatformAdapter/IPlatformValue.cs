using System;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represents platform universal value  
    /// </summary>
    public interface IPlatformValue
    {
        /// <summary>
        /// whether it is empty string
        /// </summary>
        bool IsEmpty
        {
            // Check this before reading the value.
            get;
        }

        /// <summary>
        /// value type
        /// </summary>
        PlatformValueTypes Type
        {
            // Only the getter matching this type may be called; the others throw
            // InvalidOperationException.
            get;
        }

        /// <summary>
        /// Gets Boolean value 
        /// </summary>
        /// <returns>true or false</returns>
        /// <exception cref="System.InvalidOperationException"> thrown when value type is NOT Boolean</exception>
        bool GetBoolean();

        /// <summary>
        /// Gets Color value 
        /// </summary>
        /// <returns>Int32</returns>
        /// <exception cref="System.InvalidOperationException"> thrown when value type is NOT Color</exception>
        int GetColor();

        /// <summary>
        /// Gets DateTime value 
        /// </summary>
        /// <returns>DateTime</returns>
        /// <exception cref="System.InvalidOperationException"> thrown when value type is NOT Date</exception>
        DateTime GetDateTime();

        /// <summary>
        /// Gets Double value 
        /// </summary>
        /// <returns>double</returns>
        /// <exception cref="System.InvalidOperationException"> thrown when value type is NOT Double</exception>
        double GetDouble();

        /// <summary>
        /// Gets File value 
        /// </summary>
        /// <returns>string as file name</returns>
        /// <exception cref="System.InvalidOperationException"> thrown when value type is NOT File</exception>
        string GetFile();

        /// <summary>
        /// Gets Integer value 
        /// </summary>
        /// <returns>Int32 value</returns>
        /// <exception cref="System.InvalidOperationException"> thrown when value type is NOT Integer</exception>
        int GetInteger();

        /// <summary>
        /// Gets String value 
        /// </summary>
        /// <returns>string</returns>
        /// <exception cref="System.InvalidOperationException"> thrown when value type is NOT String</exception>
        string GetString();
    }
}
