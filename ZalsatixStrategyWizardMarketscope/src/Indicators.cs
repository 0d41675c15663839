/*
 * Wraps the indicators of the indicore library into the adapter's platform interfaces so the
 * wizard can list them, look them up by ID and inspect their parameters and outputs. Building an
 * Indicators collection loads the library's default indicators, then any Standard and Custom
 * folders under the install path read from the registry, and wraps each core indicator in order.
 * Each Indicator builds its output-stream list at once by instantiating the core indicator against
 * a stub bar or tick source, but builds its parameter list only on first access. Every collection
 * keeps a list for enumeration and a dictionary for lookup; a lookup returns null for an unknown
 * key, and a duplicate key throws when added.
 */
using System;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using zalsatix.indicore;
using Microsoft.Win32;
using System.IO;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
    /// <summary>
    /// Collection of every loaded indicator, kept both in load order for enumeration and keyed by
    /// ID for lookup; it is filled once, by the constructor.
    /// </summary>
    internal class Indicators : IPlatformIndicators
    {
        private Adapter mParent = null;
        private List<IPlatformIndicator> mIndicators = null;
        /// <summary>
        /// Indicator ID to wrapper; it must hold the same items as mIndicators, which is why Add
        /// and Clear always touch both.
        /// </summary>
        private Dictionary<string, IPlatformIndicator> mIdMap = null;

        internal Adapter Adapter { get { return mParent; } }

        public Indicators(Adapter parent)
        {
            mParent = parent;
            mIndicators = new List<IPlatformIndicator>();
            mIdMap = new Dictionary<string, IPlatformIndicator>();
            // Needs the parent assigned first, because loading goes through Adapter.Manager.
            LoadIndicators();
        }

        internal void Clear()
        {
            mIndicators.Clear();
            mIdMap.Clear();
        }
        
        /// <summary>
        /// The list is added to before the map, so an item whose ID is already present throws
        /// ArgumentException from the dictionary after it has already gone into the list.
        /// </summary>
        internal void Add (Indicator item)
        {
            mIndicators.Add(item);
            mIdMap.Add(item.ID, item);
        }
         
        /// <summary>
        /// Clears both collections and drops the parent reference; the wrapped indicators
        /// themselves are left as they are.
        /// </summary>
        public void Dispose()
        {
            mParent = null;
            mIndicators.Clear();
            mIdMap.Clear();
        }

        /// <summary>
        /// Returns null for an unknown ID instead of throwing; a null sID still throws
        /// ArgumentNullException from the dictionary.
        /// </summary>
        public IPlatformIndicator GetByID(string sID)
        {
            if (!mIdMap.ContainsKey(sID))
                return null;
            return mIdMap[sID];
        }

        #region IEnumerable<IPlatformIndicator> Members

        public IEnumerator<IPlatformIndicator> GetEnumerator()
        {
            return mIndicators.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mIndicators.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Loads indicators in three stages, defaults first, then Standard, then Custom, and
        /// afterwards wraps whatever the manager holds, in the manager's own order.
        /// </summary>
        private void LoadIndicators ()
        {
            Clear();
            Adapter.Manager.loadDefaultIndicators();

            // If the key or its InstallPath value is missing, this block is skipped and only the
            // default indicators are wrapped.
            using (RegistryKey platformKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CandleWorks\FXTS2"))
            {
                if (platformKey != null)
                {
                    string installPath = (string)platformKey.GetValue("InstallPath");
                    if (!String.IsNullOrEmpty(installPath))
                    {
                        // For an install path of C:\P this gives C:\P\indicators\Standard; a
                        // folder that does not exist is skipped rather than passed to the manager.
                        string stdIndicatorsPath = Path.Combine(Path.Combine(installPath, "indicators"), "Standard");
                        if (Directory.Exists(stdIndicatorsPath))
                            Adapter.Manager.loadIndicators(stdIndicatorsPath);
                        string customIndicatorsPath = Path.Combine(Path.Combine(installPath, "indicators"), "Custom");
                        if (Directory.Exists(customIndicatorsPath))
                            Adapter.Manager.loadIndicators(customIndicatorsPath);
                    }
                }
            }

            // A null collection leaves this collection empty; otherwise each core indicator gets a
            // wrapper whose parent is this collection.
            IndicatorsCollection col = Adapter.Manager.getIndicators();
            if (null != col)
            {
                int count = col.Count;
                for (int i = 0; i < count; ++i)
                    Add(new Indicator(this, col[i]));
            }
        }
    }

    /// <summary>
    /// Wraps one core indicator, copying its ID, name, description, group tag, output kind and
    /// required source at construction time.
    /// </summary>
    internal class Indicator : IPlatformIndicator
    {
        private Indicators mParent = null;
        private zalsatix.indicore.Indicator mSrc = null;
        private string mID = null;
        private string mName = null;
        private string mDescription = null;
        private RequiredSourceTypes mSourceType;
        private IndicatorParameters mParameters = null;
        private PlatformIndicatorTypes mType;
        private IndicatorOutputStreams mOutputStreams = null;
        private string mGroupName;

        internal Indicators Parent { get { return mParent; } }
        /// <summary>
        /// Used by the parameter and output-stream wrappers to reach the underlying core indicator.
        /// </summary>
        internal zalsatix.indicore.Indicator CoreIndicator { get { return mSrc; } }

        internal Indicator(Indicators parent, zalsatix.indicore.Indicator coreIndicator)
        {
            mParent = parent;
            mParameters = null;
            mOutputStreams = null;
            mSrc = coreIndicator;
            mGroupName = coreIndicator.getTag("group");
            mID = CoreIndicator.getID();
            mName = CoreIndicator.getName();
            // Any output type other than OUTPUT_PRICE is reported as Oscillator.
            mType = CoreIndicator.getType() == zalsatix.indicore.Indicator.OutputType.OUTPUT_PRICE ? PlatformIndicatorTypes.Indicator : PlatformIndicatorTypes.Oscillator;
            mDescription = CoreIndicator.getDescription();
            // Only SOURCE_TICK maps to Tick; every other required source is treated as Bar.
            mSourceType = CoreIndicator.getRequiredSource() == zalsatix.indicore.Indicator.RequiredSource.SOURCE_TICK ? RequiredSourceTypes.Tick : RequiredSourceTypes.Bar ;
            // Must come after mSourceType is set, because building the output streams reads
            // RequiredSourceType to pick the stub source.
            LoadOutput();
        }
        #region IPlatformIndicator Members

        public string ID
        {
            get { return mID; }
        }

        public string Name
        {
            get
            {
                return mName;
            }
            internal set
            {
                mName = value;
            }
        }

        public string Description
        {
            get
            {
                return mDescription;
            }
            internal set
            {
                mDescription = value;
            }
        }

        public RequiredSourceTypes RequiredSourceType
        {
            get
            {
                return mSourceType;
            }
            internal set
            {
                mSourceType = value;
            }
        }

        /// <summary>
        /// Built lazily; the first read wraps the core parameters, and later reads return the same
        /// object.
        /// </summary>
        public IPlatformIndicatorParameters Parameters
        {
            get
            {
                if (null == mParameters)
                    LoadParameters();
                return mParameters;
            }
        }

        public PlatformIndicatorTypes IndicatorType
        {
            get
            {
                return mType;
            }
            internal set
            {
                mType = value;
            }
        }

        /// <summary>
        /// Normally already built by the constructor; the null check only rebuilds the streams if
        /// they are absent.
        /// </summary>
        public IPlatformIndicatorOutputStreams OutputStreams
        {
            get
            {
                if (null == mOutputStreams)
                    LoadOutput();
                return mOutputStreams;
            }
        }

        #endregion

        #region More properties
        public string GroupName
        {
            get
            {
                return mGroupName;
            }
        }

        #endregion
        
        /// <summary>
        /// Wraps each core parameter in core order. A parameter whose value type has no mapping
        /// throws NotSupportedException out of this method, so mParameters stays assigned but only
        /// partly filled.
        /// </summary>
        private void LoadParameters()
        {
            mParameters = new IndicatorParameters(this);
            IndicatorParametersCollection col = CoreIndicator.getParameters();
            for(int i=0; i<col.Count; i++)
            {
                mParameters.Add(new IndicatorParameter(mParameters, col[i]));
            }
        }

        private void LoadOutput()
        {
            mOutputStreams = new IndicatorOutputStreams(this);
        }
    }

    /// <summary>
    /// Parameter list of one indicator, kept in core order and keyed by ID.
    /// </summary>
    internal class IndicatorParameters : IPlatformIndicatorParameters
    {
        private Indicator mParent;
        private Dictionary<string, IPlatformIndicatorParameter> mIdsMap;
        private List<IPlatformIndicatorParameter> mParameters;

        internal Indicator Indicator { get { return mParent; } }

        public IndicatorParameters(Indicator parent)
        {
            mParent = parent;
            mParameters = new List<IPlatformIndicatorParameter>();
            mIdsMap = new Dictionary<string, IPlatformIndicatorParameter>();
        }

        internal void Clear()
        {
            mParameters.Clear();
            mIdsMap.Clear();
        }

        /// <summary>
        /// The map is added to first, so a duplicate ID throws before the list changes.
        /// </summary>
        internal void Add(IndicatorParameter item)
        {
            mIdsMap.Add(item.ID, item);
            mParameters.Add(item);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mParameters.GetEnumerator();
        }

        #region IPlatformIndicatorParameters Members

        public IPlatformIndicatorParameter GetByID(string ParameterID)
        {
            if (!mIdsMap.ContainsKey(ParameterID))
                return null;
            return mIdsMap[ParameterID];
        }

        #endregion

        #region IEnumerator<IPlatformIndicatorParameter> Members

        IEnumerator<IPlatformIndicatorParameter> IEnumerable<IPlatformIndicatorParameter>.GetEnumerator()
        {
            return mParameters.GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Copies one core parameter's ID, name, description, default, range and value type, and flags
    /// it as optional by name or type.
    /// </summary>
    internal class IndicatorParameter : IPlatformIndicatorParameter
    {
        private IndicatorParameters mParent;
        private zalsatix.indicore.IndicatorParameter mCoreParameter;
        private bool mIsOptional;
        private string mID;
        private string mName;
        private string mDescription;
        private PlatformValue mDefault;
        private PlatformValue mMin;
        private PlatformValue mMax;
        private PlatformValueTypes mType;

        internal IndicatorParameters Parent { get { return mParent; } }
        internal zalsatix.indicore.IndicatorParameter CoreParameter { get { return mCoreParameter; } }
        /// <summary>
        /// Case-insensitive match anywhere in the name, so names such as LineWidth, clrUp or Style
        /// all match.
        /// </summary>
        static System.Text.RegularExpressions.Regex mReOptional = new System.Text.RegularExpressions.Regex(@"style|color|width", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        public IndicatorParameter(IndicatorParameters parent, zalsatix.indicore.IndicatorParameter coreParameter)
        {
            mParent = parent;
            mCoreParameter = coreParameter;
            // Throws NotSupportedException for a type the switch below does not map, so no wrapper
            // is created for such a parameter.
            mType = ConvertToPlatformValueType(CoreParameter.Value.getType());
            mID = CoreParameter.ID;
            // With no core minimum, the minimum is a PlatformValue built from the value type
            // alone; Max below follows the same rule.
            if (null != CoreParameter.Min)
                mMin = new PlatformValue(CoreParameter.Min);
            else
                mMin = new PlatformValue(ConvertToPlatformValueType(CoreParameter.Value.getType()));
            if (null != CoreParameter.Max)
                mMax = new PlatformValue(CoreParameter.Max);
            else
                mMax = new PlatformValue(ConvertToPlatformValueType(coreParameter.Value.getType()));
            mName = CoreParameter.Name;
            mDescription = CoreParameter.Description;
            mDefault = new PlatformValue(CoreParameter.Default);
            // Optional when the name matches the regex or the value is Boolean; for example, an
            // integer Period is required, while an integer Width or any Boolean flag is optional.
            if (0 != mReOptional.Matches(coreParameter.Name).Count || PlatformValueTypes.Boolean == mType)
            mIsOptional = true;
            else
                mIsOptional = false;
        }

        #region IPlatformIndicatorParameter Members

        public bool IsOptional
        {
            get { return mIsOptional; }
        }

        public string ID
        {
            get { return mID; }
        }

        public string Name
        {
            get
            {
                return mName;
            }
            internal set
            {
                mName = value;
            }
        }

        public string Description
        {
            get
            {
                return mDescription;
            }
            internal set
            {
                mDescription = value;
            }
        }

        public IPlatformValue Default 
        {
            get
            {
                return mDefault;
            }
            internal set
            {
                mDefault = (PlatformValue)value;
            }
        }

        public IPlatformValue Min
        {
            get
            {
                return mMin;
            }
            internal set
            {
                mMin = (PlatformValue)value;
            }
        }

        public IPlatformValue Max
        {
            get
            {
                return mMax;
            }
            internal set
            {
                mMax = (PlatformValue)value;
            }
        }

        public PlatformValueTypes ValueType
        {
            get
            {
                return mType;
            }
            internal set
            {
                mType = value;
            }
        }

        #endregion

        #region More properties
        /// <summary>
        /// Exposes the core parameter's raw flag value unchanged.
        /// </summary>
        internal int FLAG
        {
            get
            {
                return CoreParameter.Flag;
            }
            
        }

        #endregion

        /// <summary>
        /// Maps the seven core parameter types one to one, with SOURCE becoming Stream; any other
        /// value falls through to the throw.
        /// </summary>
        private PlatformValueTypes ConvertToPlatformValueType(IndicatorParameterConstant.Type type)
        {
            switch(type)
            {
                case IndicatorParameterConstant.Type.INTEGER:
                    return PlatformValueTypes.Integer;
                case IndicatorParameterConstant.Type.BOOLEAN:
                    return PlatformValueTypes.Boolean;
                case IndicatorParameterConstant.Type.ENUM:
                    return PlatformValueTypes.Enum;
                case IndicatorParameterConstant.Type.COLOR:
                    return PlatformValueTypes.Color;
                case IndicatorParameterConstant.Type.STRING:
                    return PlatformValueTypes.String;
                case IndicatorParameterConstant.Type.DOUBLE:
                    return PlatformValueTypes.Double;
                case IndicatorParameterConstant.Type.SOURCE:
                    return PlatformValueTypes.Stream;
            }
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Output streams of one indicator, discovered by creating a core instance; they can be
    /// enumerated, counted, or looked up by ID or by Name.
    /// </summary>
    internal class IndicatorOutputStreams : IPlatformIndicatorOutputStreams
    {
        private Dictionary<string, IPlatformIndicatorOutputStream> mIdsMap;
        private List<IPlatformIndicatorOutputStream> mStreams;
        private Dictionary<string, IPlatformIndicatorOutputStream> mNamesMap;
        private Indicator mParent;

        internal Indicator Indicator { get { return mParent; } }

        public IndicatorOutputStreams(Indicator parent)
        {
            mParent = parent;
            mStreams = new List<IPlatformIndicatorOutputStream>();
            mIdsMap = new Dictionary<string,IPlatformIndicatorOutputStream> ();
            mNamesMap = new Dictionary<string, IPlatformIndicatorOutputStream>();

            IndicatorInstance instance = null;
            string sID = string.Empty;
            // The core indicator needs a data source to create an instance, so a stub of the
            // matching kind is passed together with the core's own parameter collection; the
            // returned ID is not used.
            if (mParent.RequiredSourceType == RequiredSourceTypes.Bar)
                instance = mParent.CoreIndicator.getInstance(StubBarIndicatorSource.Instance, mParent.CoreIndicator.getParameters(), out sID);
            else
                instance = mParent.CoreIndicator.getInstance(StubTickIndicatorSource.Instance, mParent.CoreIndicator.getParameters(), out sID);

            // Each stream is registered in all three collections; a repeated ID or name throws
            // ArgumentException and aborts construction.
            for (int i = 0; i < instance.getStreams().Count; i++)
            {
                IndicatorOutputStream item = new IndicatorOutputStream(this, instance.getStreams()[i]);
                mStreams.Add(item);
                mIdsMap.Add(item.ID, item);
                mNamesMap.Add(item.Name, item);
            }
        }

        internal void Clear()
        {
            mStreams.Clear();
            mIdsMap.Clear();
            mNamesMap.Clear();
        }

        #region IPlatformIndicatorOutputStreams Members

        /// <summary>
        /// Returns null for an unknown ID; a null ID throws ArgumentNullException from the
        /// dictionary.
        /// </summary>
        public IPlatformIndicatorOutputStream GetByID(string sOutputStreamID)
        {
            if (!mIdsMap.ContainsKey(sOutputStreamID))
                return null;
            return mIdsMap[sOutputStreamID];
        }

        /// <summary>
        /// Looks up by the Name property; with the core-stream constructor below, Name holds the
        /// same string as ID.
        /// </summary>
        public IPlatformIndicatorOutputStream GetByName(string sName)
        {
            if (!mNamesMap.ContainsKey(sName))
                return null;
            return mNamesMap[sName];
        }

        public int Count
        {
            get
            {
                return mStreams.Count;
            }
        }

        #endregion

        #region IEnumerator<IPlatformIndicatorOutputStream> Members

        public IEnumerator<IPlatformIndicatorOutputStream> GetEnumerator()
        {
            return mStreams.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mStreams.GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Describes one output line of an indicator: its ID, name, display precision and the first
    /// period from which it has values.
    /// </summary>
    internal class IndicatorOutputStream : IPlatformIndicatorOutputStream
    {
        private IndicatorOutputStreams mParent;
        private string mID;
        private string mName;
        internal int mPrecision;
        internal int mFirstPeriod;

        internal IndicatorOutputStreams Parent { get { return mParent; } }

        /// <summary>
        /// Builds a stream from explicit strings, with precision and first period set to zero.
        /// </summary>
        public IndicatorOutputStream(IndicatorOutputStreams parent, string id, string name)
        {
            mParent = parent;
            mID = id;
            mName = name;
            mPrecision = 0;
            mFirstPeriod = 0;
        }

        /// <summary>
        /// Copies precision and first period from the core stream; both ID and Name are taken from
        /// getID().
        /// </summary>
        public IndicatorOutputStream(IndicatorOutputStreams parent, zalsatix.indicore.IndicatorOutputStream origStream)
        {
            mParent = parent;
            mID = origStream.getID();
            mName = origStream.getID();
            mPrecision = origStream.getPrecision();
            mFirstPeriod = origStream.getFirstPeriod();
        }
        #region IPlatformIndicatorOutputStream Members

        public string ID
        {
            get { return mID; }
        }

        public string Name
        {
            get { return mName; }
        }

        public int GetPrecision()
        {
            return mPrecision;
        }

        public int GetFirstPeriod()
        {
            return mFirstPeriod;
        }
        #endregion
    }
}
