using System.Globalization;
using System.Xml;
using System.Linq;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.FXSWCore.Model;
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.FXSWCore.Exceptions;

using Zalsatix.StrategyWizard.FXSWCore.Properties;
namespace Zalsatix.StrategyWizard.FXSWCore
{
    /// <summary>
    /// StrategyWizard is a main factory class in Strategy Wizard's world
    /// Every program which want use strategy wizard must create StrategyWizard instance.
    /// All project's functionality is available after StrategyWizard's instance getting. 
    /// </summary>
    public class StrategyWizard : IStrategyWizard
    {
        #region InstanceCreation

        /// <summary>
        /// Creates instance of StrategyWizard class for current system culture info setting
        /// </summary>
        /// <returns></returns>
        static public IStrategyWizard CreateStrategyWizard()
        {
            // Uses the UI culture rather than the formatting culture, so the choice follows the
            // user's display language.
            return CreateStrategyWizard(System.Globalization.CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Creates instance of StrategyWizard class with specified culture information (English, Russian etc.)
        /// </summary>
        /// <param name="cultureInfo">culture info (English, Russian etc)</param>
        /// <returns></returns>
        static public IStrategyWizard CreateStrategyWizard(CultureInfo cultureInfo)
        {
            // Each call builds a separate wizard with its own adapter list and lazily created
            // options; no instance is shared.
            return new StrategyWizard(cultureInfo);
        }
        #endregion

        #region constructors

        private PlatformAdapters mAdapters;
        private Options mOptions;

        /// <summary>
        /// The culture argument is accepted but not stored or applied here, and mOptions stays null
        /// until UserOptions is first read.
        /// </summary>
        private StrategyWizard(CultureInfo cultureInfo)
        {
            mAdapters = new PlatformAdapters();
        }

        #endregion


        #region IStrategyWizard methods

        /// <summary>
        /// Loads project from external file
        /// </summary>
        /// <param name="sFileName">path to project file</param>
        /// <returns></returns>
        /// <exception cref="ProjectFileFormatException"/>
        public IStrategyProject LoadProject(string sFileName)
        {
            try
            {
                // The serializer builds projects through ProjectConstructor, so every loaded
                // project is bound to this wizard just as NewProject does.
                IProjectSerializer serializer = new ProjectSerializer(new ProjectConstructorDelegate(ProjectConstructor));
                return serializer.Deserialize(sFileName);
            }
            catch (XmlException e)
            {
                // Only XML parse failures are mapped to ProjectFileFormatException; I/O and other
                // exceptions from Deserialize pass through unchanged.
                throw new ProjectFileFormatException(Resources.ERR_FILE_FORMAT, e);
            }
            

        }

        /// <summary>
        /// Creates new Strategy Project 
        /// </summary>
        /// <returns></returns>
        public IStrategyProject NewProject()
        {
            return new Project(this);
        }

        /// <summary>
        /// Saves project to external file
        /// </summary>
        /// <param name="project">project to save</param>
        /// <param name="sFileName">path to project file</param>
        /// <returns></returns>
        public bool SaveProject(IStrategyProject project, string sFileName)
        {
            // An invalid project is never written: the file is left untouched and false is
            // returned, so callers must check the result.
            if (project.Validate())
            {
                IProjectSerializer serializer = new ProjectSerializer(new ProjectConstructorDelegate(ProjectConstructor));
                
                // Exceptions thrown while writing propagate to the caller instead of turning into
                // a false result.
                serializer.Serialize(project, sFileName);

                return true;
            }
            return false;
        }


        /// <summary>
        /// Get a list of platform adapters
        /// </summary>
        public IPlatformAdapters AvailablePlatforms
        {
            get { return mAdapters; }
        }

        /// <summary>
        /// Get a reference to the user options collection
        /// </summary>
        public IWizardOptions UserOptions
        {
            get {
                // Options are created on first access and the same instance is returned
                // afterwards; this check is not synchronized across threads.
                if (mOptions == null)
                {
                    mOptions = new Options();
                }

                return mOptions;
            }
        }

        #endregion

        #region Helpers
        private Project ProjectConstructor()
        {
            return new Project(this);
        }
        #endregion
    }
}
