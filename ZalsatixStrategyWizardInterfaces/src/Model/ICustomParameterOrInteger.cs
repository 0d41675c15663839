namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Integer value which is either fixed or taken from a custom parameter
    /// </summary>
    public interface ICustomParameterOrInteger : IEntityReferenceOrValue<ICustomParameter, int>
    {
    }
}
