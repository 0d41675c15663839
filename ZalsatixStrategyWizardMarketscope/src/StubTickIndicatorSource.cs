/*
 * Supplies an in-memory tick series through the IndicatorTickSource overrides. Prices are
 * generated once in the constructor for indexes 0 to 99, and dates are computed from the index
 * rather than stored. Most overrides return constants describing a live, bid, non-bar eur/usd
 * stream without volume.
 */
using System;
using System.Collections.Generic;
using zalsatix.indicore;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
   /// <summary>
   /// Stub indicator tick source
   /// holds 100 random prices around 3.14, one per second starting yesterday.
   /// </summary>
   internal class StubTickIndicatorSource : IndicatorTickSource
   {
      private Dictionary <int, double> mPrices;
      private DateTime mStartDateTime;

      /// <summary>
      /// Created on the first read of Instance. The public constructor still allows other
      /// instances, each with its own prices.
      /// </summary>
      private static StubTickIndicatorSource msInstance;

      public static StubTickIndicatorSource Instance
      {
         get 
         {
            if (msInstance == null)
            {
               msInstance = new StubTickIndicatorSource();
            }
            return msInstance;
         }
      }

      public StubTickIndicatorSource()
      {
         mStartDateTime = DateTime.Today.AddDays( -1 );

         // The seed comes from the current millisecond, so it is one of 1000 values, and instances
         // made in the same millisecond get the same prices.
         Random rd = new Random( DateTime.Now.Millisecond );

         mPrices = new Dictionary<int, double>();

         for( int i = 0; i < 100; ++i )
         {
            // Next(-10, 10) excludes the upper bound, so each price lies from 3.130 to 3.139 in
            // steps of 0.001; for example, a draw of -3 gives 3.137.
            double dPrice = 3.14 + rd.Next(-10, 10) / 1000.0;
            mPrices.Add( i, dPrice );
         }
      }

      public override DateTime date( int index )
      {
         // The result is not limited by hasData, so index 150 still returns yesterday at midnight
         // plus 150 seconds.
         return mStartDateTime.AddSeconds( index );
      }

      public override int getDisplayPrecision()
      {
         return 5;
      }

      public override int getFirstPeriod()
      {
         return 0;
      }

      public override string getInstrument()
      {
         return "eur/usd";
      }

      public override string getName()
      {
         return "stub";
      }

      public override double getPipSize()
      {
         return 1.0 / 10000;
      }

      public override int getPrecision()
      {
         return 6;
      }

      public override int getSerial( int index )
      {
         return index;
      }

      public override bool hasData( int index )
      {
         return index >= 0 && index < 100;
      }

      public override bool isAlive()
      {
         return true;
      }

      public override bool isBar()
      {
         return false;
      }

      public override bool isBid()
      {
         return true;
      }

      public override int size()
      {
         return 100;
      }

      public override bool supportsVolume()
      {
         return false;
      }


      public override double getTick( int index )
      {
         // Indexes outside 0 to 99 return 3.14 instead of throwing.
         if( hasData( index ) )
         {
            return mPrices[ index ];
         }
         return 3.14;
      }
   }
}
