using System;
using System.Collections.Generic;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.FXSWCore.Properties;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// The project's collection of user-defined strategy parameters; every add and remove passes
    /// through the project's changing/changed notifications.
    /// </summary>
    internal class CustomParameters : EntityDefinitions, ICustomParameters
    {
        public CustomParameters(Project project)
            : base(project)
        {

        }

        public ICustomParameter Create()
        {
            return new CustomParameter(this);
        }

        public new bool Add(ICustomParameter entity)
        {
            if (mProject.CustomParametersChanging(entity, ProjectDataChangeKinds.Adding))
            {
                // The cast assumes every ICustomParameter given here derives from ModelEntity.
                base.Add((ModelEntity)entity);
                mProject.CustomParametersChanged(entity, ProjectDataChangeKinds.Adding);
                return true;
            }
            return false;
        }

        public new bool Remove(ICustomParameter entity)
        {
            if (mProject.CustomParametersChanging(entity, ProjectDataChangeKinds.Removing))
            {
                // The parameter leaves the collection before references to it are cleared, and
                // listeners hear of the deletion only once both are done.
                base.Remove((ModelEntity)entity);
                RemoveDependendEntities((CustomParameter)entity);
                mProject.CustomParametersChanged(entity, ProjectDataChangeKinds.Removing);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears every reference to the removed parameter from the volume, limit and stop values
        /// of open-position and close-and-reverse actions and from indicator parameters, so nothing
        /// still points at a deleted parameter.
        /// </summary>
        private void RemoveDependendEntities(CustomParameter entity)
        {
            foreach (ActivationPointDefinition point in mProject.ActivationPoints)
            {
                foreach (IAction action in point.Actions)
                {
                    if (action is OpenPositionActionBase)
                    {
                        OpenPositionActionBase ap = (OpenPositionActionBase)action;
                        // A field showing a fixed value loses its dormant reference too; assigning
                        // its value again returns it to value mode.
                        if (entity.Equals(ap.Volume.Entity))
                        {
                            bool bIsValue = ap.Volume.IsValue;
                            ap.Volume.Entity = null;
                            if (bIsValue)
                                ap.Volume.Value = ap.Volume.Value;
                        }
                        if (entity.Equals(ap.Limit.Entity))
                        {
                            bool bIsValue = ap.Limit.IsValue;
                            ap.Limit.Entity = null;
                            if (bIsValue)
                                ap.Limit.Value = ap.Limit.Value;
                        }
                        if (entity.Equals(ap.Stop.Entity))
                        {
                            bool bIsValue = ap.Stop.IsValue;
                            ap.Stop.Entity = null;
                            if (bIsValue)
                                ap.Stop.Value = ap.Stop.Value;
                        }
                    }
                }
            }

            foreach (IIndicatorDefinition indicator in mProject.Indicators)
            {
                // Indicators with no platform configuration or indicator hold no parameter values
                // to clear.
                if (indicator.PlatformIndicatorConfiguration != null && 
                    indicator.PlatformIndicatorConfiguration.Indicator != null)
                {
                    foreach (IPlatformIndicatorParameter parameter in indicator.PlatformIndicatorConfiguration.Indicator.Parameters)
                    {
                        ICustomParameterOrValue value = indicator.PlatformIndicatorConfiguration.GetByID(parameter.ID);
                        // The value is assumed non-null for every parameter ID the indicator
                        // lists. A value in fixed mode loses its dormant reference and stays fixed.
                        if (value.Entity == entity)
                        {
                            bool bIsValue = value.IsValue;
                            value.SetupAsCustomParameter(null);
                            if (bIsValue)
                                value.SetupAsValue();
                        }
                    }
                }
            }
        }
    }
}
