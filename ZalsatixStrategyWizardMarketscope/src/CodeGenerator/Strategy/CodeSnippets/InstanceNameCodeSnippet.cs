/*
 * Adds a statement to the instance-name setup section that builds the name from the profile id,
 * the bid instrument and a period expression. Any exception becomes an error notification instead
 * of being thrown.
 */
using System;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets
{
    class InstanceNameCodeSnippet : ACodeSnippet
    {
        static string msName = "instance:name(profile:id() .. \"(\" .. instance.bid:instrument()  .. \"(\" .. {0}  .. \"))\");";
        public InstanceNameCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator) : base(document, notificator)
        { }

        public void AddInstanceName(string sPeriod)
        {
            try
            {
                // A null or empty period is replaced with the base class's representation of an
                // empty string, so the concatenation still gets an operand.
                if (String.IsNullOrEmpty(sPeriod))
                {
                    sPeriod = GetValueRepresentation(string.Empty);
                }
                mDocument.AddCode(Placeholders.Prepare_InstanceNameSetup, String.Format(msName, sPeriod));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }
    }
}
