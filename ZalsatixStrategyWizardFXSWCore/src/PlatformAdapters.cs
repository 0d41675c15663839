/*
 * Registry of platform adapters keyed by each adapter's PlatformAdapterID and filled once at
 * construction. The constructor loads one adapter assembly by reflection from the directory of the
 * executing assembly and creates its adapter type. GetByID and the enumerators only read the
 * dictionary afterwards.
 */
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces;
using System.Reflection;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using System.IO;
using System.Globalization;

namespace Zalsatix.StrategyWizard.FXSWCore
{
    internal class PlatformAdapters : IPlatformAdapters
    {
        private Dictionary<string, IPlatformAdapter> mAdapters;
        private CultureInfo mCultureInfo;

        /// <summary>
        /// Uses the UI culture of the thread that creates the registry.
        /// </summary>
        public PlatformAdapters()
            : this(CultureInfo.CurrentUICulture)
        {
        }

        public PlatformAdapters(CultureInfo cultureInfo)
        {
            mCultureInfo = cultureInfo;
            mAdapters = new Dictionary<string, IPlatformAdapter>();
            // The file is looked up next to this assembly rather than on the probing path. A
            // missing file makes the constructor throw.
            Assembly asm = Assembly.LoadFile(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "MarketscopeAdapter.dll"));
            IPlatformAdapter adapter = (IPlatformAdapter)asm.CreateInstance("Zalsatix.StrategyWizard.MarketscopeAdapter.Adapter");
            // Dictionary.Add throws on a duplicate key, so every adapter registered here needs its
            // own ID.
            mAdapters.Add(adapter.PlatformAdapterID, adapter);
        }

        #region IPlatformAdapters Members

        public IPlatformAdapter GetByID(string ID)
        {
            // A null, empty or unknown ID yields null; only a registered ID reaches the
            // indexer.
            if (string.IsNullOrEmpty(ID) || !mAdapters.ContainsKey(ID))
                return null;
            return mAdapters[ID];
        }

        #endregion

        #region IEnumerable<IPlatformAdapter> Members

        public IEnumerator<IPlatformAdapter> GetEnumerator()
        {
            // Enumerates the adapters themselves, not their IDs, in the dictionary's value order.
            return mAdapters.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mAdapters.Values.GetEnumerator();
        }

        #endregion
    }
}
