/*
 * Which stream of a data source is used: whole bar or one price.
 */
namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    //stream type
    public enum DataSourceStreamTypes
    {
        Bar = 0,
        Open = 1,
        Close = 2,
        High = 3,
        Low = 4
    }
}
