// Stand-in for zalsatix.indicore, the trading platform's indicator engine SDK, which no package registry serves.
// Written from the calls in the platform adapter (MarketscopeAdapter): only the members it calls.

namespace zalsatix.indicore
{
    /// <summary>
    /// A source of single prices (ticks).
    /// </summary>
    public abstract class IndicatorTickSource : IndicatorSource
    {
        public abstract double getTick(int index);
    }
}
