/*
 * Builds the statement that names the generated instance from the profile id, mSource's name and a
 * period expression. It appends that statement at the instance-name setup placeholder and reports
 * any failure through the notificator.
 */
using System;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets
{
    /// <summary>
    /// Setup instance name
    /// </summary>
    internal class InstanceNameCodeSnippet : ACodeSnippet
    {
        public InstanceNameCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator) { }

        public void AddInstanceName(string sPeriod)
        {
            try
            {
                // A null or empty period is replaced by the rendered empty string, so the {0} slot
                // in the concatenation is never left blank.
                if (string.IsNullOrEmpty(sPeriod))
                {
                    sPeriod = GetValueRepresentation(String.Empty);
                }
                mDocument.AddCode(Placeholders.Prepare_InstanceNameSetup, string.Format(msName, sPeriod));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        private static string msName = "instance:name(profile:id() .. \"(\" .. mSource:name() .. \"(\" .. {0} .. \"))\");";
    }
}
