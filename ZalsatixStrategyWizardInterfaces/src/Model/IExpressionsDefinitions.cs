namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Container for expressions.
    /// </summary>
    public interface IExpressionsDefinitions : IDefinitions
    {
        /// <summary>
        /// Create new expression.
        /// </summary>
        /// <returns>New instance of the expression.</returns>
        IExpressionDefinition Create();

        /// <summary>
        /// Adds expression.
        /// </summary>
        /// <param name="entity">New instance of expression.</param>
        /// <returns>whether operation succeded</returns>
        bool Add(IExpressionDefinition entity);

        /// <summary>
        /// Removes an expression from the container.
        /// </summary>
        /// <param name="entity">The entitude to be removed.</param>
        /// <returns>whether operation succeded.</returns>
        bool Remove(IExpressionDefinition entity);
    }
}
