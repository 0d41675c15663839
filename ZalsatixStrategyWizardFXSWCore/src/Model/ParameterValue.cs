/*
 * Holds one parameter value of a platform value type. The value is either copied from an
 * IPlatformValue or created empty for a given type and then filled through the setter for that
 * type. Each typed getter and setter first compares its own type with the stored type, so only the
 * accessor pair of that type works. Setters raise OnDataChanging before and OnDataChanged after
 * they store the value and clear the empty flag. ToString turns the content into text, returning
 * an empty string for an empty value and using fixed date formats and invariant-culture numbers.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.FXSWCore.Utils;


namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// A typed value whose type is fixed at creation; getters and setters of any other type throw
    /// InvalidOperationException, and a separate flag marks the value as empty.
    /// </summary>
    internal class ParameterValue : IParameterValue
    {
        /// <summary>
        /// Starts true, so a new value counts as empty until a setter, or a SetBy with content,
        /// clears it.
        /// </summary>
        private bool mIsEmpty = true;
        private bool mBoolean;
        private int mColor;
        /// <summary>
        /// Each type has its own storage field, so content stays in the field of the type it was
        /// stored as and is never converted to another type.
        /// </summary>
        private DateTime mDate = DateTime.MinValue;
        private double mDouble;
        private string mFileName = String.Empty;
        private int mInteger;
        private string mString = String.Empty;
        /// <summary>
        /// Only the constructors and SetBy assign the type, so the working accessor pair changes
        /// only when SetBy runs with a source of another type.
        /// </summary>
        private PlatformValueTypes mType;

        /// <summary>
        /// Copies type and content from a platform value; an empty source only sets the flag,
        /// leaving earlier stored data unchanged.
        /// </summary>
        internal void SetBy(IPlatformValue plValue)
        {
            // The type is taken before the empty check, so an empty source still changes which
            // accessors work, while the old content stays in its field.
            mType = plValue.Type;
            if (plValue.IsEmpty)
            {
                mIsEmpty = true;
                return;
            }
            // No change events are raised on this path, unlike the typed setters.
            mIsEmpty = false;

            // plValue.Type equals mType at this point; a type that none of the seven cases handles
            // stores nothing, yet leaves the value marked non-empty.
            switch (plValue.Type)
            {
                case PlatformValueTypes.Boolean:
                    mBoolean = plValue.GetBoolean();
                    break;
                case PlatformValueTypes.Color:
                    mColor = plValue.GetColor();
                    break;
                case PlatformValueTypes.Date:
                    mDate = plValue.GetDateTime();
                    break;
                case PlatformValueTypes.Double:
                    mDouble = plValue.GetDouble();
                    break;
                case PlatformValueTypes.File:
                    mFileName = plValue.GetFile();
                    break;
                case PlatformValueTypes.Integer:
                    mInteger = plValue.GetInteger();
                    break;
                case PlatformValueTypes.String:
                    mString = plValue.GetString();
                    break;
            }
        }

        /// <summary>
        /// The field initializers run before SetBy, so an empty source leaves every storage field
        /// at its default.
        /// </summary>
        internal ParameterValue(IPlatformValue plValue)
        {
            SetBy(plValue);
        }

        /// <summary>
        /// Gives an empty value whose content can then be filled only through the setter of this
        /// type.
        /// </summary>
        public ParameterValue(PlatformValueTypes type)
        {
            mType = type;
            mIsEmpty = true;
        }

        /// <summary>
        /// Raised by the typed setters only, with this value as sender; an OnDataChanging handler
        /// still sees the old content and the old empty flag.
        /// </summary>
        internal event EventHandler OnDataChanging;
        internal event EventHandler OnDataChanged;
       
        /// <summary>
        /// Only the flag is reset, with no change events raised; the stored data stays and a getter
        /// still returns it.
        /// </summary>
        public void Empty()
        {
            mIsEmpty = true;
        }

        public void SetBoolean(bool bValue)
        {
            if (mType != PlatformValueTypes.Boolean)
                throw new InvalidOperationException();
            // Listeners are told before and after the change; the type check runs first, so a
            // mismatched call raises no event.
            if (OnDataChanging != null)
                OnDataChanging(this, EventArgs.Empty);
            mBoolean = bValue;
            // Any accepted set clears the empty flag, even when the new value equals the stored
            // one.
            mIsEmpty = false;
            if (OnDataChanged != null)
                OnDataChanged(this, EventArgs.Empty);
        }

        public void SetColor(int iColor)
        {
            if (mType != PlatformValueTypes.Color)
                throw new InvalidOperationException();
            if (OnDataChanging != null)
                OnDataChanging(this, EventArgs.Empty);
            mColor = iColor;
            mIsEmpty = false;
            if (OnDataChanged != null)
                OnDataChanged(this, EventArgs.Empty);
        }

        public void SetDateTime(DateTime dtValue)
        {
            if (mType != PlatformValueTypes.Date)
                throw new InvalidOperationException();
            if (OnDataChanging != null)
                OnDataChanging(this, EventArgs.Empty);
            mDate = dtValue;
            mIsEmpty = false;
            if (OnDataChanged != null)
                OnDataChanged(this, EventArgs.Empty);
        }

        public void SetDouble(double dValue)
        {
            if (mType != PlatformValueTypes.Double)
                throw new InvalidOperationException();
            // Every setter follows the same order as SetBoolean: type check, OnDataChanging,
            // store, clear the empty flag, then OnDataChanged.
            if (OnDataChanging != null)
                OnDataChanging(this, EventArgs.Empty);
            mDouble = dValue;
            mIsEmpty = false;
            if (OnDataChanged != null)
                OnDataChanged(this, EventArgs.Empty);
        }

        public void SetFile(string sFileName)
        {
            if (mType != PlatformValueTypes.File)
                throw new InvalidOperationException();
            if (OnDataChanging != null)
                OnDataChanging(this, EventArgs.Empty);
            mFileName = sFileName;
            mIsEmpty = false;
            if (OnDataChanged != null)
                OnDataChanged(this, EventArgs.Empty);
        }

        public void SetInteger(int iValue)
        {
            if (mType != PlatformValueTypes.Integer)
                throw new InvalidOperationException();
            if (OnDataChanging != null)
                OnDataChanging(this, EventArgs.Empty);
            mInteger = iValue;
            mIsEmpty = false;
            if (OnDataChanged != null)
                OnDataChanged(this, EventArgs.Empty);
        }

        public void SetString(string sValue)
        {
            if (mType != PlatformValueTypes.String)
                throw new InvalidOperationException();
            if (OnDataChanging != null)
                OnDataChanging(this, EventArgs.Empty);
            mString = sValue;
            mIsEmpty = false;
            if (OnDataChanged != null)
                OnDataChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// True after creation by type, after SetBy with an empty source and after Empty; false
        /// after an accepted setter or a SetBy with content.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return mIsEmpty;
            }
        }

        public PlatformValueTypes Type
        {
            get
            {
                return mType;
            }
        }

        /// <summary>
        /// Getters read the field whether or not IsEmpty is set, so a default, or content left
        /// behind by Empty, comes back looking like a set value.
        /// </summary>
        public bool GetBoolean()
        {
            if (mType != PlatformValueTypes.Boolean)
                throw new InvalidOperationException();
            return mBoolean;
        }

        public int GetColor()
        {
            if (mType != PlatformValueTypes.Color)
                throw new InvalidOperationException();
            return mColor;
        }

        public DateTime GetDateTime()
        {
            if (mType != PlatformValueTypes.Date)
                throw new InvalidOperationException();
            return mDate;
        }

        public double GetDouble()
        {
            if (mType != PlatformValueTypes.Double)
                throw new InvalidOperationException();
            return mDouble;
        }

        public string GetFile()
        {
            if (mType != PlatformValueTypes.File)
                throw new InvalidOperationException();
            return mFileName;
        }

        public int GetInteger()
        {
            if (mType != PlatformValueTypes.Integer)
                throw new InvalidOperationException();
            return mInteger;
        }

        public string GetString()
        {
            if (mType != PlatformValueTypes.String)
                throw new InvalidOperationException();
            return mString;
        }

        public override string ToString()
        {
            // An empty value prints as an empty string whatever content its field still holds.
            if (mIsEmpty)
                return String.Empty;
            switch (mType)
            {
                case PlatformValueTypes.Boolean:
                    // Boolean prints as True or False.
                    return GetBoolean().ToString();
                case PlatformValueTypes.Color:
                    // The color number prints with the current culture, unlike Integer below.
                    return GetColor().ToString();
                case PlatformValueTypes.Date:
                    // A time of exactly midnight prints as a date only, e.g. 2020-01-05; this
                    // check runs first, so DateTime.MinValue itself prints as a date.
                    if (GetDateTime().Hour == 0 &&
                        GetDateTime().Minute == 0 &&
                        GetDateTime().Second == 0)
                        return GetDateTime().ToString("yyyy-MM-dd");
                    // A value on the first calendar day holds only a time of day and prints as
                    // e.g. 14:30:00.
                    if (GetDateTime().Date == DateTime.MinValue)
                        return GetDateTime().ToString("HH:mm:ss");
                    // Any other time prints in full on a 24-hour clock, e.g. 5 Jan 2020 at 14:30
                    // prints 2020-01-05 14:30:00.
                    return GetDateTime().ToString("yyyy-MM-dd HH:mm:ss");
                case PlatformValueTypes.Double:
                    // Invariant culture keeps the decimal separator a dot whatever the user's
                    // locale.
                    return GetDouble().ToString(CultureInfo.InvariantCulture);
                case PlatformValueTypes.File:
                    return GetFile().ToString();
                case PlatformValueTypes.Integer:
                    return GetInteger().ToString(CultureInfo.InvariantCulture);
                case PlatformValueTypes.String:
                    return GetString();
                // Reached only for a type outside the seven handled ones.
                default:
                    return String.Empty;
            }
        }
    }
}
