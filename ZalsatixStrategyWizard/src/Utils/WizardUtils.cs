/*
 * Provides static helpers for the wizard. They resolve a project's target platform adapter,
 * classify a data source's stream kind from its timeframe, and build display text for actions and
 * function signatures. They also supply pseudo instrument and timeframe objects that stand for the
 * "selected by user" choice in dialogs. These pseudo objects take their IDs from the project's
 * collections, so they compare by ID with real platform entries. The stream-kind classification
 * depends on GetPlatformAdapter whenever the timeframe is a real platform timeframe.
 */
using System;
using System.Text;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Controllers;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Properties;


namespace Zalsatix.StrategyWizard.Utils {
  /// <summary>
  /// <para>Wizard utility class</para>
  /// </summary>
  internal class WizardUtils {
    /// <summary>
    /// A null or empty target platform ID gives null. Otherwise the ID is looked up in the main
    /// controller's available platforms, and the result of that lookup is returned.
    /// </summary>
    internal static IPlatformAdapter GetPlatformAdapter(IStrategyProject project) {
      return string.IsNullOrEmpty(project.TargetPlatformID) 
        ? null
        : MainController.Instance.AvailablePlatforms.GetByID(project.TargetPlatformID);
    }

    /// <summary> 
    /// <para>Returns pseudo instrument used as condition in strategy and data source dialogs </para>
    /// </summary>
    internal static IPlatformInstrument GetPseudoInstrumentForSelectedByUser(IStrategyProject project) {
      // Each call creates a new object carrying the project's selected-by-user instrument ID.
      return new SelectedByUserInstrument(project);
    }

    /// <summary> 
    /// <para>Returns pseudo timeframe used as timeframe in data source dialog </para>
    /// </summary>
    internal static IPlatformTimeframe GetPseudoTimeframeForSelectedByUser(IStrategyProject project) {
      return new SelectedByUserTimeframe(project);
    }

    /// <summary>
    /// Classifies a data source as Bar, Tick, Undeterminate or None. A definition without a
    /// timeframe throws ArgumentException.
    /// </summary>
    internal static CalculatedDatasourceKinds GetRealDataSourceStreamDataKind(IStrategyProject project, IDataSourceDefinition def) {

      ITimeframeDefinition tfDef = def.TimeframeDefinition;
      if (tfDef == null)
        throw new ArgumentException();

      // The selected-by-user timeframe has no platform timeframe to inspect, so the definition
      // decides. If tick selection is allowed the kind is Undeterminate; otherwise a bar stream
      // gives Bar and any other stream type gives Tick.
      if (project.Timeframes.SELECTED_BY_USER_TIMEFRAME_ID == tfDef.PlatformTimeframeID) {
        if (tfDef.IsTickTimeframeSelectAllowed)
          return CalculatedDatasourceKinds.Undeterminate;
        else if (def.StreamType == DataSourceStreamTypes.Bar)
          return CalculatedDatasourceKinds.Bar;
        else
          return CalculatedDatasourceKinds.Tick;
      }
      // For a real timeframe, its ID is looked up in the target platform's timeframes. An unknown
      // ID gives None; otherwise IsTickTimeframe chooses between Tick and Bar.
      IPlatformAdapter adapter = GetPlatformAdapter(project);
      IPlatformTimeframe ptf = adapter.Timeframes.GetByID(tfDef.PlatformTimeframeID);
      if (ptf == null)
        return CalculatedDatasourceKinds.None;

      if (!ptf.IsTickTimeframe)
        return CalculatedDatasourceKinds.Bar;
      else
        return CalculatedDatasourceKinds.Tick;
    }

    /// <summary>
    /// Maps each listed action type to its localized name from resources; any other value yields an
    /// empty string.
    /// </summary>
    internal static string GetActionTypeReadableName(ActionTypes type) {
      switch (type) {
        case ActionTypes.OpenPosition:
          return Resources.STR_OPENPOSITION_ACTION;
        case ActionTypes.ClosePosition:
          return Resources.STR_CLOSEPOSITION_ACTION;
        case ActionTypes.CloseBuyOpenSell:
          return Resources.STR_CLOSEBUYOPENSELL_ACTION;
        case ActionTypes.CloseSellOpenBuy:
          return Resources.STR_CLOSESELLOPENBUY_ACTION;
        case ActionTypes.PlaySoundSignal:
          return Resources.STR_SOUND_ACTION;
        case ActionTypes.SendEmailMessage:
          return Resources.STR_EMAIL_ACTION;
        case ActionTypes.ShowAlertMessage:
          return Resources.STR_ALERT_ACTION;
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// Builds a signature text. For example, a function Avg with parameters Price and Period gives
    /// "Avg(Price, Period) as " followed by the result type's ToString text. The first flag ensures
    /// the ", " separator appears only between names, so a function with no parameters gives "Avg()
    /// as ...".
    /// </summary>
    internal static string GetFuncDefintion(IPlatformFunction func) {
      StringBuilder sb = new StringBuilder();
      bool first = true;
      foreach (IPlatformFunctionParameter param in func.Parameters) {
        if (!first)
          sb.Append(", ");
        else
          first = false;
        sb.AppendFormat("{0}", param.Name);
      }
      return string.Format("{0}({1}) as {2}",
        func.Name,
        sb.ToString(),
        func.ResultType.ToString());
    }

    #region private classes

    /// <summary>
    /// Pseudo instrument for the "selected by user" choice: its ID is the project's
    /// selected-by-user instrument ID, its name comes from resources, and its description is empty.
    /// </summary>
    private class SelectedByUserInstrument : IPlatformInstrument, IComparable<IPlatformInstrument> {
      public SelectedByUserInstrument(IStrategyProject project) {
        mID = project.Instruments.SELECTED_BY_USER_INSTRUMENT_ID;
      }

      #region IPlatformInstrument Members

      public string ID {
        get { return mID; }
      }

      public string Name {
        get { return Resources.STR_SELECTED_BY_USER_INSTRUMENT; }
      }

      public string Description {
        get { return string.Empty; }
      }

      #endregion

      #region IComparable<IPlatformInstrument> Members

      /// <summary>
      /// Compares instruments by ID string; a null argument returns 1, so this object sorts after
      /// null.
      /// </summary>
      public int CompareTo(IPlatformInstrument other) {
        if (other == null)
          return 1;
        return mID.CompareTo(other.ID);
      }

      #endregion

      private string mID;
    }

    /// <summary>
    /// Pseudo timeframe for the "selected by user" choice. It reports IsTickTimeframe as false, and
    /// its ID is the project's selected-by-user timeframe ID.
    /// </summary>
    private class SelectedByUserTimeframe : IPlatformTimeframe, IComparable<IPlatformTimeframe> {
      public SelectedByUserTimeframe(IStrategyProject project) {
        mID = project.Timeframes.SELECTED_BY_USER_TIMEFRAME_ID;
      }

      #region IPlatformTimeframe Members

      public string ID { get { return mID; } }
      public string Name { get { return Resources.STR_SELECTED_BY_USER_TIMEFRAME; } }
      public string Description { get { return string.Empty; } }
      public bool IsTickTimeframe { get { return false; } }

      #endregion

      #region IComparable<IPlatformTimeframe> Members

      /// <summary>
      /// Compares timeframes by ID string; a null argument returns 1, so this object sorts after
      /// null.
      /// </summary>
      public int CompareTo(IPlatformTimeframe other) {
        if (other == null)
          return 1;
        return mID.CompareTo(other.ID);
      }

      #endregion

      private string mID;
    }

    #endregion
  }
}
