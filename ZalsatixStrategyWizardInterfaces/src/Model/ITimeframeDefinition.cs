using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Describes timeframe used in the strategy.
    /// </summary>
    public interface ITimeframeDefinition : IModelEntity
    {
        /// <summary>
        /// Identifier of the target platform's timeframe.
        /// </summary>
        string PlatformTimeframeID
        {
            // Identifier of the matching timeframe in the target platform.
            get;
            set;
        }

        /// <summary>
        /// Whether it is allowed to use tick timeframe as a source of data for the selected instruments.
        /// </summary>
        bool IsTickTimeframeSelectAllowed
        {
            // Allows tick data to be chosen for this timeframe.
            get;
            set;
        }
    }
}
