namespace Zalsatix.StrategyWizard.Interfaces.Model.Actions
{
    /// <summary>
    /// This interface describes open positions
    /// </summary>
    public interface IOpenPositionAction : ICreateOrderAction, IModelEntity
    {
        /// <summary>
        /// Position volume. It can be a fixed value, or decimal custom pasrameter.
        /// </summary>
        ICustomParameterOrInteger Volume
        {
            // Read-only; switch between a fixed value and a parameter through the returned object.
            get;
        }

        /// <summary>
        /// Limit value. It can be a fixed value, or decimal custom pasrameter.
        /// </summary>
        ICustomParameterOrDouble Limit
        {
            get;
            // Limit and Stop can each be a fixed double or a parameter.
            set;
        }

        /// <summary>
        /// Stop value. It can be a fixed value, or decimal custom pasrameter.
        /// </summary>
        ICustomParameterOrDouble Stop
        {
            get;
            set;
        }

        /// <summary>
        /// Controls using of the trailing stop. There is an agreement, that trailing step
        /// equal to the stop value.
        /// 
        /// </summary>
        bool IsTrailingStop
        {
            // When true, the trailing step equals the stop value, so changing Stop changes both.
            get;
            set;
        }
    }
}
