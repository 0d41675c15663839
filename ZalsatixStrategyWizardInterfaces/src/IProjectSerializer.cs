using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.Interfaces
{
    /// <summary>
    /// Controls serialization and deserialization of the project into the file
    /// </summary>
    public interface IProjectSerializer
    {
        /// <summary>
        /// Loads strategy project from file.
        /// </summary>
        /// <param name="sFromFileName">file name</param>
        /// <returns>constructed strategy project</returns>
        IStrategyProject Deserialize(string sFromFileName);

        /// <summary>
        /// Saves strategy project to the file
        /// </summary>
        /// <param name="project">project instance</param>
        /// <param name="sToFileName">file name</param>
        void Serialize(IStrategyProject project, string sToFileName);
    }
}
