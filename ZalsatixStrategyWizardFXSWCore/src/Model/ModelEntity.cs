using System;

using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.FXSWCore.Utils;
using Zalsatix.StrategyWizard.FXSWCore.Exceptions;
using Zalsatix.StrategyWizard.FXSWCore.Properties;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Base of every project entity: it holds the identifier, the name and the collection the
    /// entity belongs to. A new entity gets a generated unique name; a name set later is validated,
    /// offered to the owner through OnNameChanging (which may cancel it) and reported through
    /// OnNameChanged.
    /// </summary>
    internal abstract class ModelEntity : IModelEntity
    {
        #region Fields

        protected string mID;
        protected string mName;
        protected EntityDefinitions mParent;
        protected bool mIsNameGenerated;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">collection the entity belongs to</param>
        public ModelEntity(EntityDefinitions parent)
        {
            mParent = parent;
            mID = IDGenerator.Instance.GetNextID(parent);
            GenerateName();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised before the name changes; setting Cancel keeps the old name
        /// </summary>
        public event EventHandler<CancelableEventEventArgs> OnNameChanging;

        /// <summary>
        /// Raised after the name changed
        /// </summary>
        public event EventHandler OnNameChanged;

        #endregion

        #region IModelEntity Members

        /// <summary>
        /// Unique identifier
        /// </summary>
        public string ID
        {
            get { return mID; }
        }

        /// <summary>
        /// Entity name: a valid entity name, unique in the project
        /// </summary>
        /// <exception cref="InvalidValueException"/>
        public string Name
        {
            get { return mName; }
            set
            {
                if (mName == value)
                    return;
                if (string.IsNullOrEmpty(value))
                    throw new InvalidValueException(Resources.ERR_NAME_EMPTY);
                if (!CommonUtils.IsValidEntityName(value))
                    throw new InvalidValueException(string.Format(Resources.STR_INVALID_NAME, value));
                if (!IsNameUnique(value))
                    throw new InvalidValueException(Resources.ERR_NOTUNIQUE_NAME);

                CancelableEventEventArgs e = new CancelableEventEventArgs();
                if (OnNameChanging != null)
                    OnNameChanging(this, e);
                if (e.Cancel)
                    return;

                string sOldName = mName;
                mName = value;
                if (IsInProject())
                    mParent.ChangeEntityNameMap(sOldName, value);
                mIsNameGenerated = false;
                if (OnNameChanged != null)
                    OnNameChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Internal members

        /// <summary>
        /// Collection the entity belongs to
        /// </summary>
        internal EntityDefinitions Parent
        {
            get { return mParent; }
        }

        /// <summary>
        /// Whether the entity has been added to its collection
        /// </summary>
        internal bool IsInProject()
        {
            return mParent != null && mParent.GetByID(mID) == this;
        }

        #endregion

        #region Name generation

        /// <summary>
        /// Gives the entity a unique name made of the base name and, when that is taken, a number
        /// </summary>
        protected void GenerateName()
        {
            string sBaseName = GetBaseNameForGenerate();
            string sName = sBaseName;
            for (int i = 1; !IsNameUnique(sName); i++)
            {
                sName = sBaseName + i.ToString();
            }
            if (sName != mName)
            {
                string sOldName = mName;
                mName = sName;
                if (IsInProject())
                    mParent.ChangeEntityNameMap(sOldName, sName);
            }
            mIsNameGenerated = true;
        }

        /// <summary>
        /// Base of the generated name
        /// </summary>
        protected virtual string GetBaseNameForGenerate()
        {
            return "entity";
        }

        /// <summary>
        /// A name is unique when no entity of the project and no entity of the own collection uses it
        /// </summary>
        private bool IsNameUnique(string sName)
        {
            if (mParent == null || sName == mName)
                return true;
            IModelEntity entity = mParent.GetByName(sName);
            if (entity != null && entity != this)
                return false;
            return mParent.Project == null ||
                NamesUniquenessService.Instance.IsNameUnique(mParent.Project, sName);
        }

        #endregion
    }
}
