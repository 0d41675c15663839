/*
 * Contract each wizard step implements. It covers ID and title, validity and data checks, the
 * IsAllowed, IsOptional and IsInterruptable flags, and events for data changes and validation
 * requests.
 */
using System;

namespace Zalsatix.StrategyWizard.Services
{
    interface IWizardStep
    {
        event EventHandler OnStepDataChanged;
        event EventHandler NeedValidation;

        string StepID
        {
            get;
        }

        string Title
        {
            get;
        }

        bool IsValid();
        bool HasData();

        bool IsAllowed();
        bool IsOptional();
        bool IsInterruptable();
    }
}
