using System;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represents platform adapter
    /// </summary>
    public interface IPlatformAdapter
    {
        //event , which is invoked when platform additional connection parameters are required
        event EventHandler<ConnectionParametersRequiredEventArgs> OnConnectionParametersRequired;

        //platform adapter Id
        string PlatformAdapterID
        {
            // Key used by IPlatformAdapters.GetByID and stored as a project's TargetPlatformID.
            get;
        }

        //platform name
        string PlatformName
        {
            get;
        }

        //platform adapter description
        string AdapterDescription
        {
            get;
        }

        //platform capabilities
        IPlatformCapabilities Capabilities
        {
            // Check this before using context IDs or installing a strategy.
            get;
        }

        //platform specific properties
        IPlatformProperties Properties
        {
            // Holds extra platform settings such as the strategy file extension.
            get;
        }

        //platform specific instruments
        IPlatformInstruments Instruments
        {
            // The platform's own instruments, matched against project definitions by ID.
            get;
        }

        //platform specific timeframes
        IPlatformTimeframes Timeframes
        {
            get;
        }

        //platform specific embedded functions
        IPlatformFunctions EmbeddedFunctions
        {
            // Functions the platform supports; formulas can reference them.
            get;
        }

        //platform indicators
        IPlatformIndicators AvailableIndicators
        {
            get;
        }

        //generator strategy source code
        ICodeGenerator SourceCodeGenerator
        {
            // Generator that writes the strategy code for this platform.
            get;
        }
    }
}
