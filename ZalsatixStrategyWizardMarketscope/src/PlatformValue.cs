/*
 * Holds one platform parameter value tagged with a PlatformValueTypes kind, plus a flag saying
 * whether a value is present. It can be built from an indicator parameter constant, which copies
 * the value of the matching kind, or as an empty value of a given kind that internal setters fill
 * later. Each typed getter and setter first checks that the requested kind equals the stored kind
 * and throws InvalidOperationException otherwise, so only one of the backing fields is ever
 * meaningful.
 */
using System;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using zalsatix.indicore;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
    /// <summary>
    /// Defines the PlatformValue
    /// </summary>
    internal class PlatformValue : IPlatformValue
    {
        #region fields

        /// <summary>
        /// One backing field per kind. Only the field that matches mType is read or written; the
        /// others keep their defaults.
        /// </summary>
        private bool mBoolean;
        private int mColor;
        private double mDouble;
        private int mInteger;
        private PlatformValueTypes mType;
        /// <summary>
        /// The date starts at DateTime.MinValue and both strings start empty, so getters on an
        /// unset value of these kinds return those defaults rather than null.
        /// </summary>
        private DateTime mDate = DateTime.MinValue;
        private string mFileName = string.Empty, mString = string.Empty;
        /// <summary>
        /// True until some value is stored. Getters ignore this flag, so callers must check IsEmpty
        /// themselves.
        /// </summary>
        private bool mIsEmpty = true;

        #endregion

        #region constructor

        /// <summary>
        /// Copies the constant's value into the field for its kind and marks the value as present.
        /// For example, an INTEGER constant sets mType to Integer and fills mInteger from
        /// getInteger.
        /// </summary>
        public PlatformValue(IndicatorParameterConstant constant)
        {
            mIsEmpty = false;
            switch (constant.getType())
            {
                case IndicatorParameterConstant.Type.BOOLEAN:
                    mType = PlatformValueTypes.Boolean;
                    mBoolean = constant.getBoolean();
                    break;
                case IndicatorParameterConstant.Type.COLOR:
                    mType = PlatformValueTypes.Color;
                    mColor = constant.getColor();
                    break;
                case IndicatorParameterConstant.Type.DATETIME:
                    mType = PlatformValueTypes.Date;
                    mDate = constant.getDate();
                    break;
                case IndicatorParameterConstant.Type.DOUBLE:
                    mType = PlatformValueTypes.Double;
                    mDouble = constant.getDouble();
                    break;
                case IndicatorParameterConstant.Type.FILE:
                    mType = PlatformValueTypes.File;
                    mFileName = constant.getFile();
                    break;
                case IndicatorParameterConstant.Type.INTEGER:
                    mType = PlatformValueTypes.Integer;
                    mInteger = constant.getInteger();
                    break;
                case IndicatorParameterConstant.Type.STRING:
                    mType = PlatformValueTypes.String;
                    mString = constant.getString();
                    break;
                default:
                    // A constant of any kind not listed above is rejected instead of being stored
                    // with a default kind.
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformValue"/> class.
        /// </summary>
        /// <param name="type">The type<see cref="PlatformValueTypes"/></param>
        public PlatformValue(PlatformValueTypes type)
        {
            // The kind is fixed at construction and no member changes it later, so each instance
            // can only ever hold values of this kind.
            mType = type;
            mIsEmpty = true;
        }

        #endregion

        #region methods

        /// <summary>
        /// The Empty
        /// </summary>
        internal void Empty()
        {
            // Only the flag is cleared; the last stored value stays in its field and a getter
            // still returns it.
            mIsEmpty = true;
        }

        /// <summary>
        /// The SetBoolean
        /// </summary>
        /// <param name="bValue">The bValue<see cref="bool"/></param>
        internal void SetBoolean(bool bValue)
        {
            // The setters share one pattern: reject a mismatched kind, store the value, then mark
            // the value present. A failed call changes neither the value nor the flag.
            if (mType != PlatformValueTypes.Boolean)
                throw new InvalidOperationException();
            mBoolean = bValue;
            mIsEmpty = false;
        }

        /// <summary>
        /// The SetColor
        /// </summary>
        /// <param name="iColor">The iColor<see cref="int"/></param>
        internal void SetColor(int iColor)
        {
            if (mType != PlatformValueTypes.Color)
                throw new InvalidOperationException();
            mColor = iColor;
            mIsEmpty = false;
        }

        /// <summary>
        /// The SetDateTime
        /// </summary>
        /// <param name="dtValue">The dtValue<see cref="DateTime"/></param>
        internal void SetDateTime(DateTime dtValue)
        {
            if (mType != PlatformValueTypes.Date)
                throw new InvalidOperationException();
            mDate = dtValue;
            mIsEmpty = false;
        }

        /// <summary>
        /// The SetDouble
        /// </summary>
        /// <param name="dValue">The dValue<see cref="double"/></param>
        internal void SetDouble(double dValue)
        {
            if (mType != PlatformValueTypes.Double)
                throw new InvalidOperationException();
            mDouble = dValue;
            mIsEmpty = false;
        }

        /// <summary>
        /// The SetFile
        /// </summary>
        /// <param name="sFileName">The sFileName<see cref="string"/></param>
        internal void SetFile(string sFileName)
        {
            if (mType != PlatformValueTypes.File)
                throw new InvalidOperationException();
            mFileName = sFileName;
            mIsEmpty = false;
        }

        /// <summary>
        /// The SetInteger
        /// </summary>
        /// <param name="iValue">The iValue<see cref="int"/></param>
        internal void SetInteger(int iValue)
        {
            if (mType != PlatformValueTypes.Integer)
                throw new InvalidOperationException();
            mInteger = iValue;
            mIsEmpty = false;
        }

        /// <summary>
        /// The SetString
        /// </summary>
        /// <param name="sValue">The sValue<see cref="string"/></param>
        internal void SetString(string sValue)
        {
            if (mType != PlatformValueTypes.String)
                throw new InvalidOperationException();
            mString = sValue;
            mIsEmpty = false;
        }

        #endregion

        #region IPlatformValue implementations

        /// <summary>
        /// Gets a value indicating whether IsEmpty
        /// </summary>
        public bool IsEmpty
        {
            // True after the type-only constructor or Empty(), false after the constant
            // constructor or any successful setter.
            get { return mIsEmpty; }
        }

        /// <summary>
        /// Gets the Type
        /// </summary>
        public PlatformValueTypes Type
        {
            get { return mType; }
        }

        /// <summary>
        /// The GetBoolean
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public bool GetBoolean()
        {
            // The getters share one pattern: throw on a kind mismatch, otherwise return the stored
            // field whether or not IsEmpty is set. An empty Boolean value returns false.
            if (mType != PlatformValueTypes.Boolean)
                throw new InvalidOperationException();
            return mBoolean;
        }

        /// <summary>
        /// The GetColor
        /// </summary>
        /// <returns>The <see cref="int"/></returns>
        public int GetColor()
        {
            if (mType != PlatformValueTypes.Color)
                throw new InvalidOperationException();
            return mColor;
        }

        /// <summary>
        /// The GetDateTime
        /// </summary>
        /// <returns>The <see cref="DateTime"/></returns>
        public DateTime GetDateTime()
        {
            if (mType != PlatformValueTypes.Date)
                throw new InvalidOperationException();
            // Returns DateTime.MinValue if no date was ever set.
            return mDate;
        }

        /// <summary>
        /// The GetDouble
        /// </summary>
        /// <returns>The <see cref="double"/></returns>
        public double GetDouble()
        {
            if (mType != PlatformValueTypes.Double)
                throw new InvalidOperationException();
            return mDouble;
        }

        /// <summary>
        /// The GetFile
        /// </summary>
        /// <returns>The <see cref="string"/></returns>
        public string GetFile()
        {
            if (mType != PlatformValueTypes.File)
                throw new InvalidOperationException();
            // Returns an empty string if no file name was ever set.
            return mFileName;
        }

        /// <summary>
        /// The GetInteger
        /// </summary>
        /// <returns>The <see cref="int"/></returns>
        public int GetInteger()
        {
            if (mType != PlatformValueTypes.Integer)
                throw new InvalidOperationException();
            return mInteger;
        }

        /// <summary>
        /// The GetString
        /// </summary>
        /// <returns>The <see cref="string"/></returns>
        public string GetString()
        {
            if (mType != PlatformValueTypes.String)
                throw new InvalidOperationException();
            return mString;
        }
        #endregion
    }
}
