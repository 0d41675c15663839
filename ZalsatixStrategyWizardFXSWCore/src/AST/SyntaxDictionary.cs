/*
 * Keeps a dictionary of the names that expressions can use: fixed operators and constants,
 * functions of the target platform, and entries built from the project's custom parameters,
 * indicators, expressions and data sources. Each entry holds a name, an entry kind, a result type,
 * an ordering number and, for calls and operators, operand types. The constructor subscribes to
 * the project's paired Changing/Changed events and then fills everything through Initialize. On
 * each project edit, the Changing handler saves the item's old name. The Changed handler finds the
 * item's entries by model ID, drops them, rebuilds them from the item's current state, and raises
 * Changed with old and new names.
 */
using System;

using Zalsatix.StrategyWizard.Interfaces.AST;

using Zalsatix.StrategyWizard.FXSWCore.Model;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
  /// <summary>
  /// Add, Remove, Clear and mEntities are used here without being declared in this class, so they
  /// come from ASyntaxDictionary. Every entry added here is a SyntaxEntity, which GetForEntity
  /// depends on when it casts.
  /// </summary>
  internal class SyntaxDictionary : ASyntaxDictionary
  {
    /// <summary>
    /// Read by the Init methods and the Changed handlers to reach the project's current
    /// collections, target platform and wizard.
    /// </summary>
    private Project mProject;

    /// <summary>
    /// Both events of each pair are attached because each Changed handler reports the name captured
    /// by its Changing handler. Without the Changing subscription, the old name passed to listeners
    /// would be null or left over from an earlier edit. Initialize runs last, after all handlers
    /// are attached.
    /// </summary>
    public SyntaxDictionary(Project project)
    {
      mProject = project;

      // нам важно знать обо всех изменениях

      project.OnCustomParametersChanging += project_OnCustomParametersChanging;
      project.OnCustomParametersChanged += project_OnCustomParametersChanged;

      project.OnDataSourcesChanging += project_OnDataSourcesChanging;
      project.OnDataSourcesChanged += project_OnDataSourcesChanged;

      project.OnExpressionsChanging += project_OnExpressionsChanging;
      project.OnExpressionsChanged += project_OnExpressionsChanged;
      
      project.OnIndicatorsChanging += project_OnIndicatorsChanging;
      project.OnIndicatorsChanged += project_OnIndicatorsChanged;

      project.OnTimeframeChanging += project_OnTimeframeChanging;
      project.OnTimeframeChanged += project_OnTimeframeChanged;

      Initialize();
    }

    /// <summary>
    /// Clear runs first, so Initialize can be called again to rebuild the whole dictionary from the
    /// project's current state without duplicating entries. Fixed entries (operators, constants,
    /// platform functions) are added before the project-derived ones, so the insertion order is the
    /// same on every rebuild.
    /// </summary>
    internal void Initialize()
    {
      Clear();

      InitWithOperators();
      InitWithConstants();
      InitWithAdapterFunction();

      InitWithCustomParameters();
      InitWithIndicators();
      InitWithExpressions();
      InitWithDataSources();
    }

    /// <summary>
    /// Raised once per handled project edit, with the old and new names. A null old name means an
    /// item was added and a null new name means one was removed. On a modification both names are
    /// set, and they are equal unless the item was renamed.
    /// </summary>
    internal event EventHandler<DictionaryChangedEventaArgs> Changed;

    /// <summary>
    /// Each Changing handler stores the item's name before the edit, and the matching Changed
    /// handler reads it on Modifying and NameChanging. This relies on Changing firing before
    /// Changed for the same object. The field is not reset, so a Changed event with no preceding
    /// Changing reports whatever name was stored last.
    /// </summary>
    private string mOldCustomParameterName;
    private string mOldDataSourceName;
    private string mOldExpressionName;
    private string mOldIndicatorName;
    private string mOldTimeframeName;
    
    /// <summary>
    /// The null check keeps the last stored name when an event carries no object.
    /// </summary>
    void project_OnTimeframeChanging(object sender, OnProjectDataChangingEventArgs<ITimeframeDefinition> e)
    {
      if (e.ChangedObject != null)
        mOldTimeframeName = e.ChangedObject.Name;
    }

    void project_OnIndicatorsChanging(object sender, OnProjectDataChangingEventArgs<IIndicatorDefinition> e)
    {
      if (e.ChangedObject != null)
        mOldIndicatorName = e.ChangedObject.Name;
    }

    void project_OnExpressionsChanging(object sender, OnProjectDataChangingEventArgs<IExpressionDefinition> e)
    {
      if (e.ChangedObject != null)
        mOldExpressionName = e.ChangedObject.Name;
    }

    void project_OnDataSourcesChanging(object sender, OnProjectDataChangingEventArgs<IDataSourceDefinition> e)
    {
      if (e.ChangedObject != null)
        mOldDataSourceName = e.ChangedObject.Name;
    }

    void project_OnCustomParametersChanging(object sender, OnProjectDataChangingEventArgs<ICustomParameter> e)
    {
      if (e.ChangedObject != null)
        mOldCustomParameterName = e.ChangedObject.Name;
    }

    /// <summary>
    /// Only Modifying is handled. Adding, removing or renaming a timeframe changes no entries and
    /// raises no Changed event. The event is ignored when ChangedObject is null.
    /// </summary>
    void project_OnTimeframeChanged(object sender, OnProjectDataChangedEventArgs<ITimeframeDefinition> e)
    {
      if (e.ChangedObject != null)
      {
        switch (e.ChangeKind)
        {
          case ProjectDataChangeKinds.Modifying:
            foreach (IDataSourceDefinition source in mProject.DataSources)
            {
              // A data source depends on the timeframe when its TimeframeDefinition equals the
              // edited one. Its entries are rebuilt so that CreateFromDatasource re-evaluates
              // CalculateKind and chooses bar or tick names again.
              if (e.ChangedObject.Equals(source.TimeframeDefinition))
              {
                foreach (ISyntaxEntity def in GetForDatasource(source))
                {
                  Remove(def);
                }
                foreach (ISyntaxEntity def in CreateFromDatasource(source))
                {
                  Add(def);
                }

                // Indicators whose Datasource is the affected source are rebuilt as well, so one
                // timeframe edit can refresh several sources and their indicators. Changed is
                // still raised once after the loop, even when no source uses the timeframe.
                foreach (IIndicatorDefinition indicator in mProject.Indicators)
                {
                  if (source.Equals(indicator.Datasource))
                  {
                    foreach (ISyntaxEntity def in GetForIndicator(indicator))
                    {
                      Remove(def);
                    }
                    foreach (ISyntaxEntity def in CreateFromIndicator(indicator))
                    {
                      Add(def);
                    }
                  }
                }
              }

            }
            // Listeners receive the name stored by the Changing handler as the old name and the
            // timeframe's current name as the new one.
            OnChanged(mOldTimeframeName, e.ChangedObject.Name);
            break;
        }
      }
    }

    /// <summary>
    /// Unlike the timeframe handler, this one does not check ChangedObject for null. Adding creates
    /// the indicator's entries and reports null as the old name.
    /// </summary>
    void project_OnIndicatorsChanged(object sender, OnProjectDataChangedEventArgs<IIndicatorDefinition> e)
    {
      switch (e.ChangeKind)
      {
        case ProjectDataChangeKinds.Adding:
          foreach (ISyntaxEntity def in CreateFromIndicator(e.ChangedObject))
          {
            Add(def);
          }
          OnChanged(null, e.ChangedObject.Name);
          break;
        // The entries are found by the indicator's model ID, not by its name, so removal works
        // even when the name has already changed.
        case ProjectDataChangeKinds.Removing:
          foreach (ISyntaxEntity def in GetForIndicator(e.ChangedObject))
          {
            Remove(def);
          }
          OnChanged(e.ChangedObject.Name, null);
          break;
        case ProjectDataChangeKinds.Modifying:
        // A rename (NameChanging) is handled like Modifying: the item's entries are dropped and
        // recreated from its current state, so they carry the new name.
        case ProjectDataChangeKinds.NameChanging:
          // Entries are removed before the new ones are added, so after a rename no entries remain
          // under the old name. For example, renaming Ind to Ind2 leaves only Ind2 entries, and
          // listeners receive ("Ind", "Ind2").
          foreach (ISyntaxEntity def in GetForIndicator(e.ChangedObject))
          {
            Remove(def);
          }
          foreach (ISyntaxEntity def in CreateFromIndicator(e.ChangedObject))
          {
            Add(def);
          }
          OnChanged(mOldIndicatorName, e.ChangedObject.Name);
          break;
      }
    }
    
    /// <summary>
    /// Same pattern as the indicator handler: Adding builds entries, Removing drops those that
    /// match the expression's ID, and Modifying or NameChanging rebuilds them. A rebuild also picks
    /// up a new formula result type.
    /// </summary>
    void project_OnExpressionsChanged(object sender, OnProjectDataChangedEventArgs<IExpressionDefinition> e)
    {
      switch (e.ChangeKind)
      {
        case ProjectDataChangeKinds.Adding:
          foreach (ISyntaxEntity def in CreateFromExpression(e.ChangedObject))
          {
            Add(def);
          }
          OnChanged(null, e.ChangedObject.Name);
          break;
        case ProjectDataChangeKinds.Removing:
          foreach (ISyntaxEntity def in GetForExpression(e.ChangedObject))
          {
            Remove(def);
          }
          OnChanged(e.ChangedObject.Name, null);
          break;
        case ProjectDataChangeKinds.Modifying:
        case ProjectDataChangeKinds.NameChanging:
          foreach (ISyntaxEntity def in GetForExpression(e.ChangedObject))
          {
            Remove(def);
          }
          foreach (ISyntaxEntity def in CreateFromExpression(e.ChangedObject))
          {
            Add(def);
          }
          OnChanged(mOldExpressionName, e.ChangedObject.Name);
          break;
      }
    }

    /// <summary>
    /// Same pattern as the other handlers. Unlike the timeframe path, indicators that read from
    /// this source are not rebuilt here. Only the source's own 2 or 16 entries are replaced.
    /// </summary>
    void project_OnDataSourcesChanged(object sender, OnProjectDataChangedEventArgs<IDataSourceDefinition> e)
    {
      switch (e.ChangeKind)
      {
        case ProjectDataChangeKinds.Adding:
          foreach (ISyntaxEntity def in CreateFromDatasource(e.ChangedObject))
          {
            Add(def);
          }
          OnChanged(null, e.ChangedObject.Name);
          break;
        case ProjectDataChangeKinds.Removing:
          foreach (ISyntaxEntity def in GetForDatasource(e.ChangedObject))
          {
            Remove(def);
          }
          OnChanged(e.ChangedObject.Name, null);
          break;
        case ProjectDataChangeKinds.Modifying:
        case ProjectDataChangeKinds.NameChanging:
          foreach (ISyntaxEntity def in GetForDatasource(e.ChangedObject))
          {
            Remove(def);
          }
          foreach (ISyntaxEntity def in CreateFromDatasource(e.ChangedObject))
          {
            Add(def);
          }
          OnChanged(mOldDataSourceName, e.ChangedObject.Name);
          break;
      }
    }

    /// <summary>
    /// Same pattern as the other handlers. Rebuilding on Modifying lets the single entry follow a
    /// change of the parameter's ValueType.
    /// </summary>
    void project_OnCustomParametersChanged(object sender, OnProjectDataChangedEventArgs<ICustomParameter> e)
    {
      switch (e.ChangeKind)
      {
        case ProjectDataChangeKinds.Adding:
          foreach (ISyntaxEntity def in CreateFromCustomParameter(e.ChangedObject))
          {
            Add(def);
          }
          OnChanged(null, e.ChangedObject.Name);
          break;
        case ProjectDataChangeKinds.Removing:
          foreach (ISyntaxEntity def in GetForCustomParameter(e.ChangedObject))
          {
            Remove(def);
          }
          OnChanged(e.ChangedObject.Name, null);
          break;
        case ProjectDataChangeKinds.Modifying:
        case ProjectDataChangeKinds.NameChanging:
          foreach (ISyntaxEntity def in GetForCustomParameter(e.ChangedObject))
          {
            Remove(def);
          }
          foreach (ISyntaxEntity def in CreateFromCustomParameter(e.ChangedObject))
          {
            Add(def);
          }
          OnChanged(mOldCustomParameterName, e.ChangedObject.Name);
          break;
      }
    }

    /// <summary>
    /// The null check skips raising the event when no listener is attached. A new
    /// DictionaryChangedEventaArgs is built for each call.
    /// </summary>
    private void OnChanged(string oldName, string newName)
    {
      if (Changed != null)
        Changed(this, new DictionaryChangedEventaArgs(oldName, newName));
    }

    #region Add additional elements in the dictionary

    /// <summary>
    /// Constants use ordering number 0, the same value that custom parameters use. true and false
    /// are Boolean only.
    /// </summary>
    void InitWithConstants()
    {
      Add(new SyntaxEntity("true", SyntaxEntityTypes.Constant, PlatformValueTypes.Boolean, 0));
      Add(new SyntaxEntity("false", SyntaxEntityTypes.Constant, PlatformValueTypes.Boolean, 0));
      
      // "nil" is registered twice, once as Date and once as Stream. A lookup by name
      // alone returns both, and the type decides which applies.
      Add(new SyntaxEntity("nil", SyntaxEntityTypes.Constant, PlatformValueTypes.Date, 0));
      Add(new SyntaxEntity("nil", SyntaxEntityTypes.Constant, PlatformValueTypes.Stream, 0));
    }

    /// <summary>
    /// Each arithmetic and comparison operator is registered once per operand pair: Double/Double,
    /// Integer/Integer, Integer/Double and Double/Integer. All four are needed to match mixed
    /// operands. The fourth argument orders them as follows: unary minus 30; * and / 20; + and -
    /// 10; comparisons 9; .not. 8; .and. and .or. 7. Functions and references use 5.
    /// </summary>
    void InitWithOperators()
    {
      // In each group of four, the first two operand types are equal and the result has that type.
      // The two mixed rows return Double. For example, Integer + Double matches the third row and
      // yields Double, while Integer + Integer yields Integer.
      Add(new SyntaxEntity("+", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Double, 10, PlatformValueTypes.Double, PlatformValueTypes.Double));
      Add(new SyntaxEntity("+", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer, 10, PlatformValueTypes.Integer, PlatformValueTypes.Integer));
      Add(new SyntaxEntity("+", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Double, 10, PlatformValueTypes.Integer, PlatformValueTypes.Double));
      Add(new SyntaxEntity("+", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Double, 10, PlatformValueTypes.Double, PlatformValueTypes.Integer));

      Add(new SyntaxEntity("-", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Double, 10, PlatformValueTypes.Double, PlatformValueTypes.Double));
      Add(new SyntaxEntity("-", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer, 10, PlatformValueTypes.Integer, PlatformValueTypes.Integer));
      Add(new SyntaxEntity("-", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Double, 10, PlatformValueTypes.Integer, PlatformValueTypes.Double));
      Add(new SyntaxEntity("-", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Double, 10, PlatformValueTypes.Double, PlatformValueTypes.Integer));

      // Unary minus takes one operand and keeps its type, Double or Integer. It has no mixed form.
      Add(new SyntaxEntity("-", SyntaxEntityTypes.UnaryOperator, PlatformValueTypes.Double, 30, PlatformValueTypes.Double));
      Add(new SyntaxEntity("-", SyntaxEntityTypes.UnaryOperator, PlatformValueTypes.Integer, 30, PlatformValueTypes.Integer));

      Add(new SyntaxEntity("*", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Double, 20, PlatformValueTypes.Double, PlatformValueTypes.Double));
      Add(new SyntaxEntity("*", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer, 20, PlatformValueTypes.Integer, PlatformValueTypes.Integer));
      Add(new SyntaxEntity("*", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Double, 20, PlatformValueTypes.Integer, PlatformValueTypes.Double));
      Add(new SyntaxEntity("*", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Double, 20, PlatformValueTypes.Double, PlatformValueTypes.Integer));

      Add(new SyntaxEntity("/", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Double, 20, PlatformValueTypes.Double, PlatformValueTypes.Double));
      Add(new SyntaxEntity("/", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer, 20, PlatformValueTypes.Integer, PlatformValueTypes.Integer));
      Add(new SyntaxEntity("/", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Double, 20, PlatformValueTypes.Integer, PlatformValueTypes.Double));
      Add(new SyntaxEntity("/", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Double, 20, PlatformValueTypes.Double, PlatformValueTypes.Integer));

      // Comparisons follow the same four operand pairs as arithmetic but always return Boolean. ==
      // is registered only for these numeric pairs, so no Boolean/Boolean entry exists for it.
      Add(new SyntaxEntity(">", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Double));
      Add(new SyntaxEntity(">", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Integer));
      Add(new SyntaxEntity(">", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Double));
      Add(new SyntaxEntity(">", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Integer));

      Add(new SyntaxEntity("<", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Double));
      Add(new SyntaxEntity("<", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Integer));
      Add(new SyntaxEntity("<", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Double));
      Add(new SyntaxEntity("<", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Integer));

      Add(new SyntaxEntity(">=", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Double));
      Add(new SyntaxEntity(">=", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Integer));
      Add(new SyntaxEntity(">=", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Double));
      Add(new SyntaxEntity(">=", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Integer));

      Add(new SyntaxEntity("<=", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Double));
      Add(new SyntaxEntity("<=", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Integer));
      Add(new SyntaxEntity("<=", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Double));
      Add(new SyntaxEntity("<=", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Integer));

      Add(new SyntaxEntity("==", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Double));
      Add(new SyntaxEntity("==", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Integer));
      Add(new SyntaxEntity("==", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Double));
      Add(new SyntaxEntity("==", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Integer));

      // The logical operators accept only Boolean operands and return Boolean. Only .not. is
      // unary.
      Add(new SyntaxEntity(".and.", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 7, PlatformValueTypes.Boolean, PlatformValueTypes.Boolean));
      Add(new SyntaxEntity(".or.", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Boolean, 7, PlatformValueTypes.Boolean, PlatformValueTypes.Boolean));
      Add(new SyntaxEntity(".not.", SyntaxEntityTypes.UnaryOperator, PlatformValueTypes.Boolean, 8, PlatformValueTypes.Boolean));

    }

    void InitWithAdapterFunction()
    {
      // The adapter is looked up by the project's TargetPlatformID among the wizard's available
      // platforms. No event here follows a change of target platform, so new platform functions
      // appear only when Initialize runs again.
      IPlatformAdapter adapter = mProject.Wizard.AvailablePlatforms.GetByID(mProject.TargetPlatformID);
      // A project without a target platform (a new one) has no platform functions yet.
      if (adapter == null)
        return;
      // Each embedded function gives exactly one entry, so two functions with the same name but
      // different parameters become two entries that differ in their operand lists.
      foreach (IPlatformFunction func in adapter.EmbeddedFunctions)
      {
        foreach (ISyntaxEntity def in CreateFromPlatformFunction(func))
        {
          Add(def);
        }
      }
    }

    /// <summary>
    /// Indicators are built from their current configuration. An indicator whose configuration or
    /// platform indicator is missing adds nothing here.
    /// </summary>
    void InitWithIndicators()
    {
      foreach (IIndicatorDefinition def in mProject.Indicators)
      {
        foreach (ISyntaxEntity entity in CreateFromIndicator(def))
        {
          Add(entity);
        }
      }
    }

    void InitWithCustomParameters()
    {
      foreach (ICustomParameter def in mProject.CustomParameters)
      {
        foreach (ISyntaxEntity ed in CreateFromCustomParameter(def))
        {
          Add(ed);
        }
      }
    }

    /// <summary>
    /// Data sources are added last, after expressions. Each source adds 2 or 16 entries, depending
    /// on CalculateKind.
    /// </summary>
    void InitWithDataSources()
    {
      foreach (IDataSourceDefinition def in mProject.DataSources)
      {
        foreach (ISyntaxEntity ed in CreateFromDatasource(def))
        {
          Add(ed);
        }
      }
    }

    /// <summary>
    /// Each expression adds a single Variable entry whose type comes from its formula.
    /// </summary>
    void InitWithExpressions()
    {
      foreach (IExpressionDefinition def in mProject.Expressions)
      {
        foreach (ISyntaxEntity ed in CreateFromExpression(def))
        {
          Add(ed);
        }          
      }
    }

    /// <summary>
    /// Built once, when the type loads. Each entry is "." followed by a bar property name for one
    /// of eight bar fields. For example, a source named S gets eight names of the form
    /// S.&lt;property&gt;.
    /// </summary>
    private static string[] msBarFuncModificators = new string[] { "." + CoreUtils.GetBarStreamPropertyName(DatasourceValueTypes.BarClosePrice), 
      "." + CoreUtils.GetBarStreamPropertyName(DatasourceValueTypes.BarHighPrice), 
      "." + CoreUtils.GetBarStreamPropertyName(DatasourceValueTypes.BarLowPrice), 
      "." + CoreUtils.GetBarStreamPropertyName(DatasourceValueTypes.BarOpenPrice), 
      "." + CoreUtils.GetBarStreamPropertyName(DatasourceValueTypes.BarMedianPrice), 
      "." + CoreUtils.GetBarStreamPropertyName(DatasourceValueTypes.BarTypicalPrice), 
      "." + CoreUtils.GetBarStreamPropertyName(DatasourceValueTypes.BarWeightedPrice), 
      "." + CoreUtils.GetBarStreamPropertyName(DatasourceValueTypes.BarVolume)};

    #endregion

    #region Create dictionary entities


    /// <summary>
    /// Returns a list, not a single entry, so this method has the same shape as the other Create
    /// methods.
    /// </summary>
    private ISyntaxEntities CreateFromPlatformFunction(IPlatformFunction func)
    {
      SyntaxEntities entityList = new SyntaxEntities();
      // Platform functions use ordering number 5. Operand types are added in the order of
      // func.Parameters, which gives the expected argument order. AssociatedEntity holds the
      // function object; it is not matched by GetForEntity, since no Get method is called for
      // platform functions.
      SyntaxEntity entity = new SyntaxEntity(func.Name, SyntaxEntityTypes.Function, func.ResultType, 5);
      foreach (IPlatformFunctionParameter param in func.Parameters)
      {
        entity.Operands.Add(param.ParameterType);
      }
      entity.AssociatedEntity = func;

      entityList.Add(entity);
      return entityList;
    }

    /// <summary>
    /// An indicator without a configuration or a platform indicator gets no entries at all. With
    /// zero or one output stream, it gets its own name. With more, each stream becomes
    /// "Name.Stream". Every name gets two entries: a call taking a Period (bars back) and returning
    /// Double, and a Stream reference. For example, an indicator Ind with streams A and B yields Ind.A
    /// and Ind.B, four entries in total.
    /// </summary>
    private ISyntaxEntities CreateFromIndicator(IIndicatorDefinition def)
    {
      SyntaxEntities entityList = new SyntaxEntities();       
      if (def.PlatformIndicatorConfiguration != null &&
        def.PlatformIndicatorConfiguration.Indicator != null)
      {
        // Zero or one output stream keeps the bare name; two or more streams get qualified names.
        // The two entries for each name share that name and differ only in entry kind and result
        // type.
        if (def.PlatformIndicatorConfiguration.Indicator.OutputStreams.Count < 2)
        {
          SyntaxEntity entity = new SyntaxEntity(def.Name, SyntaxEntityTypes.Function, PlatformValueTypes.Double, 5, PlatformValueTypes.Period);
          entity.AssociatedEntity = def;
          entityList.Add(entity);

          SyntaxEntity entityArray = new SyntaxEntity(def.Name, SyntaxEntityTypes.Variable, PlatformValueTypes.Stream, 5);
          entityArray.AssociatedEntity = def;
          entityList.Add(entityArray);
        }
        else
        {
          foreach (IPlatformIndicatorOutputStream stream in def.PlatformIndicatorConfiguration.Indicator.OutputStreams)
          {
            // The name is the indicator name, a dot, and the stream name. For example, indicator
            // Ind with stream Upper gives Ind.Upper, used for both the Period call and the Stream
            // reference.
            string functionName = string.Format("{0}.{1}", def.Name, stream.Name);
            SyntaxEntity entity = new SyntaxEntity(functionName, SyntaxEntityTypes.Function, PlatformValueTypes.Double, 5, PlatformValueTypes.Period);
            entity.AssociatedEntity = def;
            entityList.Add(entity);

            SyntaxEntity entityArray = new SyntaxEntity(functionName, SyntaxEntityTypes.Variable, PlatformValueTypes.Stream, 5);
            entityArray.AssociatedEntity = def;
            entityList.Add(entityArray);
          }
        }
      }
      return entityList;
    }

    /// <summary>
    /// Unlike sources and indicators, an expression gets no call form that takes a Period, only a
    /// Variable entry.
    /// </summary>
    private ISyntaxEntities CreateFromExpression(IExpressionDefinition def)
    {
      SyntaxEntities entityList = new SyntaxEntities();
      // The entry type follows the formula's result type, so changing the formula's type needs a
      // rebuild through the Modifying path.
      SyntaxEntity entity = new SyntaxEntity(def.Name, SyntaxEntityTypes.Variable, def.Formula.ResultType, 5);
      entity.AssociatedEntity = def;
      entityList.Add(entity);
      return entityList;
    }

    /// <summary>
    /// A source that may give bars (bar, undetermined or not yet set) gets one name per bar suffix:
    /// 8 names and 16 entries. A tick source gets only its bare name: 2 entries.
    /// </summary>
    private ISyntaxEntities CreateFromDatasource(IDataSourceDefinition def)
    {
      string[] funcModificators;
      // Every kind other than Tick takes the shared bar-suffix array. Because the array is static,
      // a rebuild does not allocate a new one.
      if (def.CalculateKind() != CalculatedDatasourceKinds.Tick)
        funcModificators = msBarFuncModificators;
      else
        funcModificators = new string[] { String.Empty };

      SyntaxEntities entityList = new SyntaxEntities();
      foreach (string funcModificator in funcModificators)
      {
        // Each name gets a Function entry that takes a Period and returns Double, plus a Stream
        // Variable entry. Both point to the same source for the later lookup by ID.
        SyntaxEntity entity = new SyntaxEntity(def.Name + funcModificator, SyntaxEntityTypes.Function, PlatformValueTypes.Double, 5, PlatformValueTypes.Period);
        entity.AssociatedEntity = def;
        entityList.Add(entity);

        SyntaxEntity entityArray = new SyntaxEntity(def.Name + funcModificator, SyntaxEntityTypes.Variable, PlatformValueTypes.Stream, 5);
        entityArray.AssociatedEntity = def;
        entityList.Add(entityArray);
      }
      return entityList;
    }

    /// <summary>
    /// Custom parameters use ordering number 0, like constants, and take their type from ValueType.
    /// They have no Period form.
    /// </summary>
    private ISyntaxEntities CreateFromCustomParameter(ICustomParameter def)
    {
      SyntaxEntities entityList = new SyntaxEntities();
      SyntaxEntity entity = new SyntaxEntity(def.Name, SyntaxEntityTypes.Variable, def.ValueType, 0);
      entity.AssociatedEntity = def;
      entityList.Add(entity);
      return entityList;
    }
    #endregion

    #region Get by object entities

    /// <summary>
    /// The four typed wrappers fix T for GetForEntity. For example, T = IIndicatorDefinition limits
    /// matches to entries whose associated object is an indicator.
    /// </summary>
    private ISyntaxEntities GetForIndicator(IIndicatorDefinition def)
    {
      return GetForEntity(def);
    }

    private ISyntaxEntities GetForExpression(IExpressionDefinition def)
    {
      return GetForEntity(def);
    }

    private ISyntaxEntities GetForDatasource(IDataSourceDefinition def)
    {
      return GetForEntity(def);
    }

    private ISyntaxEntities GetForCustomParameter(ICustomParameter def)
    {
      return GetForEntity(def);
    }

    /// <summary>
    /// Returns a new list rather than a view of mEntities. The handlers can therefore call Remove
    /// while looping over the result without changing the collection being walked. If def does not
    /// implement IModelEntity, the result is empty.
    /// </summary>
    private ISyntaxEntities GetForEntity<T>(T def)
    {
      SyntaxEntities entityList = new SyntaxEntities();
      // Each entry is cast to SyntaxEntity to read AssociatedEntity. Operator and constant entries
      // have a null AssociatedEntity, so the `is T` test rejects them.
      foreach (ISyntaxEntity entity in mEntities)
      {
        // A match needs the associated object to be of type T, and its IModelEntity ID must equal
        // the ID of def. Because the match uses ID and not name, entries made under an old name
        // are still found after a rename.
        if (((SyntaxEntity)entity).AssociatedEntity is T &&
          def is IModelEntity &&
          ((IModelEntity)((SyntaxEntity)entity).AssociatedEntity).ID.Equals(((IModelEntity)def).ID))
        {
          entityList.Add(entity);
        }
      }
      return entityList;
    }

    #endregion
  }
}
