/*
 * Tracks, for each attached project, the list of names taken by its entities, so callers can ask
 * whether a new name is free. AttachProject seeds the list from the project's seven entity
 * collections. It then subscribes to each collection's rename event and to the project's seven
 * change events. From then on, additions and removals add or drop one copy of a name, and renames
 * swap the old name for the new one. A project must be attached before IsNameUnique is asked about
 * it, and all callers share the one instance reached through Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalsatix.StrategyWizard.FXSWCore.Model;

namespace Zalsatix.StrategyWizard.FXSWCore.Services
{
    /// <summary>
    /// Service which verifies the uniqueness of names in projects
    /// </summary>
    internal class NamesUniquenessService
    {
        /// <summary>
        /// Project map to list of names names. Conteins all unique names in the project.
        /// Singletone
        /// </summary>
        private Dictionary<Interfaces.Model.IStrategyProject, List<string>> mProjectNames;

        /// <summary>
        /// Created lazily by Instance. The private constructor keeps it the only instance.
        /// </summary>
        private static NamesUniquenessService msInstance;

        /// <summary>
        /// Returns instance of the NamesUniquenessService
        /// </summary>
        public static NamesUniquenessService Instance
        {
            get
            {
                // The instance is created on first access and reused after that; nothing in this
                // class resets it.
                if (msInstance == null)
                    msInstance = new NamesUniquenessService();
                return msInstance;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        private NamesUniquenessService()
        {
            // The dictionary starts empty, so IsNameUnique throws for every project until
            // AttachProject is called for it.
            mProjectNames = new Dictionary<Interfaces.Model.IStrategyProject, List<string>>();
        }

        /// <summary>
        /// Attach projects to the service
        /// </summary>
        /// <param name="project">a project</param>
        public void AttachProject(Interfaces.Model.IStrategyProject project)
        {
            // Reattaching starts from a fresh list, so names collected earlier are dropped and
            // counted again from the current entities.
            DetachProject(project);

            List<string> names = new List<string>();
            // The list is stored before it is filled; the loops below fill it in place through the
            // same reference.
            mProjectNames.Add(project, names);
            // Each entity adds its name, so a name two entities share stays taken until both
            // give it up.
            foreach (var entity in project.Timeframes)
            {
                // Names are taken as they are now, and a null or empty name is added like any
                // other.
                names.Add(entity.Name);
            }
            ((TimeframesDefinitions)project.Timeframes).EntityNameChanged += new EventHandler<EntityNameChangedEventArgs>(NamesUniquenessService_EntityNameChanged);
            // As with Timeframes just above, the collection is cast to its concrete class to reach
            // EntityNameChanged. A project whose collection is of another type makes the cast
            // throw InvalidCastException.
            foreach (var entity in project.Instruments)
            {
                names.Add(entity.Name);
            }
            ((InstrumentsDefinitions)project.Instruments).EntityNameChanged += new EventHandler<EntityNameChangedEventArgs>(NamesUniquenessService_EntityNameChanged);
            foreach (var entity in project.DataSources)
            {
                names.Add(entity.Name);
            }
            ((DataSourcesDefinitions)project.DataSources).EntityNameChanged += new EventHandler<EntityNameChangedEventArgs>(NamesUniquenessService_EntityNameChanged);
            foreach (var entity in project.CustomParameters)
            {
                names.Add(entity.Name);
            }
            ((CustomParameters)project.CustomParameters).EntityNameChanged += new EventHandler<EntityNameChangedEventArgs>(NamesUniquenessService_EntityNameChanged);
            foreach (var entity in project.Indicators)
            {
                names.Add(entity.Name);
            }
            ((IndicatorsDefinitions)project.Indicators).EntityNameChanged += new EventHandler<EntityNameChangedEventArgs>(NamesUniquenessService_EntityNameChanged);
            foreach (var entity in project.Expressions)
            {
                names.Add(entity.Name);
            }
            ((ExpressionsDefinitions)project.Expressions).EntityNameChanged += new EventHandler<EntityNameChangedEventArgs>(NamesUniquenessService_EntityNameChanged);
            foreach (var entity in project.ActivationPoints)
            {
                names.Add(entity.Name);
            }
            ((ActivationPointsDefinitions)project.ActivationPoints).EntityNameChanged += new EventHandler<EntityNameChangedEventArgs>(NamesUniquenessService_EntityNameChanged);
            // DetachProject above removes the handlers of an earlier attach, so each event reaches
            // this service once.
            project.OnActivationPointsChanged += new EventHandler<Interfaces.OnProjectDataChangedEventArgs<Interfaces.Model.IActivationPointDefinition>>(project_OnActivationPointsChanged);
            // These project handlers change the list only for the Adding and Removing kinds.
            // Renames arrive through the collections' EntityNameChanged events instead.
            project.OnCustomParametersChanged += new EventHandler<Interfaces.OnProjectDataChangedEventArgs<Interfaces.Model.ICustomParameter>>(project_OnCustomParametersChanged);
            project.OnDataSourcesChanged += new EventHandler<Interfaces.OnProjectDataChangedEventArgs<Interfaces.Model.IDataSourceDefinition>>(project_OnDataSourcesChanged);
            project.OnExpressionsChanged += new EventHandler<Interfaces.OnProjectDataChangedEventArgs<Interfaces.Model.IExpressionDefinition>>(project_OnExpressionsChanged);
            project.OnIndicatorsChanged += new EventHandler<Interfaces.OnProjectDataChangedEventArgs<Interfaces.Model.IIndicatorDefinition>>(project_OnIndicatorsChanged);
            project.OnInstrumentsChanged += new EventHandler<Interfaces.OnProjectDataChangedEventArgs<Interfaces.Model.IInstrumentDefinition>>(project_OnInstrumentsChanged);
            project.OnTimeframeChanged += new EventHandler<Interfaces.OnProjectDataChangedEventArgs<Interfaces.Model.ITimeframeDefinition>>(project_OnTimeframeChanged);
        }

        /// <summary>
        /// detach the project from the service
        /// </summary>
        /// <param name="project">a project</param>
        public void DetachProject(Interfaces.Model.IStrategyProject project)
        {
            // Detaching forgets the names and the handlers, so IsNameUnique throws for that
            // project until it is attached again.
            if (mProjectNames.ContainsKey(project))
            {
                // The list is dropped first, and then each handler that AttachProject added is
                // unhooked, one for each subscription.
                mProjectNames.Remove(project);
                ((TimeframesDefinitions)project.Timeframes).EntityNameChanged -= NamesUniquenessService_EntityNameChanged;
                ((InstrumentsDefinitions)project.Instruments).EntityNameChanged -= NamesUniquenessService_EntityNameChanged;
                ((DataSourcesDefinitions)project.DataSources).EntityNameChanged -= NamesUniquenessService_EntityNameChanged;
                ((CustomParameters)project.CustomParameters).EntityNameChanged -= NamesUniquenessService_EntityNameChanged;
                ((IndicatorsDefinitions)project.Indicators).EntityNameChanged -= NamesUniquenessService_EntityNameChanged;
                ((ExpressionsDefinitions)project.Expressions).EntityNameChanged -= NamesUniquenessService_EntityNameChanged;
                ((ActivationPointsDefinitions)project.ActivationPoints).EntityNameChanged -= NamesUniquenessService_EntityNameChanged;
                // Removing a handler by method group matches the delegate added with new
                // EventHandler, because both wrap the same method on this instance.
                project.OnActivationPointsChanged -= project_OnActivationPointsChanged;
                project.OnCustomParametersChanged -= project_OnCustomParametersChanged;
                project.OnDataSourcesChanged -= project_OnDataSourcesChanged;
                project.OnExpressionsChanged -= project_OnExpressionsChanged;
                project.OnIndicatorsChanged -= project_OnIndicatorsChanged;
                project.OnInstrumentsChanged -= project_OnInstrumentsChanged;
                project.OnTimeframeChanged -= project_OnTimeframeChanged;
            }
        }

        /// <summary>
        /// Verification if the new name (of project entity)  is unique
        /// </summary>
        /// <param name="project">project containing an entity</param>
        /// <param name="newName">a new name of an entity</param>
        /// <returns>TRUE if the new name is unique and FALSE otherwise</returns>
        public bool IsNameUnique(Interfaces.Model.IStrategyProject project, string newName)
        {
            List<string> projectNames;
            // The lookup is exact and case-sensitive, because List.Contains uses the string's
            // default equality. For example, with RSI taken, rsi is reported as unique.
            if (mProjectNames.TryGetValue(project, out projectNames))
                return !projectNames.Contains(newName);
            else
                throw new ArgumentOutOfRangeException("project");
        }

        private void project_OnTimeframeChanged(object sender, Interfaces.OnProjectDataChangedEventArgs<Interfaces.Model.ITimeframeDefinition> e)
        {
            // The sender is cast to the project, so the event must be raised with the project as
            // its sender. Any other change kind, such as Modifying, leaves the list alone.
            if (e.ChangeKind == Interfaces.ProjectDataChangeKinds.Removing)
                RemoveName((Interfaces.Model.IStrategyProject)sender, e.ChangedObject.Name);
            else if (e.ChangeKind == Interfaces.ProjectDataChangeKinds.Adding)
                AddName((Interfaces.Model.IStrategyProject)sender, e.ChangedObject.Name);
        }

        private void project_OnInstrumentsChanged(object sender, Interfaces.OnProjectDataChangedEventArgs<Interfaces.Model.IInstrumentDefinition> e)
        {
            // Same rule as the timeframe handler, applied to instruments.
            if (e.ChangeKind == Interfaces.ProjectDataChangeKinds.Removing)
                RemoveName((Interfaces.Model.IStrategyProject)sender, e.ChangedObject.Name);
            else if (e.ChangeKind == Interfaces.ProjectDataChangeKinds.Adding)
                AddName((Interfaces.Model.IStrategyProject)sender, e.ChangedObject.Name);
        }

        private void project_OnIndicatorsChanged(object sender, Interfaces.OnProjectDataChangedEventArgs<Interfaces.Model.IIndicatorDefinition> e)
        {
            // Same rule for indicators. The name used is the one the indicator has when the event
            // is raised.
            if (e.ChangeKind == Interfaces.ProjectDataChangeKinds.Removing)
                RemoveName((Interfaces.Model.IStrategyProject)sender, e.ChangedObject.Name);
            else if (e.ChangeKind == Interfaces.ProjectDataChangeKinds.Adding)
                AddName((Interfaces.Model.IStrategyProject)sender, e.ChangedObject.Name);
        }

        private void project_OnExpressionsChanged(object sender, Interfaces.OnProjectDataChangedEventArgs<Interfaces.Model.IExpressionDefinition> e)
        {
            // Same rule for expressions.
            if (e.ChangeKind == Interfaces.ProjectDataChangeKinds.Removing)
                RemoveName((Interfaces.Model.IStrategyProject)sender, e.ChangedObject.Name);
            else if (e.ChangeKind == Interfaces.ProjectDataChangeKinds.Adding)
                AddName((Interfaces.Model.IStrategyProject)sender, e.ChangedObject.Name);
        }

        private void project_OnDataSourcesChanged(object sender, Interfaces.OnProjectDataChangedEventArgs<Interfaces.Model.IDataSourceDefinition> e)
        {
            // Same rule for data sources.
            if (e.ChangeKind == Interfaces.ProjectDataChangeKinds.Removing)
                RemoveName((Interfaces.Model.IStrategyProject)sender, e.ChangedObject.Name);
            else if (e.ChangeKind == Interfaces.ProjectDataChangeKinds.Adding)
                AddName((Interfaces.Model.IStrategyProject)sender, e.ChangedObject.Name);
        }

        private void project_OnCustomParametersChanged(object sender, Interfaces.OnProjectDataChangedEventArgs<Interfaces.Model.ICustomParameter> e)
        {
            // Same rule for custom parameters.
            if (e.ChangeKind == Interfaces.ProjectDataChangeKinds.Removing)
                RemoveName((Interfaces.Model.IStrategyProject)sender, e.ChangedObject.Name);
            else if (e.ChangeKind == Interfaces.ProjectDataChangeKinds.Adding)
                AddName((Interfaces.Model.IStrategyProject)sender, e.ChangedObject.Name);
        }

        private void project_OnActivationPointsChanged(object sender, Interfaces.OnProjectDataChangedEventArgs<Interfaces.Model.IActivationPointDefinition> e)
        {
            // Same rule for activation points.
            if (e.ChangeKind == Interfaces.ProjectDataChangeKinds.Removing)
                RemoveName((Interfaces.Model.IStrategyProject)sender, e.ChangedObject.Name);
            else if (e.ChangeKind == Interfaces.ProjectDataChangeKinds.Adding)
                AddName((Interfaces.Model.IStrategyProject)sender, e.ChangedObject.Name);
        }

        /// <summary>
        /// Missing project or missing name is ignored, so a removal after detach or for an unknown
        /// name does nothing. One copy is removed, so a name another entity uses stays taken.
        /// </summary>
        private void RemoveName(Interfaces.Model.IStrategyProject project, string name)
        {
            List<string> names;
            // TryGetValue leaves names null for a project that is not attached, and the check
            // below relies on that.
            mProjectNames.TryGetValue(project, out names);
            if ((names != null) && (names.Contains(name)))
                names.Remove(name);
        }

        /// <summary>
        /// Registers the name of an entity added to an attached project, once for each entity.
        /// </summary>
        private void AddName(Interfaces.Model.IStrategyProject project, string name)
        {
            List<string> names;
            // For a project that is not attached this gives null, so the name is dropped without
            // an error.
            mProjectNames.TryGetValue(project, out names);
            if (names != null)
                names.Add(name);
        }

        private void NamesUniquenessService_EntityNameChanged(object sender, EntityNameChangedEventArgs e)
        {
            List<string> projectNames;
            // The project is found through the entity's parent collection, not through the sender,
            // so the entity must be a ModelEntity. Renaming an entity whose project is not
            // attached changes nothing.
            if (mProjectNames.TryGetValue(((ModelEntity)e.Entity).Parent.Project, out projectNames))
            {
                // An empty old name, as when an entity is named for the first time, removes
                // nothing.
                if (!string.IsNullOrEmpty(e.OldName))
                {
                    // Only one copy is removed. For example, with the list [A, A], renaming one
                    // entity from A to B leaves [A, B], so A stays taken by the other entity.
                    if (projectNames.Contains(e.OldName))
                        projectNames.Remove(e.OldName);
                }
                
                // The list holds one copy per entity, so the new name is added without a
                // duplicate check.
                if (!string.IsNullOrEmpty(e.NewName))
                    projectNames.Add(e.NewName);
            }
        }
    }
}
