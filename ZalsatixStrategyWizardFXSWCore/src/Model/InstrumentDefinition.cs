/*
 * Model entity for an instrument defined in a project, holding a name, an optional ID and the ID
 * of a platform instrument. Each constructor hooks the same two name handlers, so a rename inside
 * a project first asks the project's InstrumentsChanging whether it may go ahead and afterwards
 * reports through InstrumentsChanged. Setting PlatformInstrumentID follows the same
 * ask-then-report path with the Modifying kind. Name generation resolves the platform ID to a
 * display name through the project's target platform.
 */
using System;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.FXSWCore.Utils;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.FXSWCore.Properties;


namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Класс, представляющий инструмент, определяемый в данном проекте.
    /// Сам по себе он просто хранит имя, идентификатор инструмента платформы
    /// и ссылку на платформу.
    /// Класс позволяет обращаться к реальным данным инструмента платформы,
    /// исключительно из контекста проекта (требует ссылки на проект).
    /// </summary>
    internal class InstrumentDefinition : ModelEntity, IInstrumentDefinition
    {
        /// <summary>
        /// Null until assigned; a null or empty value makes name generation fall back to the base
        /// rule.
        /// </summary>
        private string mPlatformInstrumentID;
        /// <summary>
        /// Sets only the ID; name and platform ID keep their defaults until assigned.
        /// </summary>
        internal InstrumentDefinition(EntityDefinitions parent, string sID)
            : base(parent)
        {
            mID = sID;
            OnNameChanging += new EventHandler<CancelableEventEventArgs>(InstrumentDefinition_OnNameChanging);
            OnNameChanged += new EventHandler(InstrumentDefinition_OnNameChanged);
        }

        internal InstrumentDefinition(EntityDefinitions parent,
            string sID, string sName, string sPlatformInstrumentID)
            : base(parent)
        {
            mID = sID;
            mName = sName;
            mPlatformInstrumentID = sPlatformInstrumentID;
            OnNameChanging += new EventHandler<CancelableEventEventArgs>(InstrumentDefinition_OnNameChanging);
            OnNameChanged += new EventHandler(InstrumentDefinition_OnNameChanged);
        }

        /// <summary>
        /// Runs after a rename; an entity outside a project reports nothing.
        /// </summary>
        private void InstrumentDefinition_OnNameChanged(object sender, EventArgs e)
        {
            if (IsInProject())
                Parent.Project.InstrumentsChanged(this, ProjectDataChangeKinds.NameChanging);
        }

        /// <summary>
        /// The project's answer is inverted into Cancel: if InstrumentsChanging returns false, the
        /// rename is cancelled.
        /// </summary>
        private void InstrumentDefinition_OnNameChanging(object sender, CancelableEventEventArgs e)
        {
            if (IsInProject())
                e.Cancel = !Parent.Project.InstrumentsChanging(this, ProjectDataChangeKinds.NameChanging);
        }

        /// <summary>
        /// Unlike the other name-taking constructor, this one leaves the ID unassigned.
        /// </summary>
        internal InstrumentDefinition(EntityDefinitions parent,
            string sName, string sPlatformInstrumentID)
            : base(parent)
        {
            mName = sName;
            mPlatformInstrumentID = sPlatformInstrumentID;
            OnNameChanging += new EventHandler<CancelableEventEventArgs>(InstrumentDefinition_OnNameChanging);
            OnNameChanged += new EventHandler(InstrumentDefinition_OnNameChanged);
        }

        public InstrumentDefinition(EntityDefinitions parent)
            : base(parent)
        {
            mPlatformInstrumentID = null;
            OnNameChanging += new EventHandler<CancelableEventEventArgs>(InstrumentDefinition_OnNameChanging);
            OnNameChanged += new EventHandler(InstrumentDefinition_OnNameChanged);
        }
        
        public string PlatformInstrumentID
        {
            get { return mPlatformInstrumentID; }
            set
            {
                // Assigning the current value returns early, so the project is neither asked nor
                // told and the name is not regenerated.
                if (mPlatformInstrumentID == value)
                    return;
                // Outside a project the value is stored at once; inside one the project can
                // refuse, and then the value, the name and the events all stay untouched.
                if (!IsInProject() || (IsInProject() &&
                    Parent.Project.InstrumentsChanging(this, ProjectDataChangeKinds.Modifying)))
                {
                    mPlatformInstrumentID = value;
                    // Only when mIsNameGenerated is set is the name rebuilt from the new platform
                    // ID; otherwise the existing name is kept.
                    if (mIsNameGenerated)
                        base.GenerateName();
                    // Reported after regeneration, so a listener sees the new ID and any new name
                    // together.
                    if (IsInProject())
                        Parent.Project.InstrumentsChanged(this, ProjectDataChangeKinds.Modifying);
                } // * IF without events
            }
        }

        /// <summary>
        /// Order of choice: the user-selection marker ID gives the resource text, then a known
        /// platform instrument gives its name, and anything else uses the base rule.
        /// </summary>
        protected override string GetBaseNameForGenerate()
        {
            if (!String.IsNullOrEmpty( mPlatformInstrumentID))
            {
                // The cast requires Parent to be an InstrumentsDefinitions.
                if (mPlatformInstrumentID.Equals(
                    ((InstrumentsDefinitions)Parent).SELECTED_BY_USER_INSTRUMENT_ID))
                    return CommonUtils.ConvertToValidEntityName(
                        Resources.STR_USER_SELECT_INSTRUMENT);
                // Если имя ID равно по смыслу "Инструмент, выбирающийся во время исполнения"
                IPlatformAdapter platform = Parent.Project.Wizard.AvailablePlatforms.GetByID(
                    Parent.Project.TargetPlatformID);
                // Берем платформу, определенную проектом
                if (platform != null)
                {
                    // Если та не null обращаемся к инструментам платформы и пытаемся
                    // извлечь из нее инструмент с определенным ID
                    IPlatformInstrument ptInstument = platform.Instruments.GetByID(
                        mPlatformInstrumentID);
                    // A missing target platform or an unknown instrument ID falls through to the
                    // base rule.
                    if (ptInstument != null)
                        // Если найден - возвращаемся (валидное) имя
                        return CommonUtils.ConvertToValidEntityName(ptInstument.Name);
                } // * IF can't get platform
            } // * if ID is null/empty
            return base.GetBaseNameForGenerate();
        }
    }
}
