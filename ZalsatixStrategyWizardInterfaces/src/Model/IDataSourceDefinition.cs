using Zalsatix.StrategyWizard.Interfaces.AST;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Data source definition.
    /// </summary>
    public interface IDataSourceDefinition : IModelEntity, IFormulaTermEntity
    {
        //Data-stream associated instrument
        IInstrumentDefinition InstrumentDefinition
        {
            // Data source instrument and timeframe are references to project definitions, not
            // copies.
            get;
            set;
        }

        //Data-stream associated timeframe
        ITimeframeDefinition TimeframeDefinition
        {
            get;
            set;
        }

        // data-stream type
        DataSourceStreamTypes StreamType
        {
            // Stream kind; CalculateKind derives tick, bar or undetermined from these settings.
            get;
            set;
        }

        //calculate kind
        CalculatedDatasourceKinds CalculateKind();

        // price type
        PriceTypes PriceType
        {
            get;
            set;
        }
    }
}
