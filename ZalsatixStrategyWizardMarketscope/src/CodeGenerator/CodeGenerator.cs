using System;
using System.IO;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator
{
    /// <summary>
    /// Writes the Lua script of a project: the Strategy script when the project's GenerateStrategy
    /// property is true, the Signal script otherwise. The builders' reports are raised as the
    /// Error, Warning and Info events.
    /// </summary>
    internal class CodeGenerator : ICodeGenerator, ICodeBuildErrorNotificator
    {
        private static CodeGenerator msInstance = new CodeGenerator();

        private bool mHasErrors;
        private bool mHasWarnings;

        /// <summary>
        /// The single instance every adapter shares.
        /// </summary>
        public static CodeGenerator Instance
        {
            get
            {
                return msInstance;
            }
        }

        public event EventHandler<GeneratorEventArgs> Error;
        public event EventHandler<GeneratorEventArgs> Warning;
        public event EventHandler<GeneratorEventArgs> Info;

        /// <summary>
        /// The file is written only when no error was reported; an exception escaping a builder is
        /// reported as an error.
        /// </summary>
        public CodeGenerationResults Generate(string sTargetFilename, IStrategyProject project, IWizardOptions options)
        {
            mHasErrors = false;
            mHasWarnings = false;

            try
            {
                bool bStrategy = (bool)project.Properties.GetByID(ProjectProperties.GenerateStrategy).Value;

                ICodeDocument document = new CodeDocument(bStrategy ? TemplateType.Strategy : TemplateType.Signal);
                ICodeBuilder builder = bStrategy ? (ICodeBuilder)new StrategyCodeBuilder(options) : new SignalCodeBuilder(options);

                string sCode = builder.Build(project, document, this);

                if (!mHasErrors)
                {
                    File.WriteAllText(sTargetFilename, sCode);
                }
            }
            catch (Exception e)
            {
                OnError(new GeneratorEventArgs(e.Message));
            }

            if (mHasErrors)
            {
                return CodeGenerationResults.Failed;
            }

            return mHasWarnings ? CodeGenerationResults.GeneratedWithWarnings : CodeGenerationResults.OK;
        }

        #region ICodeBuildErrorNotificator

        public void OnError(GeneratorEventArgs evArgs)
        {
            mHasErrors = true;
            if (Error != null)
            {
                Error(this, evArgs);
            }
        }

        public void OnWarning(GeneratorEventArgs evArgs)
        {
            mHasWarnings = true;
            if (Warning != null)
            {
                Warning(this, evArgs);
            }
        }

        public void OnInfo(GeneratorEventArgs evArgs)
        {
            if (Info != null)
            {
                Info(this, evArgs);
            }
        }

        #endregion
    }
}
