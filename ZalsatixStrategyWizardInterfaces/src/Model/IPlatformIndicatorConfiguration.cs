using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// contains Platform Indicator configuration
    /// </summary>
    public interface IPlatformIndicatorConfiguration
    {
        //reference to platform indicator definition
        IPlatformIndicator Indicator
        {
            // The platform indicator this configuration was built for.
            get;
        }

        /// <summary>
        /// Datasource value type
        /// </summary>
        DatasourceValueTypes DatasourceValueType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the parameter by its ID
        /// </summary>
        ICustomParameterOrValue GetByID(string sPlatformIndicatorParameterID);

        /// <summary>
        /// Gets the parameter by its ID
        /// </summary>
        IParameterValue GetDefaultByID(string sPlatformIndicatorParameterID);

        /// <summary>
        /// Some text string, which can be used as an identifier for the configuration. This will be full indicator descrtiption.
        /// </summary>
        /// <returns>string which describes configurator</returns>
        string CreateDigest(string sDatasourceName);

        /// <summary>
        /// Checks whether input datasource is applicable for the Indicator configuration (is something changed in the datasource type and custom parameter constraints).
        /// </summary>
        /// <param name="dataSource">datasource</param>
        /// <returns>whether valid</returns>
        bool ValidateFor(IDataSourceDefinition dataSource);

        /// <summary>
        /// Checks the configuration without reference to any data source.
        /// </summary>
        bool Validate();
    }
}
