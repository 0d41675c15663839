/*
 * Holds the embedded platform functions in three views that Add and Clear keep in step. A list in
 * insertion order backs enumeration, a map from ID to function serves GetByID, and a map from name
 * to all functions of that name serves FindByName. Several functions may share a name, but each ID
 * may be stored only once.
 */
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using System.Collections;
using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
    /// <summary>
    /// This is a class, stored information about embedded functions
    /// </summary>
    class EmbeddedFunctions : IPlatformFunctions
    {
        Adapter mAdapter;

        List<IPlatformFunction> mList;
        /// <summary>
        /// Maps each name to every function with that name, in the order they were added.
        /// </summary>
        Dictionary<string, List<IPlatformFunction>> mNamesMap;
        Dictionary<string, IPlatformFunction> mIDsMap;

        public EmbeddedFunctions(Adapter adapter)
        {
            mAdapter = adapter;

            mList = new List<IPlatformFunction>();
            mNamesMap = new Dictionary<string, List<IPlatformFunction>>();
            mIDsMap = new Dictionary<string, IPlatformFunction>();
        }

        /// <summary>
        /// Adding the new function information
        /// </summary>
        /// <param name="func"></param>
        internal void Add(EmbeddedFunction func)
        {
            mList.Add(func);

            //Adding reference to mIDsMap
            mIDsMap.Add(func.ID, func);

            //Adding reference to mNamesMap
            List<IPlatformFunction> list;
            // The first function with a given name creates its list, and later ones with the same
            // name are appended to it.
            if (!mNamesMap.ContainsKey(func.Name))
            {
                list = new List<IPlatformFunction>();
                mNamesMap.Add(func.Name, list);
            }
            else
            {
                list = mNamesMap[func.Name];
            }

            list.Add(func);
        }

        internal void Clear()
        {
            // All three collections are emptied together so that lookups and enumeration stay
            // consistent.
            mList.Clear();
            mNamesMap.Clear();
            mIDsMap.Clear();
        }

        public IPlatformFunction GetByID(string sFunctionID)
        {
            // An unknown ID gives null.
            if (mIDsMap.ContainsKey(sFunctionID))
            {
                return mIDsMap[sFunctionID];
            }
            else
            {
                return null;
            }
        }

        public IEnumerable<IPlatformFunction> FindByName(string sFunctionName)
        {
            if (mNamesMap.ContainsKey(sFunctionName))
            {
                // Returns the stored list itself, so later Add calls for that name also appear in
                // a result already handed out. An unknown name gives null rather than an empty
                // sequence.
                return mNamesMap[sFunctionName];
            }
            else
            {
                return null;
            }
        }

        #region Implementation IEnumerable<IPlatformFunction>

        public IEnumerator<IPlatformFunction> GetEnumerator()
        {
            return mList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mList.GetEnumerator();
        }

        #endregion
    }
}
