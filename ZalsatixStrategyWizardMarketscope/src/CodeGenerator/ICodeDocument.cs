/*
 * Declares the contracts for turning a strategy project into source text. A builder takes a
 * project, a template document and a notificator. It inserts code into the document at named
 * placeholders and reports errors, warnings and info through the notificator. The document renders
 * the finished text with AsString.
 */
namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator
{
    enum TemplateType
    {
        Strategy,
        Signal
    };

    /// <summary>
    /// Values are assigned explicitly and do not follow declaration order:
    /// Local_FunctionDeclaration is 12 and the next member is 3, so any ordering by numeric value
    /// differs from the listed order.
    /// </summary>
    enum Placeholders
    {
        Init_PropertyDefinition = 0,
        Init_ParameterDefinition = 1,
        Local_VariableDefinition = 2,
        Local_FunctionDeclaration = 12,
        Prepare_Validation = 3,
        Prepare_VariableDefinition = 4,
        Prepare_VariableSetup = 5,
        Prepare_InstanceNameSetup = 6,
        Prepare_DatasourceDefinition = 7,
        Prepare_IndicatorDefinition = 8,
        Prepare_AddCommand = 13,
        Update_IndicatorUpdate = 9,
        Update_ActivationPointProcessing = 10,
        Update_ExpressionDefinition = 11,
        HandleCommand = 14,
        MainComment = 15
    }

    internal interface ICodeDocument
    {
        /// <summary>
        /// The placeholder selects where in the template the given source text is placed.
        /// </summary>
        void AddCode (Placeholders place, string sSource);

        string AsString ();
    }

    internal interface ICodeBuildErrorNotificator
    {
        void OnError (Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs evArgs);
        void OnWarning (Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs evArgs);
        void OnInfo (Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.GeneratorEventArgs evArgs);
    }

    internal interface ICodeBuilder
    {
        string Build (Zalsatix.StrategyWizard.Interfaces.Model.IStrategyProject project, ICodeDocument template, ICodeBuildErrorNotificator notificator);
    }
}
