/*
 * Describes which optional platform features this adapter offers, as a fixed table of three
 * capabilities built once in the constructor. Each capability has an ID, a display name taken from
 * resources and a supported flag. The entries sit in a list, which sets the enumeration order, and
 * in a dictionary keyed by ID for lookup. Both collections hold the same objects, and neither
 * changes after construction.
 */
using System.Collections;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;
using Zalsatix.StrategyWizard.Interfaces;


namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
   internal class Capabilities : IPlatformCapabilities 
   {
      /// <summary>
      /// Read-only holder whose three fields are set only in its constructor.
      /// </summary>
      internal class Capability : IPlatformCapability
      {
         private PlatformCapabilities mID;
         private string mName;
         private bool mIsSupported;

         public Capability( PlatformCapabilities id, string sName, bool isSupported )
         {
            mID = id;
            mName = sName;
            mIsSupported = isSupported;
         }

         #region IPlatformCapability Members

         public PlatformCapabilities ID
         {
            get { return mID; }
         }

         public string Name
         {
            get { return mName; }
         }

         public bool IsSupported
         {
            get { return mIsSupported; }
         }

         #endregion
      }


      private List<IPlatformCapability> mCapabilities;
      private Dictionary<PlatformCapabilities, IPlatformCapability> mCapabilitiesMap;

      public Capabilities()
      {
        mCapabilities = new List<IPlatformCapability>();
        mCapabilitiesMap = new Dictionary<PlatformCapabilities, IPlatformCapability>();

        // Only the current-instrument context is marked supported. The current-timeframe context
        // and installing into the platform are not, so a Timeframes reading this table leaves out
        // its current timeframe.
        mCapabilities.Add( new Capability(
           PlatformCapabilities.HasCurrentInstrumentContext,
           Resources.STR_HasCurrentInstrumentContext,
           true ) );

        mCapabilities.Add( new Capability(
           PlatformCapabilities.HasCurrentTimeframeContext,
            Resources.STR_HasCurrentTimeframeContext,
           false ) );

        mCapabilities.Add( new Capability(
           PlatformCapabilities.CanInstallStrategyToPlatform,
           Resources.STR_CanInstallStrategyToPlatform,
           false ) );

        // Dictionary.Add throws ArgumentException on a repeated key, so each capability ID may
        // appear only once in the list above.
        foreach( var cap in mCapabilities ) 
        {
           mCapabilitiesMap.Add( cap.ID, cap );
        }
      }


      #region IPlatformCapabilities Members
      /// <summary>
      /// The indexer throws KeyNotFoundException for an ID not registered in the constructor; it
      /// never returns null.
      /// </summary>
      public IPlatformCapability GetByID( PlatformCapabilities ID )
      {
        return mCapabilitiesMap[ ID ];
      }

      #endregion

      #region IEnumerable<IPlatformCapability> Members

      public IEnumerator<IPlatformCapability> GetEnumerator()
      {
        return mCapabilities.GetEnumerator();
      }

      #endregion

      #region IEnumerable Members

      IEnumerator IEnumerable.GetEnumerator()
      {
        return mCapabilities.GetEnumerator();
      }

      #endregion
   }
}
