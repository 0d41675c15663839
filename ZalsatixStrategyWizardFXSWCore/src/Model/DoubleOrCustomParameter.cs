using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Limit or stop: a fixed double or a reference to a custom parameter.
    /// </summary>
    internal class DoubleOrCustomParameter : CustomParameterOrNumber<double>, ICustomParameterOrDouble
    {
        public DoubleOrCustomParameter(OpenPositionActionBase owner)
            : base(owner)
        {
        }
    }
}
