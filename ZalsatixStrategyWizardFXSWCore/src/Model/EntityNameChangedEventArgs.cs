/*
 * Passes a renamed entity to event handlers together with the name it had before the rename and
 * the name it has now. The constructor fixes the entity reference, and it is exposed only through
 * a getter.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.FXSWCore.Utils;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Carries an entity with its name before and after a rename; both names stay settable after
    /// construction.
    /// </summary>
    internal class EntityNameChangedEventArgs : EventArgs
    {
        private IModelEntity mEntity;
        private string mOldName;
        private string mNewName;

        /// <summary>
        /// Stores the arguments as given, with no checks, so a null entity or null names pass
        /// straight through to handlers.
        /// </summary>
        public EntityNameChangedEventArgs(IModelEntity entity, string oldName, string newName)
        {
            mEntity = entity;
            mOldName = oldName;
            mNewName = newName;
        }

        public IModelEntity Entity
        {
            get
            {
                return mEntity;
            }
        }

        public string OldName
        {
            set
            {
                mOldName = value;
            }
            get
            {
                return mOldName;
            }
        }

        public string NewName
        {
            set
            {
                mNewName = value;
            }
            get
            {
                return mNewName;
            }
        }        
    }
}
