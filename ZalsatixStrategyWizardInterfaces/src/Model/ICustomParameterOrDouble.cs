namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Double value which is either fixed or taken from a custom parameter
    /// </summary>
    public interface ICustomParameterOrDouble : IEntityReferenceOrValue<ICustomParameter, double>
    {
    }
}
