using System;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Provides parsing error description
    /// </summary>
    public class FormulaParsingErrorEventArgs : EventArgs
    {
        #region construction
        /// <summary>
        /// All three values are fixed at construction, so a handler sees exactly what the parser
        /// reported.
        /// </summary>
        private string mDescription;
        /// <summary>
        /// Position inside the formula text where the unrecognized term begins, as passed by the
        /// caller.
        /// </summary>
        private int mPosition;
        /// <summary>
        /// The unrecognized term itself, so the user can be shown both where and what failed.
        /// </summary>
        private string mTerm;

        //Initializes object
        //sDescription - error description
        //iPosition - the position in the sFormulaAsText where the unrecognized expression started
        //sTerm unrecognized expression
        public FormulaParsingErrorEventArgs(string sDescription, int iPosition, string sTerm)
        {
            mDescription = sDescription;
            mPosition = iPosition;
            mTerm = sTerm;
        }
        #endregion construction

        #region properties
        //error description
        public string Description
        {
            get
            {
                return mDescription;
            }
        }

        //the position in the sFormulaAsText where the unrecognized expression started
        public int InvalidPosition
        {
            get
            {
                return mPosition;
            }

        }

        //unrecognized expression
        public string InvalidTerm
        {
            get
            {
                return mTerm;
            }
        }

        #endregion properties
    }
}
