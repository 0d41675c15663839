/*
 * View for the instruments step, with change and invalid-data events and an error check a
 * controller can query.
 */
using System;

namespace Zalsatix.StrategyWizard.Interfaces
{
    interface IInstrumentsStepView : IView, IDisposable
    {
        event EventHandler OnDataChanged;
        event EventHandler OnInvalidData;
        bool HasErrors();
    }
}
