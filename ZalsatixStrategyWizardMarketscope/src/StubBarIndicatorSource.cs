/*
 * Serves a fixed in-memory series of 100 one-minute bid bars as an indicator bar source. Prices
 * are generated once in the constructor around 3.14, and the index-based accessors read them back.
 * Bar dates start at midnight of the previous day, and requests outside the series get a fallback
 * price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zalsatix.indicore;
namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
    internal class StubBarIndicatorSource : IndicatorBarSource
    {
        private Dictionary<int, double> mOpenPrices, mClosePrices, mHighPrices, mLowPrices;
        private DateTime mStartDateTime;
        /// <summary>
        /// Created lazily on first access to Instance. The public constructor can still create
        /// separate instances, each with its own random prices.
        /// </summary>
        private static StubBarIndicatorSource msInstance;

        public static StubBarIndicatorSource Instance
        {
            get
            {
                if (msInstance == null)
                    msInstance = new StubBarIndicatorSource();
                return msInstance;
            }
        }


        public StubBarIndicatorSource()
        {
            // Bar 0 starts at midnight one day before the current date, and each later index adds
            // one minute (see date).
            mStartDateTime = DateTime.Today.AddDays(-1);
            // The seed is the current millisecond, so two instances created in the same
            // millisecond get identical price series.
            Random rnd = new Random(DateTime.Now.Millisecond);
            mOpenPrices = new Dictionary<int, double>();
            mClosePrices = new Dictionary<int, double>();
            mHighPrices = new Dictionary<int, double>();
            mLowPrices = new Dictionary<int, double>();

            for (int i = 0; i < 100; i++)
            {
                // Next(-10, 10) returns -10 through 9, so open and close each fall between 3.130
                // and 3.149.
                double openPrice = 3.14 + rnd.Next(-10, 10) / 1000.0;
                double closePrice = 3.14 + rnd.Next(-10, 10) / 1000.0;
                // Next(10, 10) returns 10 because the lower and upper bounds are equal, so every
                // wick is 0.01.
                double wick = rnd.Next(10, 10) / 1000.0;

                mOpenPrices.Add(i, openPrice);
                mClosePrices.Add(i, closePrice);
                // High and low extend the wick beyond the larger and the smaller of open and
                // close. Example: open 3.135 and close 3.142 give high 3.152 and low 3.125.
                mHighPrices.Add(i, Math.Max(openPrice, closePrice) + wick);
                mLowPrices.Add(i, Math.Min(openPrice, closePrice) - wick);
            }
        }

        public override DateTime date(int index)
        {
            // Index 0 maps to yesterday at 00:00 and index 99 to 01:39. The method does not check
            // the range.
            return mStartDateTime.AddMinutes(index);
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
            return 0.0001;
        }

        public override int getPrecision()
        {
            return 6;
        }

        public override int getSerial(int index)
        {
            return index;
        }

        public override bool hasData(int index)
        {
            // Valid indexes are 0 through 99, which matches size and the 100 entries generated in
            // the constructor.
            return (index >= 0 && index < 100);
        }

        public override bool isAlive()
        {
            return true;
        }

        public override bool isBar()
        {
            return true;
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
            return true;
        }

        public override string getBarSize()
        {
            return "m1";
        }

        public override double getClose(int index)
        {
            if (hasData(index))
            {
                return mClosePrices[index];
            }
            // An index outside 0..99 gives the base price 3.14 instead of throwing, and the same
            // applies to high, low and open.
            return 3.14;
        }

        public override double getHigh(int index)
        {
            if (hasData(index))
            {
                return mHighPrices[index];
            }
            return 3.14;
        }

        public override double getLow(int index)
        {
            if (hasData(index))
            {
                return mLowPrices[index];
            }
            return 3.14;
        }

        public override double getOpen(int index)
        {
            if (hasData(index))
            {
                return mOpenPrices[index];
            }
            return 3.14;
        }

        public override double getVolume(int index)
        {
            // Every bar reports a volume of 60, whatever the index.
            return 60;
        }
    }
}
