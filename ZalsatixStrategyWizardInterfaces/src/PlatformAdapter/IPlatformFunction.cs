using Zalsatix.StrategyWizard.Interfaces.AST;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represents building function.
    /// </summary>
    public interface IPlatformFunction : IFormulaTermEntity
    {
        /// <summary>
        /// function ID, which will be used during the code generation
        /// it will be omited as functions has same name, but different parameters.
        /// it should be unique.
        /// </summary>
        string ID
        {
            // Unique even when several functions share a name with different parameters; used when
            // generating code.
            get;
        }

        /// <summary>
        /// function name as in description
        /// </summary>
        string Name
        {
            // Not unique; overloads share it.
            get;
        }

        //function description
        string Description
        {
            get;
        }

        //function parameters
        IPlatformFunctionParameters Parameters
        {
            // Parameter order is the call order.
            get;
        }

        //function result type
        PlatformValueTypes ResultType
        {
            // Checked against the operand types a formula expects.
            get;
        }
    }
}
