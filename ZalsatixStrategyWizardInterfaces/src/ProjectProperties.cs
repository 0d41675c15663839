namespace Zalsatix.StrategyWizard.Interfaces
{
    public enum ProjectProperties
    {
        /// <summary>
        /// Explicit values act as fixed property IDs shared by all projects.
        /// </summary>
        Author = 0, //auhor's name (user defined)
        Copyright = 1, //strategy copyright (user defined)
        Description = 2, //strategy description (user defined)
        TargetFileName = 3, //generation file name (user defined)
        /// <summary>
        /// Works together with TargetFileName, which gives the output path.
        /// </summary>
        GenerateStrategy =  4, //whether generate strategy file to the file defined by TargetFileName
        InstallStrategyToPlatform = 5 //whether strategy should be installed to the platform
    }
}
