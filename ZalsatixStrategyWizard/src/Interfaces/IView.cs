/*
 * Base view contract. It exposes the WinForms control that is hosted, and shows or hides it.
 */
using System.Windows.Forms;
using System;

namespace Zalsatix.StrategyWizard.Interfaces
{
    interface IView : IDisposable
    {
        Control ViewControl
        {
            get;
        }

        void ShowView();
        void HideView();
    }
}
