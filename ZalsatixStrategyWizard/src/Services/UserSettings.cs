namespace Zalsatix.StrategyWizard.Services
{
    using System;
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Saves options
    /// </summary>
    [XmlRoot("FXStrategyWizardSettings")]
    public class UserSettings
    {
        /// <summary>
        /// Both paths sit in the user's documents folder; the backup shares the base name with
        /// ".bak" appended, so renaming one means renaming the other.
        /// </summary>
        private static string msFN = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "fxsw.settings");
        private static string msFN_COPY = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "fxsw.settings.bak");

        /// <summary>
        /// Loads the options
        /// </summary>
        /// <returns>options</returns>
        public static UserSettings Load()
        {
            XmlSerializer lSerializer = new XmlSerializer(typeof(UserSettings));
            UserSettings lResult = null;
            // A missing file yields defaults (welcome window shown, empty email); a malformed file
            // throws from Deserialize.
            if (File.Exists(msFN))
            {
                using (FileStream lS = File.OpenRead(msFN))
                {
                    lResult = (UserSettings)lSerializer.Deserialize(lS);
                    lS.Close();
                }
            }
            else
            {
                lResult = new UserSettings();
            }
            return lResult;
        }

        /// <summary>
        /// Saves the settings
        /// </summary>
        /// <param name="settings"></param>
        public static void Save(UserSettings settings)
        {
            XmlSerializer lSerializer = new XmlSerializer(typeof(UserSettings));
            if (File.Exists(msFN))
            {
                // Overwrites any earlier backup, so only the last good file before this save is
                // kept.
                File.Copy(msFN, msFN_COPY, true);
            }
			try
			{
				// File.Create truncates the file, so a failed write would leave it partial; the
				// catch restores the backup and passes the failure on to the caller.
				using (FileStream lS = File.Create(msFN))
				{
					lSerializer.Serialize(lS, settings);
					lS.Close();
				}
			}
			catch (Exception)
			{
				if (File.Exists(msFN_COPY))
				{
					File.Copy(msFN_COPY, msFN, true);
				}
				throw;
			}
        }

        /// <summary>
        /// These initial values are kept for any element absent from the XML.
        /// </summary>
        private bool mShowWelcomeWindow = true;
        private string mEmail = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserSettings()
        {
        }

        /// <summary>
        /// Show welcome dialog at start.
        /// </summary>
        public bool ShowWelcomeWindow
        {
            get { return mShowWelcomeWindow; }
            set { mShowWelcomeWindow = value; }
        }

        /// <summary>
        /// Email of the user
        /// </summary>
        public string Email
        {
            get { return mEmail; }
            set { mEmail = value; }
        }
    }
}
