// Stand-in for zalsatix.indicore, the trading platform's indicator engine SDK, which no package registry serves.
// Written from the calls in the platform adapter (MarketscopeAdapter): only the members it calls.

namespace zalsatix.indicore
{
    /// <summary>
    /// A source of bars (open, high, low, close, volume).
    /// </summary>
    public abstract class IndicatorBarSource : IndicatorSource
    {
        public abstract string getBarSize();
        public abstract double getClose(int index);
        public abstract double getHigh(int index);
        public abstract double getLow(int index);
        public abstract double getOpen(int index);
        public abstract double getVolume(int index);
    }
}
