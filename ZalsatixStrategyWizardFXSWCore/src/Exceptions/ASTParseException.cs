/*
 * An exception that carries a message, an optional inner exception, and a source position and
 * length, which callers read through the read-only SourcePosition and Length properties to locate
 * a span of source text.
 */
using System;

namespace Zalsatix.StrategyWizard.FXSWCore.Exceptions
{
    public class ASTParseException : Exception
    {
        public ASTParseException() : base()
        {

        }

        public ASTParseException(string sMessage) : base(sMessage)
        {

        }

        /// <summary>
        /// Only this constructor records a span; with any other constructor both properties stay
        /// zero.
        /// </summary>
        public ASTParseException(string sMessage, int iSrcPosition, int iLength) : base(sMessage)
        {
            mSourcePosition = iSrcPosition;
            mLength = iLength;
        }

        public ASTParseException(string sMessage, Exception innerException) : base(sMessage, innerException)
        {

        }

        private int mLength = 0;
        private int mSourcePosition = 0;

        public int Length { get { return mLength; } }
        public int SourcePosition { get { return mSourcePosition; } }
    }


}
