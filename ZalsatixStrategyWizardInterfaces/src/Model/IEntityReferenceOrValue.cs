namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// This interface can be used as a property's type if its value can be fixed or it value can be retrieved from ModelEntity
    /// </summary>
    /// <typeparam name="TEntityType">Model entity type</typeparam>
    /// <typeparam name="TValueType">Values type</typeparam>
    public interface IEntityReferenceOrValue<TEntityType, TValueType>
    {
        /// <summary>
        /// whether property's value is fixed
        /// </summary>
        bool IsValue
        {
            // Selects which of Value or Entity is used; the other is ignored.
            get;
        }

        /// <summary>
        /// fixed value (used, when IsValue = true)
        /// </summary>
        TValueType Value
        {
            get;
            // Read only when IsValue is true.
            set;
        }

        /// <summary>
        /// model entity reference (used, when IsValue = false)
        /// </summary>
        TEntityType Entity
        {
            get;
            // Read only when IsValue is false.
            set;
        }
    }
}
