/*
 * Contract for a list view of editable items of type TItemType. The view can fill, insert, add,
 * refresh, remove, reorder and clear items, and can mark each item Valid or Invalid. It raises
 * events when an item change is requested or an item holds invalid data. ChangeTypes names four
 * kinds of request: add, insert, data changes and removal.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zalsatix.StrategyWizard.Interfaces
{
    internal enum ChangeTypes
    {
        AddNewRequired,
        InsertNewRequired,
        DataChangesRequired,
        RemoveRequired
    }

    internal enum EditableListItemStates
    {
        Valid,
        Invalid
    }

    interface IEditableListView<TItemType> : IEnumerable<TItemType>
    {
        event EventHandler<EditableListItemChangedEventArgs<TItemType>> OnItemChangesRequired;
        event EventHandler OnItemHasInvalidData;

        void FillItems(System.Collections.IEnumerable items);

        void InsertItem(TItemType item, int position);
        void AddItem(TItemType item);
        void RefreshItem(TItemType item);
        void RemoveItem(TItemType item);
        void ClearItems();
        void SetItemPosition(TItemType item, int position);        
        void SetItemState(TItemType item, EditableListItemStates state);
        TItemType SelectedItem
        {
            get;
            set;
        }

        bool HasErrors(); 
    }
}
