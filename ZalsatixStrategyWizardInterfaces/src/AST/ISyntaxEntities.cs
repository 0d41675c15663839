using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// A collection of the ISyntaxEntity instances.
    /// </summary>
    public interface ISyntaxEntities : IEnumerable<ISyntaxEntity>
    {
        /// <summary>
        /// Returns the number of the entities stored in the collection.
        /// </summary>
        int Count
        {
            // Number of stored entities; valid indexer positions are 0 to Count minus 1.
            get;
        }

        /// <summary>
        /// Gets entity by its index in the collection.
        /// </summary>
        /// <param name="index">Entity's index.</param>
        /// <returns>Entity.</returns>
        ISyntaxEntity this[int index]
        {
            // Read-only by index; use Add and Remove to change the contents.
            get;
        }

        /// <summary>
        /// Purges the collection.
        /// </summary>
        void Clear();

        /// <summary>
        /// Adds syntax entity to the collection.
        /// </summary>
        /// <param name="entity">New syntax entity.</param>
        void Add(ISyntaxEntity entity);

        /// <summary>
        /// Removes the specified entity from the collection.
        /// </summary>
        /// <param name="entity">The entity to be removed.</param>
        void Remove(ISyntaxEntity entity);
    }
}
