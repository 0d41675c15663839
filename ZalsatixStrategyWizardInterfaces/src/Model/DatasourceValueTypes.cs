/*
 * Value an indicator configuration reads from its data source: whole bar, tick, one bar price, or
 * volume.
 */
namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// datasource value description.
    /// </summary>
    public enum DatasourceValueTypes
    {
        Bar = 0,
        Tick = 1,
        BarClosePrice = 2,
        BarOpenPrice = 3,
        BarHighPrice = 4,
        BarLowPrice = 5,
        BarMedianPrice = 6,
        BarTypicalPrice = 7,
        BarWeightedPrice = 8,
        BarVolume = 9
    }
}
