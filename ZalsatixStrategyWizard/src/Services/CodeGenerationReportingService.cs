/*
 * Writes a code generator's progress messages to a report file, one line per message. The
 * constructor creates the file and subscribes to the generator's Info, Warning and Error events.
 * Warnings and errors get a prefix, while info messages are written as they are. Each write is
 * flushed right away, and any exception is passed to the shared error handler so it does not reach
 * the generator that raised the event. Dispose detaches the handlers before closing the writer.
 */
using System;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using System.IO;

namespace Zalsatix.StrategyWizard.Services
{
    /// <summary>
    /// CodeGenerationReportingService writes code generation progress to the 
    /// output file.
    /// </summary>
    class CodeGenerationReportingService: IDisposable
    {
        private StreamWriter mWriter;
        private ICodeGenerator mGenerator;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="reportName">Output report file name</param>
        /// <param name="generator">Code generator</param>
        public CodeGenerationReportingService(string reportName, ICodeGenerator generator)
        {
            mGenerator = generator;
            // File.Create replaces an existing file of the same name, so each service starts an
            // empty report.
            mWriter = new StreamWriter(File.Create(reportName));

            mGenerator.Info += new EventHandler<Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs>(generator_Info);
            mGenerator.Warning += new EventHandler<Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs>(generator_Warning);
            mGenerator.Error += new EventHandler<Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs>(generator_Error);
        }

        void generator_Error(object sender, Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs e)
        {
            // A failed write is reported here rather than thrown back into the generator's event
            // call.
            try
            {
                mWriter.WriteLine(string.Format("ERROR: {0}", e.Message));
                // Flushing after every line puts each message on disk as soon as it arrives.
                mWriter.Flush();
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        void generator_Warning(object sender, Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs e)
        {
            try
            {
                mWriter.WriteLine(string.Format("WARNING: {0}", e.Message));
                mWriter.Flush();
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }            
        }

        void generator_Info(object sender, Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs e)
        {
            try
            {
                mWriter.WriteLine(e.Message);
                mWriter.Flush();
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }                        
        }

        /// <summary>
        /// Dispose the object
        /// </summary>
        public void Dispose()
        {
            // Removing a new delegate works because delegates compare equal by target and method.
            // Without these removals the generator would keep calling this object after its writer
            // is gone.
            mGenerator.Info -= new EventHandler<Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs>(generator_Info);
            mGenerator.Warning -= new EventHandler<Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs>(generator_Warning);
            mGenerator.Error -= new EventHandler<Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs>(generator_Error);
            mWriter.Close();
            mWriter.Dispose();
            mWriter = null;
        }
    }
}
