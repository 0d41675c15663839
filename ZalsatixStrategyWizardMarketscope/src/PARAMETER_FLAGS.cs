/*
 * Declares an enumeration of ten named parameter flag values, numbered consecutively from 1 to 10,
 * in the adapter namespace.
 */
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
    /// <summary>
    /// The values are consecutive integers rather than separate bits, so combining them with
    /// bitwise OR is ambiguous: FLAG_INSTRUMENTS | FLAG_PERIODS equals FLAG_STRATEGY.
    /// </summary>
    enum PARAMETER_FLAGS
    {
        FLAG_INSTRUMENTS = 0x01,
        FLAG_PERIODS = 0x02,
        FLAG_STRATEGY = 0x03,
        FLAG_INDICATOR = 0x04,
        FLAG_EMAIL = 0x05,
        FLAG_ACCOUNT = 0x06,
        FLAG_ORDER = 0x07,
        FLAG_TRADE = 0x08,
        FLAG_ONLYINDICATORS = 0x09,
        FLAG_ONLYOSCILL = 0x0A,
    }
}
