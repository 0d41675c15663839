// Stand-in for zalsatix.indicore, the trading platform's indicator engine SDK, which no package registry serves.
// Written from the calls in the platform adapter (MarketscopeAdapter): only the members it calls.
using System;

namespace zalsatix.indicore
{
    /// <summary>
    /// A typed constant value of an indicator parameter (its current value, default, minimum or maximum).
    /// </summary>
    public class IndicatorParameterConstant
    {
        /// <summary>
        /// The kinds of value a parameter can hold.
        /// </summary>
        public enum Type
        {
            BOOLEAN,
            COLOR,
            DATETIME,
            DOUBLE,
            FILE,
            INTEGER,
            STRING,
            ENUM,
            SOURCE
        }

        private Type mType;
        private object mValue;

        /// <summary>
        /// Creates a constant of the given type holding the given value.
        /// </summary>
        public IndicatorParameterConstant(Type type, object value)
        {
            mType = type;
            mValue = value;
        }

        public Type getType()
        {
            return mType;
        }

        public bool getBoolean()
        {
            return (bool)Get(Type.BOOLEAN);
        }

        public int getColor()
        {
            return (int)Get(Type.COLOR);
        }

        public DateTime getDate()
        {
            return (DateTime)Get(Type.DATETIME);
        }

        public double getDouble()
        {
            return (double)Get(Type.DOUBLE);
        }

        public string getFile()
        {
            return (string)Get(Type.FILE);
        }

        public int getInteger()
        {
            return (int)Get(Type.INTEGER);
        }

        public string getString()
        {
            return (string)Get(Type.STRING);
        }

        /// <summary>
        /// Reading a constant as another type than its own throws, as a typed engine value does.
        /// </summary>
        private object Get(Type type)
        {
            if (mType != type)
                throw new InvalidOperationException(string.Format("The constant is {0}, not {1}.", mType, type));
            return mValue;
        }
    }
}
