/*
 * View for the expressions step, with change and invalid-data events and an error check a
 * controller can query.
 */
using System;

namespace Zalsatix.StrategyWizard.Interfaces
{
    interface IExpressionsStepView : IView, IDisposable
    {
        event EventHandler OnDataChanged;
        event EventHandler OnInvalidData;
        bool HasErrors();
    }
}
