/*
 * Holds the two platform-specific properties, the strategy file extension and the default alert
 * sound path, both computed once in the constructor and stored as string values keyed by property
 * ID.
 */
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using System.Collections.Generic;
using System.IO;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
    internal class PlatfromProperties : IPlatformProperties
    {
        private Dictionary<PlatformSpecificProperies, PlatformValue> mProps;

        public PlatfromProperties()
        {
            mProps = new Dictionary<PlatformSpecificProperies, PlatformValue>();
            
            // The strategy file extension is always reported as "lua".
            PlatformValue oScriptingLanguage = new PlatformValue(PlatformValueTypes.String);
            oScriptingLanguage.SetString("lua");

            mProps.Add(PlatformSpecificProperies.StrategyFileExtension, oScriptingLanguage);

            string sSoundFile = string.Empty;
            // With no install path the sound file stays empty; otherwise it is the install path
            // followed by Sounds and "Popup message.wav".
            string sInstallPath = Utils.GetPlatfromInstallPath();
            if (!string.IsNullOrEmpty(sInstallPath))
            {
                sSoundFile = Path.Combine(Path.Combine(sInstallPath, "Sounds"),
                    "Popup message.wav"
                    );
            }           
            PlatformValue oAlertSoundFile = new PlatformValue(PlatformValueTypes.String);
            oAlertSoundFile.SetString(sSoundFile);

            mProps.Add(PlatformSpecificProperies.DefaultSoundFile, oAlertSoundFile);
        }

        #region IPlatformProperties Members

        public IPlatformValue GetByID(PlatformSpecificProperies propertyID)
        {
            // Uses the indexer, so any property ID not added in the constructor throws
            // KeyNotFoundException.
            return mProps[propertyID];
        }

        #endregion
    }
}
