/*
 * Indicator container: Create builds a definition, Add and Remove return whether they succeeded,
 * and lookups come from IDefinitions.
 */
namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Container for indicator definitions
    /// </summary>
    public interface IIndicatorsDefinitions : IDefinitions
    {
        IIndicatorDefinition Create();

        bool Add(IIndicatorDefinition entity);

        bool Remove(IIndicatorDefinition entity);
    }
}
