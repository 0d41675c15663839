/*
 * Emits strategy code for one data source per call. It declares two locals, the source itself and
 * an id_ variable holding its index, and adds the shared price-type parameter when needed. It then
 * adds an update subscription that names the source's instrument and timeframe. The data source
 * and parameter snippets come from the Strategy snippets, while the aliases take the locals and
 * setup snippets from the Signal generator. One builder should handle all sources of a strategy,
 * because the flag guarding the shared price-type parameter lives in the instance.
 */
using System;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets;
using AddLocalsDefinitionCodeSnippet = Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets.AddLocalsDefinitionCodeSnippet;
using AddVariableSetupCodeSnippet = Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets.AddVariableSetupCodeSnippet;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy
{
    internal class StrategyDataSourceBuilder : ABuilder
  {
    private AddDatasourceCodeSnippet mDSSnippet;
    private AddLocalsDefinitionCodeSnippet mLocalsSnippet;
    private AddVariableSetupCodeSnippet mSetupVarSnippet;
    private AddParameterCodeSnippet mAddParamCodeSnippet;
    /// <summary>
    /// Becomes true after the first UserSelected source emits the PriceType parameter and is never
    /// reset.
    /// </summary>
    private bool mPriceTypeParameterDefined;

    public StrategyDataSourceBuilder( ICodeDocument document, ICodeBuildErrorNotificator notificator )
      : base( document, notificator )
    {
        mDSSnippet = new AddDatasourceCodeSnippet( document, notificator );
        mSetupVarSnippet = new AddVariableSetupCodeSnippet( document, notificator );
        mLocalsSnippet = new AddLocalsDefinitionCodeSnippet( document, notificator );
        mAddParamCodeSnippet = new AddParameterCodeSnippet( document, notificator );

        mPriceTypeParameterDefined = false;
    }

    public void AddDataSource( IDataSourceDefinition dsDef, int index )
    {
      mNotificator.OnInfo( 
        new GeneratorEventArgs(
           String.Format( 
              Resources.INF_DATASOURCE_CODEGEN, 
              dsDef.Name ) ) );

      mLocalsSnippet.AddLocal( dsDef.Name );
      // For a source named ds1 at index 2, this gives the local id_ds1 set to 2, and that name is
      // passed to the subscription below.
      string id = String.Format( "id_{0}", dsDef.Name );
      mLocalsSnippet.AddLocalWithValue( id, index );

      // The shared "PriceType" parameter and mPriceType local are emitted only once per builder,
      // however many UserSelected sources exist.
      if( dsDef.PriceType == PriceTypes.UserSelected && !mPriceTypeParameterDefined )
      {
         mAddParamCodeSnippet.AddPriceTypeParameter( "PriceType", "Price type" );
         mLocalsSnippet.AddLocal( "mPriceType" );
         // The literal Bid is passed with its quotes as a code fragment, so mPriceType is set up
         // from comparing the PriceType parameter against the string Bid.
         mSetupVarSnippet.SetupVariableWithCodePart( "mPriceType", mSetupVarSnippet.GetSourceForCompareWithParamValue( "PriceType", "\"Bid\"" ) );

         mPriceTypeParameterDefined = true;
      }

      // UserSelected sources pass the runtime variable name; fixed ones pass a constant that is
      // true only for Bid, so Ask gives false.
      if( dsDef.PriceType == PriceTypes.UserSelected )
   { 
        // The timeframe name passed here is the same name StrategyTimeframeProcessor gives to that
        // timeframe's local.
        mDSSnippet.AddDataSourceUpdateSubscription(
           dsDef.Name,
           id,
           dsDef.InstrumentDefinition.Name,
           dsDef.TimeframeDefinition.Name,
           "mPriceType",
           dsDef.StreamType );
   }
   else
   {
        mDSSnippet.AddDataSourceUpdateSubscription( 
           dsDef.Name, 
           id, 
           dsDef.InstrumentDefinition.Name,
           dsDef.TimeframeDefinition.Name,
           dsDef.PriceType == PriceTypes.Bid,
           dsDef.StreamType );
      }
    }
  }
}
