/*
 * Emits the generated signal code for one timeframe definition. Each call first reports progress
 * through the notificator. It then either exposes the timeframe as a user-chosen period parameter
 * or writes the platform timeframe ID into a local. The three snippet helpers are built on the
 * same document and notificator, so all their output goes into one shared code document.
 */
using System;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal
{
  internal class SignalTimeframeProcessor : ABuilder
  {
    private AddLocalsDefinitionCodeSnippet mLocalsSnippet;
    private AddParameterCodeSnippet mParameterSnippet;
    private AddVariableSetupCodeSnippet mSetupVariableSnippet; 

    public SignalTimeframeProcessor( ICodeDocument document, ICodeBuildErrorNotificator notificator )
      : base( document, notificator )
    {
      mLocalsSnippet = new AddLocalsDefinitionCodeSnippet( document, notificator );
      mParameterSnippet = new AddParameterCodeSnippet( document, notificator );
      mSetupVariableSnippet = new AddVariableSetupCodeSnippet( document, notificator );
    }

    public void AddTimeframeDefinition( ITimeframeDefinition timeframe, IStrategyProject project )
    {
      mNotificator.OnInfo(
            new GeneratorEventArgs(
           String.Format(
              Resources.INF_TIMEFRAME_CODEGEN,
              timeframe.Name ) ) );

      // The project's selected-by-user marker ID picks the path, and any other ID, such as "m5",
      // is treated as a fixed platform timeframe. Because this calls Equals on
      // PlatformTimeframeID, a null ID throws here.
      if( timeframe.PlatformTimeframeID.Equals( project.Timeframes.SELECTED_BY_USER_TIMEFRAME_ID ) ) 
      {
        AddUserDefinedTimeframe( timeframe.Name, timeframe.IsTickTimeframeSelectAllowed );
      }
      else
      {
        AddTimeframeVariable( timeframe.Name, timeframe.PlatformTimeframeID );
      }
    }

    private void AddUserDefinedTimeframe( string sName, bool bIsTickSelectionAllowed )
    {
      // The local, the parameter and the setup step all use sName, so setup copies the parameter
      // of that name into the local of that name.
      mLocalsSnippet.AddLocal( sName );
      mParameterSnippet.AddPeriodParameter( sName, Resources.STR_CODEGEN_PERIOD, bIsTickSelectionAllowed );
      mSetupVariableSnippet.SetupVariableWithParameterValue( sName, sName );
    }

    private void AddTimeframeVariable( string sName, string sTimeFrameID )
    {
       mLocalsSnippet.AddLocalWithValue( sName, sTimeFrameID );
    }
  }
}
