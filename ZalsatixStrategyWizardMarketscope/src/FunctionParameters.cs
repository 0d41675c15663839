/*
 * Holds one embedded function's parameters in insertion order, plus two dictionaries for lookup by
 * ID and by name. Add sets the parameter's parent to the owning function and writes all three
 * stores, and Clear empties all three, so the stores stay in step. The lookups return null for an
 * unknown key instead of throwing. The indexer and enumeration read the list directly.
 */
using System;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
    internal class FunctionParameters : IPlatformFunctionParameters
    {
        private EmbeddedFunction mFunc;
        private List<IPlatformFunctionParameter> mList;
        private Dictionary<string, IPlatformFunctionParameter> mIDsMap;
        private Dictionary<string, IPlatformFunctionParameter> mNamesMap;

        public FunctionParameters(EmbeddedFunction func)
        {
            mFunc = func;
            mList = new List<IPlatformFunctionParameter>();
            mIDsMap = new Dictionary<string, IPlatformFunctionParameter>();
            mNamesMap = new Dictionary<string, IPlatformFunctionParameter>();
        }

        internal void Clear()
        {
            mList.Clear();
            mIDsMap.Clear();
            mNamesMap.Clear();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key, so IDs and names must each be
        /// unique within the function; the list entry is written before either map.
        /// </summary>
        internal void Add(FunctionParameter prm)
        {
            // Runs before storing, so every stored parameter points back to the function that owns
            // this collection.
            prm.Parent = mFunc;
            mList.Add(prm);
            mIDsMap.Add(prm.ID, prm);
            mNamesMap.Add(prm.Name, prm);
        }

        #region IPlatformFunctionParameters Members

        public IPlatformFunctionParameter GetByID(string sParameterID)
        {
            if (this.mIDsMap.ContainsKey(sParameterID))
            {
                return mIDsMap[sParameterID];
            }
            else
            {
                return null;
            }
        }

        public IPlatformFunctionParameter GetByName(string sParameterName)
        {
            if (this.mNamesMap.ContainsKey(sParameterName))
            {
                return mNamesMap[sParameterName];
            }
            else
            {
                return null;
            }
        }

        public int Count
        {
            get { return mList.Count; }
        }

        /// <summary>
        /// Reads the list by position in Add order, so an index outside 0 to Count-1 throws
        /// ArgumentOutOfRangeException as List does.
        /// </summary>
        public IPlatformFunctionParameter this[int Index]
        {
            get { return mList[Index]; }
        }

        #endregion

        #region IEnumerable<IPlatformFunctionParameter> Members

        /// <summary>
        /// Enumerates in Add order; as a List enumerator it throws if Add or Clear runs during the
        /// enumeration.
        /// </summary>
        public IEnumerator<IPlatformFunctionParameter> GetEnumerator()
        {
            return mList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mList.GetEnumerator();
        }

        #endregion

    }
}
