/*
 * Stores the sound option for an action that plays a sound signal. The action sits in an
 * ActionDefinitions list whose parent is an activation point. Renames and option changes both run
 * through the project: ActivationPointsChanging must approve first, and ActivationPointsChanged is
 * called after. No in-project check is made here, so Parent.Project is dereferenced on every
 * change.
 */
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using System;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    internal class PlaySoundActionDefinition: ModelEntity, IPlaySoundAction, IModelEntity
    {
        SoundFileOptions mSoundFileOption;

        /// <summary>
        /// Used when the ID is already known; the chained constructor attaches the name handlers.
        /// </summary>
        internal PlaySoundActionDefinition(EntityDefinitions parent, string sId)
            : this(parent)
        {
            mID = sId;
        }

        public PlaySoundActionDefinition(EntityDefinitions parent): base(parent)
        {
            OnNameChanging += new EventHandler<CancelableEventEventArgs>(PlaySoundActionDefinition_OnNameChanging);
            OnNameChanged += new EventHandler(PlaySoundActionDefinition_OnNameChanged);
        }

        private void PlaySoundActionDefinition_OnNameChanged(object sender, EventArgs e)
        {
            // Runs after a completed rename and reports it as a modification of the owning
            // activation point.
            Parent.Project.ActivationPointsChanged
                (
                    GetActivationPointDefinition(),
                    ProjectDataChangeKinds.Modifying
                );
        }

        private void PlaySoundActionDefinition_OnNameChanging(object sender, CancelableEventEventArgs e)
        {
            // Sets Cancel when the project refuses the change, so the rename is rejected.
            e.Cancel = !Parent.Project.ActivationPointsChanging
                (
                    GetActivationPointDefinition(),
                    ProjectDataChangeKinds.Modifying
                );
        }


        #region IPlaySoundAction interface

        public SoundFileOptions SoundFileOption
        {
            get { return mSoundFileOption; }
            set
            {
                // An unchanged option returns without any project calls.
                if (mSoundFileOption == value)
                    return;

                if (Parent.Project.ActivationPointsChanging
                    (
                        GetActivationPointDefinition(),
                        ProjectDataChangeKinds.Modifying
                    ))
                {
                    // Stored only after approval, and the change is reported only after storing.
                    mSoundFileOption = value;

                    Parent.Project.ActivationPointsChanged
                        (
                            GetActivationPointDefinition(),
                            ProjectDataChangeKinds.Modifying
                        );
                }
            }
        }
        #endregion

        #region IAction members

        public ActionTypes Type => ActionTypes.PlaySoundSignal;
        #endregion

        private ActivationPointDefinition GetActivationPointDefinition()
        {
            // Assumes Parent is an ActionDefinitions; any other parent makes this cast throw
            // InvalidCastException.
            return ((ActionDefinitions)Parent).Parent;
        }
    }

}
