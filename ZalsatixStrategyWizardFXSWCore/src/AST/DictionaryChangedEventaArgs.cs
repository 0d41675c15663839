using System;
namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
    /// <summary>
    /// Auxilary class for multicast delegate that is raised when syntax dictionary is changed
    /// </summary>
    class DictionaryChangedEventaArgs : EventArgs
    {
        #region Fields
        /// <summary>
        /// Name of reference such as instrument or timeframe aliases that indicator is parameterized with
        /// </summary>
        private string mOldName;
        /// <summary>
        /// New alias of reference
        /// </summary>
        private string mNewName;
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor from old and new names of the reference
        /// </summary>
        /// <param name="oldName">Old name</param>
        /// <param name="newName">New name</param>
        public DictionaryChangedEventaArgs(string oldName, string newName)
        {
            // Both names are stored exactly as given; null or empty values are not checked here,
            // so handlers must cope with them.
            mOldName = oldName;
            // Old and new names together let a handler find references under the old alias and
            // rewrite them to the new one.
            mNewName = newName;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Returns old name (alias) of reference
        /// </summary>
        public String OldName { get { return mOldName; } }
        /// <summary>
        /// Returns new name (alias) of reference
        /// </summary>
        public String NewName { get { return mNewName; } }
        #endregion
    }
}
