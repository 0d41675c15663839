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
                        OpenPositionActionBase openAction = (OpenPositionActionBase)action;
                        ClearReference(openAction.Volume, entity);
                        ClearReference(openAction.Limit, entity);
                        ClearReference(openAction.Stop, entity);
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

        /// <summary>
        /// Drops a field's reference to the removed parameter. A field showing a fixed value loses
        /// its dormant reference too; assigning its value again returns it to value mode.
        /// </summary>
        private static void ClearReference<TValueType>(IEntityReferenceOrValue<ICustomParameter, TValueType> field, CustomParameter entity)
        {
            if (entity.Equals(field.Entity))
            {
                bool bIsValue = field.IsValue;
                field.Entity = null;
                if (bIsValue)
                    field.Value = field.Value;
            }
        }
    }
}
