/*
 * Two usage values, Selected and Stream.
 */
namespace Zalsatix.StrategyWizard.Dialogs
{
    public enum SelectedUsage
    {
        Selected,
        Stream
    }
}
