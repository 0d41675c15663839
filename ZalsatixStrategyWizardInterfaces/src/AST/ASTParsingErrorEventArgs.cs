using System;

namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// Provides an information about formula parsing error
    /// </summary>
    public class ASTParsingErrorEventArgs : EventArgs
    {
        #region construction
        /// <summary>
        /// The whole formula text the error positions refer to.
        /// </summary>
        private string mSource;
        private string mDescription;
        /// <summary>
        /// Start and end positions index into Source and are stored as given, with no range check.
        /// </summary>
        private int mStartErrorPosition;
        private int mEndErrorPosition;

        /// <summary>
        /// Immutable once built; every value comes from the parser raising the event.
        /// </summary>
        public ASTParsingErrorEventArgs(string sSrc, string sDescription, int iStartPos, int iEndPos)
        {
            mSource = sSrc;
            mDescription = sDescription;
            mStartErrorPosition = iStartPos;
            mEndErrorPosition = iEndPos;
        }
        #endregion construction

        #region properties
        //formula as string where error occured
        public string Source
        {
            get
            {
                return mSource;
            }
        }

        //description of the error
        public string Description
        {
            get
            {
                return mDescription;
            }
        }

        //the beginning of the term connected with the error
        public int StartErrorPosition
        {
            get
            {
                return mStartErrorPosition;
            }
        }

        //the end of the term connected with the error
        public int EndErrorPosition
        {
            get
            {
                return mEndErrorPosition;
            }
        }
        #endregion properties
    }
}
