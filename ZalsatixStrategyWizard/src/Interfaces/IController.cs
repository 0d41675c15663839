/*
 * Lets a host show and hide a controller's view with Activate and Deactivate, and release it
 * through IDisposable.
 */
using System;

namespace Zalsatix.StrategyWizard.Interfaces
{
    interface IController : IDisposable
    {
        void Activate();
        void Deactivate();
    }
}
