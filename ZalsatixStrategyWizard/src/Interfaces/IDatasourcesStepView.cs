/*
 * View for the data sources step. OnDataChanged and OnInvalidData feed the controller's step
 * events, and HasErrors is part of its validity check.
 */
using System;

namespace Zalsatix.StrategyWizard.Interfaces
{
    interface IDatasourcesStepView : IView, IDisposable
    {
        event EventHandler OnDataChanged;
        event EventHandler OnInvalidData;
        bool HasErrors();
    }
}
