using System;
using System.Text;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
    internal static class Utils
    {
        /// <summary>
        /// Returns null when the ProgID is not registered instead of throwing.
        /// </summary>
        public static object COMCreateObject(String sProgID)
        {
            Type t = Type.GetTypeFromProgID(sProgID);

            return (t != null) ? Activator.CreateInstance(t) : null;
        }

        /// <summary>
        /// Empty string means the install folder was not found, either because the key or its
        /// InstallPath value is missing.
        /// </summary>
        public static string GetPlatfromInstallPath()
        {
            using (RegistryKey subKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\CandleWorks\\FXTS2"))
            {
                if (subKey != null)
                {
                    return (string)subKey.GetValue("InstallPath") ?? string.Empty;
                }
            }

            return string.Empty;
        }

        #region Readable name

        /// <summary>
        /// Turns a variable name into a spaced label, e.g. "stop_lossValue" gives "stop Loss Value"
        /// and "maxATRLevel" gives "max ATR Level".
        /// </summary>
        public static string MakeReadableName(String varName)
        {
            if (String.IsNullOrEmpty(varName))
            {
                return String.Empty;
            }

            String varSpacedName = varName.Replace('_', ' ');

            StringBuilder readableName = new StringBuilder();

            bool lastLetterIsSpace = false;
            bool lastLetterIsUpper = false;

            foreach (char letter in varSpacedName)
            {
                bool letterToUpper = false;

                String letterString = letter.ToString();

                // Runs of spaces (including ones from underscores) collapse to a single space.
                if (letter.Equals(' '))
                {
                    if (lastLetterIsSpace)
                    {
                        continue;
                    }

                    lastLetterIsSpace = true;
                    lastLetterIsUpper = false;
                }
                else if (letterString.ToUpper().Equals(letterString))
                {
                    // Only the first capital of a run gets a space before it, so acronyms like
                    // "ATR" stay together; a capital at the start gets none.
                    if (!lastLetterIsUpper && !lastLetterIsSpace && readableName.Length > 0)
                    {
                        readableName.Append(' ');
                    }

                    lastLetterIsUpper = true;
                    lastLetterIsSpace = false;
                }
                else if (lastLetterIsSpace)
                {
                    lastLetterIsUpper = true;
                    lastLetterIsSpace = false;
                    letterToUpper = true;
                }
                else
                {
                    // A small letter after a run of capitals starts a word at the run's last
                    // capital, so "ATRLevel" gives "ATR Level".
                    if (lastLetterIsUpper && readableName.Length > 1 && readableName[readableName.Length - 2] != ' '
                        && Char.ToUpper(readableName[readableName.Length - 2]) == readableName[readableName.Length - 2])
                    {
                        readableName.Insert(readableName.Length - 1, ' ');
                    }

                    lastLetterIsSpace = false;
                    lastLetterIsUpper = false;
                }

                if (letterToUpper)
                {
                    readableName.Append(letterString.ToUpper());
                }
                else
                {
                    readableName.Append(letter);
                }
            }

            return readableName.ToString();
        }

        #endregion

    }
}
