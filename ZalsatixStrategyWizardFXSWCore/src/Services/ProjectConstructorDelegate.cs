/*
 * Declares a parameterless delegate type whose invocation yields a Project.
 */
using Zalsatix.StrategyWizard.FXSWCore.Model;

namespace Zalsatix.StrategyWizard.FXSWCore.Services
{
    internal delegate Project ProjectConstructorDelegate();
}
