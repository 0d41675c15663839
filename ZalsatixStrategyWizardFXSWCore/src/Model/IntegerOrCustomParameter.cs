using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Order volume: a fixed integer or a reference to a custom parameter.
    /// </summary>
    internal class IntegerOrCustomParameter : CustomParameterOrNumber<int>, ICustomParameterOrInteger
    {
        public IntegerOrCustomParameter(OpenPositionActionBase owner)
            : base(owner)
        {
        }
    }
}
