/*
 * Keeps a collection of model entities reachable three ways at once: an ordered list for index and
 * enumeration, a map from ID and a map from name. Add and Insert check an entity before touching
 * any of the three, so the list and maps stay in step. Remove drops an entity from all three,
 * while ChangeEntityNameMap moves only the name key and then raises EntityNameChanged. Validate
 * here always passes; subclasses override it and report each problem through
 * FireOnValidationError.
 */
using System;
using System.Collections.Generic;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.FXSWCore.Services;

using Zalsatix.StrategyWizard.FXSWCore.Exceptions;
using Zalsatix.StrategyWizard.FXSWCore.Properties;
namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// This class is an abstract class for all types of Strategy Wizard Entities (InternalSource, Expression, Indicator)
    /// </summary>
    internal abstract class EntityDefinitions : IDefinitions
    {
        #region constructors
        /// <summary>
        /// Starts empty; the project reference is kept for subclasses and cleared again by Dispose.
        /// </summary>
        public EntityDefinitions(Project project)
        {
            mProject = project;

            mEntities = new List<IModelEntity>();
            mIDsMap = new Dictionary<string, IModelEntity>();
            mNamesMap = new Dictionary<string, IModelEntity>();
        }

        #endregion

        #region properties

        internal Project Project { get { return mProject; } }

        #endregion

        #region Internal methods

        internal void Insert(ModelEntity entity, int position)
        {
            // A name that is null, empty or only whitespace, such as "  ", is refused with an
            // ArgumentException that carries no message.
            if (string.IsNullOrEmpty(entity.Name) || entity.Name.Trim().Length == 0)
            {
                throw new ArgumentException();
            }


            // An entity already present, or one whose ID or name is already taken, is refused
            // before anything changes, so neither map ever holds a key the list lacks. Keys match
            // exactly, so names "Ma" and "ma" can both be present.
            if (mEntities.Contains(entity) || mIDsMap.ContainsKey(entity.ID) || mNamesMap.ContainsKey(entity.Name))
            {
                throw new ArgumentException(string.Format(Resources.ERR_ADD_FAILED, entity.Name));
            }

            // The list is changed first: a position outside 0..Count makes List.Insert throw
            // before either map is touched, and position Count appends.
            mEntities.Insert(position, entity); //Add to the list
            mIDsMap.Add(entity.ID, entity);     //Add to the map ID -> Entity
            mNamesMap.Add(entity.Name, entity); //Add to the map Name -> Entity
        }

        /// <summary>
        /// Applies the same checks as Insert but appends, so the new entity's index is the former
        /// Count.
        /// </summary>
        internal void Add(ModelEntity entity)
        {
            if (string.IsNullOrEmpty(entity.Name) || entity.Name.Trim().Length == 0)
            {
                throw new ArgumentException();
            }


            if (mEntities.Contains(entity) || mIDsMap.ContainsKey(entity.ID) || mNamesMap.ContainsKey(entity.Name))
            {
                throw new ArgumentException(string.Format(Resources.ERR_ADD_FAILED, entity.Name));
            }

			mEntities.Add(entity);             //Add to the entities list
			mIDsMap.Add(entity.ID, entity);     //Add to the map ID -> Entity
			mNamesMap.Add(entity.Name, entity); //Add to the map Name -> Entity
		}

        /// <summary>
        /// Try to change unique entity name
        /// </summary>
        /// <param name="sOldName">old name</param>
        /// <param name="sNewName">new name</param>
        internal void ChangeEntityNameMap(string sOldName, string sNewName)
        {
            // The new name is checked first, so renaming "a" to "a" throws
            // UniqueValidationException instead of doing nothing. Only the name map changes; the
            // list and the ID map keep the same entity object.
            if (mNamesMap.ContainsKey(sNewName))
            {
                throw new UniqueValidationException();
            }

            if (!mNamesMap.ContainsKey(sOldName))
            {
                throw new ArgumentOutOfRangeException();
            }

            IModelEntity entity = mNamesMap[sOldName];
            mNamesMap.Remove(sOldName);
            mNamesMap.Add(sNewName, entity);

            // Subscribers are told after the map already holds the new key, so a lookup by
            // sNewName inside a handler finds the entity.
            OnEntityNameChanged(entity, sOldName, sNewName);
        }

        /// <summary>
        /// Event handler
        /// </summary>
        protected EventHandler<EntityNameChangedEventArgs> OnEntityNameChangedEvent;

        /// <summary>
        /// Raises when entity name changed
        /// </summary>
        internal event EventHandler<EntityNameChangedEventArgs> EntityNameChanged
        {
            add { OnEntityNameChangedEvent += value; }
            remove { OnEntityNameChangedEvent -= value; }
        }

        internal void Remove(ModelEntity entity)
        {
            // An entity not in the list is ignored. The name key removed is the entity's current
            // Name, so it has to match the key the map holds.
            if (mEntities.Contains(entity))
            {
                mEntities.Remove(entity);
                mIDsMap.Remove(entity.ID);
                mNamesMap.Remove(entity.Name);
            }
        }

        #endregion       

        #region IDefinitions members
        public int Count
        {
            get { return mEntities.Count; }
        }

        /// <summary>
        /// An unknown ID gives null rather than an exception; a null ID makes the dictionary throw
        /// ArgumentNullException.
        /// </summary>
        public IModelEntity GetByID(string sID)
        {
            if (mIDsMap.ContainsKey(sID))
            {
                return mIDsMap[sID];
            }

            return null;
        }

        /// <summary>
        /// The index follows list order as changed by Insert, Add and Remove; an index outside
        /// 0..Count-1 throws ArgumentOutOfRangeException.
        /// </summary>
        public IModelEntity GetByIndex(int iIndex)
        {
            return mEntities[iIndex];
        }

        public IModelEntity GetByName(string sName)
        {
            if (mNamesMap.ContainsKey(sName))
            {
                return mNamesMap[sName];
            }

            return null;
        }

        public IEnumerator<IModelEntity> GetEnumerator()
        {
            return mEntities.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mEntities.GetEnumerator();
        }
        
        #endregion


        #region IDisposable methods

        /// <summary>
        /// Hands this collection to the shared IDGenerator's Clear and drops the project; the
        /// entity list and both maps are left as they are.
        /// </summary>
        public void Dispose()
        {
            IDGenerator.Instance.Clear(this);
            mProject = null;
        }

        #endregion
               
        #region IValidate methods
        
        /// <summary>
        /// Checks that all entities have the required child collections (parameters for all indicators, entites for all expressions)
        /// and that the entities' base properties (name, timeframe) are filled
        /// and that formulas used hy indicators and expressions are valid      
        /// </summary>
        /// <returns></returns>
        public virtual bool Validate()
        {
            return true;
        }

        protected EventHandler<ValidationErrorEvArgs> OnValidationErrorEvent;

        public event EventHandler<ValidationErrorEvArgs> OnValidationError
        {
            add { OnValidationErrorEvent += value;  }
            remove { OnValidationErrorEvent -= value;  }
        }

        /// <summary>
        /// Raises the event only when someone is subscribed, with this collection as sender.
        /// </summary>
        protected void FireOnValidationError(ValidationErrorEvArgs evArgs)
        {
            if (OnValidationErrorEvent != null)
            {
                OnValidationErrorEvent(this, evArgs);
            }
        }

        #endregion
        #region Private

        /// <summary>
        /// Subclasses read these directly; any change to them outside Add, Insert, Remove and
        /// ChangeEntityNameMap must keep the list and both maps holding the same entities.
        /// </summary>
        protected List<IModelEntity> mEntities;
        protected Dictionary<string, IModelEntity> mIDsMap;
        protected Dictionary<string, IModelEntity> mNamesMap;
        protected Project mProject;


        private void OnEntityNameChanged(IModelEntity entity, string sOldName, string sNewName)
        {
            if (OnEntityNameChangedEvent != null)
            {
                OnEntityNameChangedEvent(this, new EntityNameChangedEventArgs(entity, sOldName, sNewName));
            }
        }
        #endregion
    }
}
