/*
 * One row of an editable list. Its events ask the owning list to insert, remove, move or select
 * the row, or report changed or invalid data. Its methods refresh, focus, select and unselect the
 * row, and IsReadOnly reports whether it can be edited.
 */
using System;
using System.Windows.Forms;

namespace Zalsatix.StrategyWizard.Interfaces
{
    internal interface IEditableListItemView : IView, IDisposable
    {
        event EventHandler OnItemDataChanged;
        event EventHandler OnInvalidData;
        event EventHandler OnNewItemInsertRequested;
        event EventHandler OnItemRemoveRequested;
        event EventHandler OnPreviousItemMoveRequired;
        event EventHandler OnNextItemMoveRequired;
        event EventHandler OnSelectRequired;

        void RefreshView();
        void FocusView();
        void SelectView();
        void UnselectView();
        bool HasErrors();

        bool IsReadOnly { get; }
    }
}
