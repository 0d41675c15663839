using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// A dictionary which will be used during the construction of formula abstract syntax tree.
    /// </summary>
    public interface ISyntaxDictionary : ISyntaxEntities
    {
        /// <summary>
        /// Finds the first entity in the dictionary by its name.
        /// </summary>
        /// <param name="sName">The name of the syntax entity.</param>
        /// <param name="entityType">The type of the entity.</param>
        /// <param name="returnType">The entity result type.</param>
        /// <param name="expectedOperandsTypes">The types of the operands required by entity.</param>
        /// <returns>Founded entity.</returns>
        ISyntaxEntity FindFirst(string sName, SyntaxEntityTypes entityType, PlatformValueTypes returnType, params PlatformValueTypes[] expectedOperandsTypes);

        /// <summary>
        /// Finds all entities with the specified name in the dictionary.
        /// </summary>
        /// <param name="sName">The entity's name.</param>
        /// <returns>Founded entities.</returns>
        ISyntaxEntities FindAll(string sName);

        /// <summary>
        /// Selects entities by its name and type
        /// </summary>
        /// <param name="name">The entitude name.</param>
        /// <param name="entityType">The entitude type.</param>
        /// <param name="expectedOperandsTypes">The types of the operands required by entity.</param>
        /// <returns>Selected entities.</returns>
        IEnumerable<ISyntaxEntity> Select(string name, SyntaxEntityTypes entityType, params PlatformValueTypes[] expectedOperandsTypes);
    }
}
