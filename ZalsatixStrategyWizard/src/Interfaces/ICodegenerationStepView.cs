/*
 * View for the code generation step. It holds the generate and install choices and the target file
 * name, and the install option can be switched on or off.
 */
using System;

namespace Zalsatix.StrategyWizard.Interfaces
{
    interface ICodegenerationStepView : IView, IDisposable
    {
        event EventHandler OnDataChanged;
        bool HasErrors();

        bool DoesGenerateStrategy { get; set; }
        bool DoesInstallToPlatform { get; set; }
        string TargetFileName { get; set; }

        void EnableInstallToPlatform(bool IsEnabled);
    }
}
