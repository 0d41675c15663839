/*
 * Base for code builders, holding the code document they write into and the notifier they report
 * progress and errors to.
 */
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator
{
  abstract class ABuilder
  {
    protected ICodeDocument mDocument;
    protected ICodeBuildErrorNotificator mNotificator;

    public ABuilder(ICodeDocument document, ICodeBuildErrorNotificator notificator)
    {
      mDocument = document;
      mNotificator = notificator;
    }
  }
}
