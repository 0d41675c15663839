/*
 * Result of a data source's CalculateKind: tick, bar, undeterminate or none.
 */
namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    public enum CalculatedDatasourceKinds
    {
        Tick = 0,
        Bar = 1,
        Undeterminate = 2,
        None = 3
    }
}
