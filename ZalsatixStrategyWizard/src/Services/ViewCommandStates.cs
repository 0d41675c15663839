/*
 * Display states for a view command: None, Enabled, Pushed or Disabled.
 */
namespace Zalsatix.StrategyWizard.Services
{
    enum ViewCommandStates
    {
        None,
        Enabled,
        Pushed,
        Disabled
    }
}
