namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Defines project activation point (point will birs event)
    /// </summary>
    public interface IActivationPointDefinition : IModelEntity
    {
        /// <summary>
        /// The timeframe whose period triggers the event.
        /// </summary>
        ITimeframeDefinition EventPeriodTimeframe
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only; edit the formula itself instead of swapping it.
        /// </summary>
        ILogicalFormula Condition
        {
            get;
        }

        /// <summary>
        /// Actions run when Condition is true.
        /// </summary>
        IActionDefinitions Actions
        {
            get;
        }
    }
}
