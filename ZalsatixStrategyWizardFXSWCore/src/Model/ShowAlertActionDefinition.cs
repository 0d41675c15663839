/*
 * Stores the message, the AllowUserToStop flag and an optional instrument for an action that shows
 * an alert message. Every rename and every property change follows the same order. First
 * ActivationPointsChanging must approve a modification of the owning activation point, then the
 * value is stored, then ActivationPointsChanged is called. A refused approval keeps the old value.
 * The owning activation point is reached by casting Parent to ActionDefinitions and taking its
 * parent, so the action must live in such a list.
 */
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using System;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    internal class ShowAlertActionDefinition: ModelEntity, IShowAlertAction, IModelEntity
    {
        /// <summary>
        /// Starts as string.Empty rather than null, unlike the email action's fields.
        /// </summary>
        string mMessage;
        bool mAllowUserToStop;
        IInstrumentDefinition mInstrument;

        /// <summary>
        /// Used when the ID is already known; the chained constructor attaches the name handlers.
        /// </summary>
        internal ShowAlertActionDefinition(EntityDefinitions parent, string sId)
            : this(parent)
        {
            mID = sId;
        }

        public ShowAlertActionDefinition(EntityDefinitions parent): base(parent)
        {
            // These defaults are set before the handlers are attached and don't go through the
            // project.
            mMessage = string.Empty;
            mAllowUserToStop = false;
            mInstrument = null;

            OnNameChanging += new EventHandler<CancelableEventEventArgs>(ShowAlertActionDefinition_OnNameChanging);
            OnNameChanged += new EventHandler(ShowAlertActionDefinition_OnNameChanged);
        }

        private void ShowAlertActionDefinition_OnNameChanged(object sender, EventArgs e)
        {
            // Runs after a rename and reports it against the owning activation point.
            Parent.Project.ActivationPointsChanged
                (
                    GetActivationPointDefinition(),
                    ProjectDataChangeKinds.Modifying
                );
        }

        private void ShowAlertActionDefinition_OnNameChanging(object sender, CancelableEventEventArgs e)
        {
            // Sets Cancel when the project refuses, rejecting the rename.
            e.Cancel = !Parent.Project.ActivationPointsChanging
                (
                    GetActivationPointDefinition(),
                    ProjectDataChangeKinds.Modifying
                );
        }

        #region ShowAlertActionDefinition interface

        public string Message
        {
            get { return mMessage; }
            set
            {
                // String equality compares content, so reassigning the same text makes no project
                // calls.
                if (mMessage == value)
                    return;

                if (Parent.Project.ActivationPointsChanging
                    (
                        GetActivationPointDefinition(),
                        ProjectDataChangeKinds.Modifying
                    ))
                {
                    mMessage = value;

                    Parent.Project.ActivationPointsChanged
                        (
                            GetActivationPointDefinition(),
                            ProjectDataChangeKinds.Modifying
                        );
                }
            }
        }

        public bool AllowUserToStop
        {
            get { return mAllowUserToStop; }
            set
            {
                // A repeated flag value returns early, so no approval is requested.
                if (mAllowUserToStop == value)
                    return;

                if (Parent.Project.ActivationPointsChanging
                    (
                        GetActivationPointDefinition(),
                        ProjectDataChangeKinds.Modifying
                    ))
                {
                    mAllowUserToStop = value;

                    Parent.Project.ActivationPointsChanged
                        (
                            GetActivationPointDefinition(),
                            ProjectDataChangeKinds.Modifying
                        );
                }
            }
        }

        public IInstrumentDefinition Instrument
        {
            get { return mInstrument; }
            set
            {
                // This is a reference comparison, so only the same instrument object counts as
                // unchanged. Setting null when the instrument is already null returns here.
                if (mInstrument == value)
                    return;

                if (Parent.Project.ActivationPointsChanging
                    (
                        GetActivationPointDefinition(),
                        ProjectDataChangeKinds.Modifying
                    ))
                {
                    // Stored only after approval, and reported after storing.
                    mInstrument = value;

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

        public ActionTypes Type => ActionTypes.ShowAlertMessage;
        #endregion

        private ActivationPointDefinition GetActivationPointDefinition()
        {
            // Assumes Parent is an ActionDefinitions; any other parent makes this cast throw
            // InvalidCastException.
            return ((ActionDefinitions)Parent).Parent;
        }
    }

}
