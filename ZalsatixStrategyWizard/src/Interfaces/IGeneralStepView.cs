/*
 * View for the general step. It reads and writes project properties as untyped objects keyed by
 * ProjectProperties, holds the strategy name and platform ID, and raises OnDataChanged on edits.
 */
using System;
using System.Windows.Forms;

namespace Zalsatix.StrategyWizard.Interfaces
{
    interface IGeneralStepView : IView, IDisposable
    {
        event EventHandler OnDataChanged;

        void SetProjectProperty(ProjectProperties propID, object value);
        object GetProjectProperty(ProjectProperties propID);

        string StrategyName
        {

            get;
            set;
        }

        string PlatformID
        {
            get;
            set;
        }
    }
}
