using Zalsatix.StrategyWizard.Interfaces.Model;
using System;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// Turns a project into strategy source and reports progress through events.
    /// </summary>
    public interface ICodeGenerator
    {
        /// <summary>
        /// Generates code for project.
        /// </summary>
        /// <param name="sTargetFilename">Generated strategy file name.</param>
        /// <param name="project">Strategy project.</param>
        /// <param name="options">Strategy generation options.</param>
        /// <returns>Generation results.</returns>
        CodeGenerationResults Generate(string sTargetFilename, IStrategyProject project, IWizardOptions options);

        /// <summary>
        /// Error event.
        /// </summary>
        event EventHandler<GeneratorEventArgs> Error;

        /// <summary>
        /// Information messages event.
        /// </summary>
        event EventHandler<GeneratorEventArgs> Warning;

        /// <summary>
        /// Generates information events.
        /// </summary>
        event EventHandler<GeneratorEventArgs> Info;
    }
}
