/*
 * Values for a data source's kind of data: Tick, Bar, Undeterminate and None.
 */
namespace Zalsatix.StrategyWizard.Utils
{
    enum DatasourceDataKinds
    {
        Tick,
        Bar,
        Undeterminate,
        None
    }


}
