// Stand-in for zalsatix.indicore, the trading platform's indicator engine SDK, which no package registry serves.
// Written from the calls in the platform adapter (MarketscopeAdapter): only the members it calls.
using System;

namespace zalsatix.indicore
{
    /// <summary>
    /// A price source an indicator is applied to: what bar and tick sources have in common.
    /// </summary>
    public abstract class IndicatorSource
    {
        public abstract DateTime date(int index);
        public abstract int getDisplayPrecision();
        public abstract int getFirstPeriod();
        public abstract string getInstrument();
        public abstract string getName();
        public abstract double getPipSize();
        public abstract int getPrecision();
        public abstract int getSerial(int index);
        public abstract bool hasData(int index);
        public abstract bool isAlive();
        public abstract bool isBar();
        public abstract bool isBid();
        public abstract int size();
        public abstract bool supportsVolume();
    }
}
