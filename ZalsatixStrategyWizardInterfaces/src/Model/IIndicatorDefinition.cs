using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Indicator definition
    /// </summary>
    public interface IIndicatorDefinition : IModelEntity, IFormulaTermEntity
    {
        /// <summary>
        /// datasource
        /// </summary>
        IDataSourceDefinition Datasource
        {
            // The data source the indicator is calculated on.
            get;
            set;
        }

        /// <summary>
        /// relation with IPlatformIndicator
        /// </summary>
        IPlatformIndicatorConfiguration PlatformIndicatorConfiguration
        {
            // Binding to a platform indicator; null until configured.
            get;
            set;
        }

        /// <summary>
        /// Creates platform specific indicator configuration
        /// </summary>
        /// <param name="platformIndicator">IPlatformIndicator</param>
        /// <returns>IPlatformIndicatorConfiguration</returns>
        IPlatformIndicatorConfiguration CreatePlatformIndicatorConfiguration(IPlatformIndicator platformIndicator);
    }
}
