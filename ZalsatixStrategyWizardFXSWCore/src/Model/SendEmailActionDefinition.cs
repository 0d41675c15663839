/*
 * Stores the subject and message text for an action that sends an email message. Each rename or
 * text change asks the project to approve a modification of the owning activation point, found
 * through the ActionDefinitions parent, before applying it. It reports the modification
 * afterwards. A refused approval leaves the old text in place.
 */
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using System;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    internal class SendEmailActionDefinition : ModelEntity, ISendEmailAction, IModelEntity
    {
        /// <summary>
        /// Not set by either constructor, so Message and Subject start as null until assigned.
        /// </summary>
        string mMessage;
        string mSubject;

        /// <summary>
        /// Used when the ID is already known; the chained constructor attaches the name handlers.
        /// </summary>
        internal SendEmailActionDefinition(EntityDefinitions parent, string sId)
            : this(parent)
        {
            mID = sId;
        }

        public SendEmailActionDefinition(EntityDefinitions parent): base(parent)
        {
            OnNameChanging += new EventHandler<CancelableEventEventArgs>(SendEmailActionDefinition_OnNameChanging);
            OnNameChanged += new EventHandler(SendEmailActionDefinition_OnNameChanged);
        }

        private void SendEmailActionDefinition_OnNameChanged(object sender, EventArgs e)
        {
            // Runs after a rename and reports it against the owning activation point.
            Parent.Project.ActivationPointsChanged
                (
                    GetActivationPointDefinition(),
                    ProjectDataChangeKinds.Modifying
                );
        }

        private void SendEmailActionDefinition_OnNameChanging(object sender, CancelableEventEventArgs e)
        {
            // Sets Cancel when the project does not approve, rejecting the rename.
            e.Cancel = !Parent.Project.ActivationPointsChanging
                (
                    GetActivationPointDefinition(),
                    ProjectDataChangeKinds.Modifying
                );
        }

        #region ISendEmailAction interface

        public string Message
        {
            get { return mMessage; }
            set
            {
                // String equality compares content, so assigning identical text makes no project
                // calls. A null-to-null assignment also returns here.
                if (mMessage == value)
                    return;

                if (Parent.Project.ActivationPointsChanging
                    (
                        GetActivationPointDefinition(),
                        ProjectDataChangeKinds.Modifying
                    ))
                {
                    // Reached only when ActivationPointsChanging returned true. The change report
                    // follows the store.
                    mMessage = value;

                    Parent.Project.ActivationPointsChanged
                        (
                            GetActivationPointDefinition(),
                            ProjectDataChangeKinds.Modifying
                        );
                }
            }
        }

        public string Subject
        {
            get { return mSubject; }
            set
            {
                // The same content comparison applies, so a new string with the same characters is
                // ignored.
                if (mSubject == value)
                    return;

                if (Parent.Project.ActivationPointsChanging
                    (
                        GetActivationPointDefinition(),
                        ProjectDataChangeKinds.Modifying
                    ))
                {
                    // Stored only after approval, and reported after storing, as Message is.
                    mSubject = value;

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

        public ActionTypes Type => ActionTypes.SendEmailMessage;
        #endregion

        private ActivationPointDefinition GetActivationPointDefinition()
        {
            // Assumes Parent is an ActionDefinitions; any other parent makes this cast throw
            // InvalidCastException.
            return ((ActionDefinitions)Parent).Parent;
        }
    }

}
