/*
 * Exposes this platform's adapter: a fixed adapter ID, a name and description from resources, and
 * a set of sub-objects (capabilities, properties, instruments, timeframes, embedded functions,
 * indicators), each created on first access and then cached. Several sub-objects take the adapter
 * itself as parent, so Instruments reads Capabilities while it is being built. The internal
 * Manager and the connection-parameters event are reached back through the adapter. Code
 * generation is handed to a shared generator instance.
 */
using System;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
    public class Adapter : IPlatformAdapter
    {
        /// <summary>
        /// Fixed identifier returned by PlatformAdapterID; changing it changes the ID this adapter
        /// reports to callers.
        /// </summary>
        private const string cID = "285086DF-A960-4715-A631-45BA34DEF37F";
        private zalsatix.indicore.IndicatorManager mManager;

        public Adapter()
        {
            // Created once per adapter and exposed internally through Manager, so every sub-object
            // that uses it shares the same instance.
            mManager = new zalsatix.indicore.IndicatorManager();
        }

        internal zalsatix.indicore.IndicatorManager Manager { get { return mManager; } }

        #region IPlatformAdapter Members

        public string PlatformAdapterID
        {
            get { return cID; }
        }

        public string PlatformName
        {
            get { return MarketscopeAdapter.Properties.Resources.PlatformName; }
        }

        public string AdapterDescription
        {
            get { return MarketscopeAdapter.Properties.Resources.AdapterDescription; }
        }

        private Capabilities mCapabilities;
        public IPlatformCapabilities Capabilities
        {
            get
            {
                // Created on first read and reused afterwards; the same pattern backs each
                // sub-object property below.
                if (mCapabilities == null)
                {
                    mCapabilities = new Capabilities();
                }
                return mCapabilities;
            }
        }

        private PlatfromProperties mProperties;
        public IPlatformProperties Properties
        {
            get
            {
                if (mProperties == null)
                {
                    mProperties = new PlatfromProperties();
                }
                return mProperties;
            }
        }

        private Instruments mInstruments;
        public IPlatformInstruments Instruments
        {
            get
            {
                if (mInstruments == null)
                {
                    // Passes this adapter as parent; the Instruments constructor reads
                    // Capabilities from it, so this access also creates the capabilities object if
                    // it does not exist yet.
                    mInstruments = new MarketscopeAdapter.Instruments(this);
                }
                return mInstruments;
            }
        }

        private Timeframes mTimeframes;
        public IPlatformTimeframes Timeframes
        {
            get
            {
                if (mTimeframes == null)
                {
                    mTimeframes = new MarketscopeAdapter.Timeframes(this);
                }
                return mTimeframes;
            }
        }

        private EmbeddedFunctions mFunctions;
        public IPlatformFunctions EmbeddedFunctions
        {
            get
            {
                if (mFunctions == null)
                {
                    // Unlike the other properties, the functions are not constructed directly but
                    // produced by a deserializer bound to this adapter; the result is cached, so
                    // deserialization runs only on first access.
                    EmbeddedFunctionsDeserializer oDeserializer = new EmbeddedFunctionsDeserializer(this);
                    mFunctions = oDeserializer.Deserialize();
                }
                return mFunctions;
            }
        }

        private Indicators mIndicators;
        public IPlatformIndicators AvailableIndicators
        {
            get
            {
                if (mIndicators == null)
                {
                    mIndicators = new Indicators(this);                    
                }
                return mIndicators;
            }
        }

        #endregion

        #region IPlatformAdapter Members

        private EventHandler<ConnectionParametersRequiredEventArgs> mOnConnectionParametersRequired;

        public event EventHandler<ConnectionParametersRequiredEventArgs> OnConnectionParametersRequired
        {
            // Synchronized locks on this adapter instance during add and remove, so concurrent
            // subscriptions do not lose a handler while the delegate field is combined or reduced.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { mOnConnectionParametersRequired += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { mOnConnectionParametersRequired -= value; }
        }
        #endregion

        internal void RaiseOnConnectionParametersRequired(ConnectionParametersRequiredEventArgs evArgs)
        {
      // Copied to a local and checked for null because raising with no subscribers would
      // otherwise throw NullReferenceException, even if the last one leaves after the check.
      EventHandler<ConnectionParametersRequiredEventArgs> handler = mOnConnectionParametersRequired;
      if(handler != null)
      {
        handler(this, evArgs);
      }
    }

    public ICodeGenerator SourceCodeGenerator
    {
      // Returns the shared generator instance rather than a per-adapter object, so all adapters
      // hand out the same generator.
      get { return CodeGenerator.CodeGenerator.Instance; }
    }
  }
}
