using System;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    //represents IPlatformValue types
    public enum PlatformValueTypes
    {
        /// <summary>
        /// Explicit values keep stored types stable; Object, Stream, Period, Long and Enum have no
        /// getter on IPlatformValue.
        /// </summary>
        Boolean = 0,
        Color = 1,
        Date = 2,
        Double = 3,
        File = 4,
        Integer = 5,
        String = 6,
        Object = 7,
        Stream = 8,
        Period = 9,
        /// <summary>
        /// 64-bit integer reading that formula typing gives integer terms besides Integer and Double.
        /// </summary>
        Long = 10,
        /// <summary>
        /// A value chosen from a fixed list of alternatives (an indicator parameter of the engine's enumeration type).
        /// </summary>
        Enum = 11
    }
}
