using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// Syntax entitude description.
    /// </summary>
    public interface ISyntaxEntity
    {
        /// <summary>
        /// Entity's name.
        /// </summary>
        string Name
        {
            // Settable; the dictionary finds entities by this name, so renaming changes how
            // formulas resolve.
            get;
            set;
        }

        /// <summary>
        /// Associated operands types.
        /// </summary>
        ISyntaxEntityOperands Operands
        {
            // Ordered operand types; matched against expectedOperandsTypes during dictionary
            // lookups.
            get;
        }

        /// <summary>
        /// Entity type.
        /// </summary>
        SyntaxEntityTypes Type
        {
            get;
            set;
        }

        /// <summary>
        /// Entity's result type.
        /// </summary>
        PlatformValueTypes ResultType
        {
            // The value type this term produces; parents check it against their own operand types.
            get;
            set;
        }

        /// <summary>
        /// Entity's priority
        /// </summary>
        int Priority
        {
            // Operator precedence used while building the tree; a higher value binds more tightly.
            get;
            set;
        }

        /// <summary>
        /// As the name suggests, converts entity to a string.
        /// </summary>
        /// <returns>Entity as a string.</returns>
        string AsString();

        /// <summary>
        /// Entity, associated with the item.
        /// </summary>
        IFormulaTermEntity AssociatedEntity
        {
            // The project or platform entity this term stands for, for example an indicator or
            // parameter.
            get;
        }
    }

    /// <summary>
    /// A collection of the syntax entity operands.
    /// </summary>
    public interface ISyntaxEntityOperands
    {
        /// <summary>
        /// Returns the number of operands.
        /// </summary>
        int Count
        {
            // Number of operands; zero for constants and values.
            get;
        }

        /// <summary>
        /// Gets the operand by its index in the collection.
        /// </summary>
        /// <param name="index">operand's index</param>
        /// <returns>operand by its index.</returns>
        PlatformValueTypes this[int index]
        {
            // Operand types are read by position, so order matters for overload matching.
            get;
        }

        /// <summary>
        /// Inserts operand to the collection.
        /// </summary>
        /// <param name="index">operand's index.</param>
        /// <param name="type">operand expected result.</param>
        void Insert(int index, PlatformValueTypes type);

        /// <summary>
        /// Adds operand to the collection. 
        /// </summary>
        /// <param name="type">operand expected result.</param>
        void Add(PlatformValueTypes type);

        /// <summary>
        /// Removes operand from the collection
        /// </summary>
        /// <param name="index">operand's index.</param>
        void Remove(int index);
    }
}
