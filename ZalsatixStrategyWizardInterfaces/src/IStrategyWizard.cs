using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Interfaces
{
    /// <summary>
    /// Provides wizard functionality
    /// </summary>
    public interface IStrategyWizard
    {
        /// <summary>
        /// Trys to load strategy project from file
        /// </summary>
        /// <param name="sFileName">project's file</param>
        /// <returns>return new strategy project instance (null if failed)</returns>
        IStrategyProject LoadProject(string sFileName);

        /// <summary>
        /// Allows to create project from scratch
        /// </summary>
        /// <returns>Contructed strategy project instance</returns>
        IStrategyProject NewProject();

        /// <summary>
        /// Stores strategy project in the file
        /// </summary>
        /// <param name="project">project</param>
        /// <param name="sFileName">file name</param>
        /// <returns>whether the operation succeded</returns>
        bool SaveProject(IStrategyProject project, string sFileName);

        //Lists all platform adapters available in the system if null no any 
        //adapter is awailable
        IPlatformAdapters AvailablePlatforms
        {
            // May be null when no platform adapter is installed, so check before enumerating.
            get;
        }

        //gets container with all available wizard options.
        //IWizardOption object can be found in the container using the method 
        //IWizardOptions::GetByID
        IWizardOptions UserOptions
        {
            // Look options up by WizardOptions ID through GetByID rather than by position.
            get;
        }
    }
}
