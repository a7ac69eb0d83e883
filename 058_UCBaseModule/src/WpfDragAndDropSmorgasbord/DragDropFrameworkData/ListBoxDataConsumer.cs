/*
 * Handles drag enter, drag over and drop for a list box of priority slots whose entries are
 * Creator_Center_Isv_UC_NewItem objects, and keeps that list at eight slots. Filled slots have
 * IsCanControl set to true and empty slots do not. Enter and over only set the cursor effect; a
 * drop changes the list. A dropped Creator_Center_Isv_UC_New is copied into a new slot, a slot
 * item dragged out is replaced by an empty slot in its source list, and a slot dragged within its
 * own list is reordered. When the list is already full, the drop waits on a confirmation dialog
 * hosted by newCreatorMode, which must be assigned before any drop and which is also asked to save
 * the priorities afterwards.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using WpfDragAndDropSmorgasbord.DragDropFramework;

namespace WpfDragAndDropSmorgasbord.DragDropFrameworkData
{
    /// <summary>
    /// Represents a data consumer for returning data while taking the source container and
    /// object from the data provider into account
    /// </summary>
    /// <typeparam name="TContainer">The type of the container</typeparam>
    /// <typeparam name="TObject">The type of the object</typeparam>
    public class ListBoxDataConsumer<TContainer, TObject> : DataConsumerBase, IDataConsumer
        where TContainer : ItemsControl
        where TObject : FrameworkElement
    {
        /// <summary>
        /// Host view used on drops: its uxPopGridNext hosts the overwrite dialog, and its
        /// ReStoryBoard_PrivoriyList, ChangeLanguageText and SavePrivorty methods are called from
        /// the drop paths, so it must be set before a drop arrives.
        /// </summary>
        public UC_Base_Module.UC_CreatorMode_New newCreatorMode;
        /// <summary>
        /// The data formats are passed to the base class, which GetData relies on to pull the
        /// provider out of the drag data.
        /// </summary>
        public ListBoxDataConsumer(params string[] dataFormats) : base(dataFormats)
        {
        }

        /// <summary>
        /// DragLeave is not claimed, so leaving the list box runs no code here.
        /// </summary>
        public override DataConsumerActions DataConsumerActions
        {
            get { return DataConsumerActions.DragEnter | DataConsumerActions.DragOver | DataConsumerActions.Drop; }
        }

        public override void DropTarget_DragEnter(object sender, DragEventArgs e)
        {
            DragOverOrDrop(false, sender, e);
        }

        public override void DropTarget_DragOver(object sender, DragEventArgs e)
        {
            DragOverOrDrop(false, sender, e);
        }

        public override void DropTarget_Drop(object sender, DragEventArgs e)
        {
            DragOverOrDrop(true, sender, e);
        }


        /// <summary>
        /// Polls the dialog's isWaitDialog flag every 300 ms and completes once it is true.
        /// Task.Delay yields between checks, so the UI thread keeps running and the dialog can be
        /// answered. If the flag is never set, the wait never ends.
        /// </summary>
        async Task PutTaskDelay(UC_Base_Module.Creator_Delate_Win delate_Win)
        {
            while (!delate_Win.isWaitDialog)
            {
                await Task.Delay(300);
            }
        }

        /// <summary>
        /// bDrop is false for enter and over, which only set e.Effects, and true for drop, which
        /// changes the lists. The method is async void because the full-list branches await the
        /// confirmation dialog, so the code after that await runs later on the UI thread.
        /// </summary>
        private async void DragOverOrDrop(bool bDrop, object sender, DragEventArgs e)
        {
            // GetData yields null when the dragged data is not a provider with these same type
            // arguments; the event is then left unhandled.
            ListBoxDataProvider<TContainer, TObject> dataProvider = GetData(e) as ListBoxDataProvider<TContainer, TObject>;

            if (dataProvider != null)
            {
                TContainer dragSourceContainer = dataProvider.SourceContainer as TContainer;
                TObject dragSourceObject = dataProvider.SourceObject as TObject;

                // Retrieve the target container and object
                TContainer dropContainer = Utilities.FindParentControlIncludingMe<TContainer>(e.Source as DependencyObject);
                // Null unless the event source is itself a TObject. A drop on anything else goes
                // down the empty-area path even if it lies over a slot.
                TObject dropTarget = e.Source as TObject;
                
                // Only if there's a drop target container can we drop
                if (dropContainer != null)
                {
                    // Only a real drop touches the lists; enter and over skip straight to setting
                    // the Move effect.
                    if (bDrop)
                    {
                        // If we're dropping in the same container where we started, nothing to do
                        if (dragSourceContainer != dropContainer)
                        {
                            // No slot was hit, so a new entry is placed after the existing filled
                            // slots instead of at a chosen position.
                            if (dropTarget == null)//Drop到ListBox空白区
                            {
                                // A Creator_Center_Isv_UC_New comes from another list and is
                                // copied into a new slot; the source control itself stays where it
                                // is.
                                if (dragSourceObject is UC_Base_Module.Creator_Center_Isv_UC_New)
                                {
                                    UC_Base_Module.Creator_Center_Isv_UC_New ui_Creator = dragSourceObject as UC_Base_Module.Creator_Center_Isv_UC_New;
                                    ListBox contentListBox = dropContainer as ListBox;


                                    // If we're dropping whithout a landing target, add dragged UI element at the end
                                    UC_Base_Module.Creator_Center_Isv_UC_NewItem isvItem = contentListBox.Items[7] as UC_Base_Module.Creator_Center_Isv_UC_NewItem;
                                    // Slot 7 is the last of the eight. If it is empty, the list
                                    // has room. Slots stay compacted with filled entries first, so
                                    // a filled slot 7 means all eight are taken.
                                    if (!isvItem.IsCanControl)//检测当前drop是否为空元素，为空可以插入
                                    {
                                        UC_Base_Module.Creator_Center_Isv_UC_NewItem NewModel = new UC_Base_Module.Creator_Center_Isv_UC_NewItem();
                                        NewModel.ICON_Path = ui_Creator.ICON_Path;
                                        NewModel.Isv_Name = ui_Creator.Isv_Name;
                                        NewModel.IsCanControl = true;
                                        // The new slot is appended as a ninth entry behind the
                                        // empty slots. The removal and padding loops below move it
                                        // forward.
                                        dropContainer.Items.Add(NewModel);
                                        // Marks the source control as already placed in the
                                        // priority list. The overwrite path clears this flag on
                                        // the entry whose slot is replaced.
                                        ui_Creator.IsUserPrioirty = true;
                                        // The walk runs from index 8 down because the Add made
                                        // nine entries. Going downward keeps lower indices valid
                                        // after each Remove. Example: 3 filled + 5 empty + new
                                        // gives 9; removing the 5 empties leaves 4 filled, with
                                        // the new one fourth.
                                        for (int i = 8; i >= 0; i--)
                                        {
                                            isvItem = contentListBox.Items[i] as UC_Base_Module.Creator_Center_Isv_UC_NewItem;
                                            if (!isvItem.IsCanControl)
                                            {
                                                dropContainer.Items.Remove(isvItem);
                                            }
                                        }
                                        // Refills with empty slots up to eight. In the example
                                        // above, 4 filled entries get 4 empty ones appended.
                                        for (int i = dropContainer.Items.Count; i < 8; i++)
                                        {
                                            NewModel = new UC_Base_Module.Creator_Center_Isv_UC_NewItem();
                                            dropContainer.Items.Insert(i, NewModel);
                                        }
                                    }
                                    else//如果当前drop为数据Item，那么盖刷，需要进行二次确认覆盖
                                    {
                                        // The list is full. The dialog shows the name in slot 7,
                                        // the entry that would be overwritten, and asks for
                                        // confirmation.
                                        var delate_Win = new UC_Base_Module.Creator_Delate_Win(UC_Base_Module.DataCenter.IsDark);
                                        delate_Win.M_messageBoxStatus = UC_Base_Module.Creator_Delate_Win.MessageBoxStatus.Full;
                                        delate_Win.uxMain2TB.Text = isvItem.Isv_Name;
                                        delate_Win.uxMain2TB.Visibility = Visibility.Visible;
                                        // The popup grid is cleared so only this dialog is shown.
                                        // The main UI is told through Transfer_ToUI to show its
                                        // popup mask.
                                        newCreatorMode.uxPopGridNext.Children.Clear();
                                        newCreatorMode.uxPopGridNext.Visibility = Visibility.Visible;
                                        UC_Base_Module.DataCenter.Transfer_ToUI.Invoke("MainUI", UC_Base_Module.DataCenter.CMD_Show_PopWindow_Mask);
                                        newCreatorMode.uxPopGridNext.Children.Add(delate_Win);
                                        newCreatorMode.ChangeLanguageText();
                                        // Resumes only after the dialog sets isWaitDialog.
                                        // UserStatus then tells whether the overwrite was
                                        // accepted; if not, the list is left unchanged.
                                        await PutTaskDelay(delate_Win);
                                        if (delate_Win.UserStatus)
                                        {
                                            // Slot 7 is replaced: removing it and appending the
                                            // new entry keeps the count at eight, so the padding
                                            // loop normally adds nothing.
                                            dropContainer.Items.Remove(isvItem);
                                            UC_Base_Module.Creator_Center_Isv_UC_NewItem NewModel = new UC_Base_Module.Creator_Center_Isv_UC_NewItem();
                                            NewModel.ICON_Path = ui_Creator.ICON_Path;
                                            NewModel.Isv_Name = ui_Creator.Isv_Name;
                                            NewModel.IsCanControl = true;
                                            dropContainer.Items.Add(NewModel);
                                            ui_Creator.IsUserPrioirty = true;
                                            for (int i = dropContainer.Items.Count; i < 8; i++)
                                            {
                                                NewModel = new UC_Base_Module.Creator_Center_Isv_UC_NewItem();
                                                dropContainer.Items.Insert(i, NewModel);
                                            }
                                            // Clears the placed flag on the first source control
                                            // whose name matches the evicted slot's name.
                                            foreach (var item in (dragSourceContainer as ListBox).Items)
                                            {
                                                if (item is UC_Base_Module.Creator_Center_Isv_UC_New)
                                                {
                                                    UC_Base_Module.Creator_Center_Isv_UC_New itemUI = item as UC_Base_Module.Creator_Center_Isv_UC_New;
                                                    if (itemUI.Isv_Name == isvItem.Isv_Name)
                                                    {
                                                        itemUI.IsUserPrioirty = false;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }                               
                                    // Runs after both branches, including a declined overwrite,
                                    // and restarts the storyboard on every slot.
                                    foreach (var item in contentListBox.Items)
                                    {
                                        if (item is UC_Base_Module.Creator_Center_Isv_UC_NewItem)
                                        {
                                            (item as UC_Base_Module.Creator_Center_Isv_UC_NewItem).ReStoryboard();
                                        }
                                    }
                                }
                                else if (dragSourceObject is UC_Base_Module.Creator_Center_Isv_UC_NewItem)
                                {

                                    // A slot item was dragged out of its list onto another
                                    // container's empty area. Unparent removes it from its source
                                    // list, and the loop below clears the placed flag on each
                                    // matching control in the drop list.
                                    dataProvider.Unparent();
                                    UC_Base_Module.Creator_Center_Isv_UC_NewItem model = dragSourceObject as UC_Base_Module.Creator_Center_Isv_UC_NewItem;
                                    foreach (var item in (dropContainer as ListBox).Items)
                                    {
                                        if (item is UC_Base_Module.Creator_Center_Isv_UC_New)
                                        {
                                            UC_Base_Module.Creator_Center_Isv_UC_New itemUI = item as UC_Base_Module.Creator_Center_Isv_UC_New;
                                            if (itemUI.Isv_Name == model.Isv_Name)
                                            {
                                                itemUI.IsUserPrioirty = false;
                                                // This is called once per name match, because the
                                                // loop does not break.
                                                newCreatorMode.ReStoryBoard_PrivoriyList();
                                            }
                                        }
                                    }
                                    UC_Base_Module.Creator_Center_Isv_UC_NewItem NewModel = new UC_Base_Module.Creator_Center_Isv_UC_NewItem();
                                    // The empty slot appended here replaces the removed item, so
                                    // the source list keeps eight entries.
                                    dragSourceContainer.Items.Add(NewModel);
                                }
                            }
                            else//Drop到ListBox Item上 :大类Drop到商店Item上
                            {
                                // A slot was hit. The logic matches the empty-area branch, but the
                                // new entry goes at the hit slot's position.
                                if (dragSourceObject is UC_Base_Module.Creator_Center_Isv_UC_New)
                                {
                                    UC_Base_Module.Creator_Center_Isv_UC_New ui_Creator = dragSourceObject as UC_Base_Module.Creator_Center_Isv_UC_New;
                                    ListBox contentListBox = dropContainer as ListBox;


                                    // As above, slot 7 shows whether the list still has an empty
                                    // slot.
                                    UC_Base_Module.Creator_Center_Isv_UC_NewItem isvItem = contentListBox.Items[7] as UC_Base_Module.Creator_Center_Isv_UC_NewItem;
                                    if (!isvItem.IsCanControl)//检测当前drop是否为空元素，为空可以插入
                                    {
                                        UC_Base_Module.Creator_Center_Isv_UC_NewItem NewModel = new UC_Base_Module.Creator_Center_Isv_UC_NewItem();
                                        NewModel.ICON_Path = ui_Creator.ICON_Path;
                                        NewModel.Isv_Name = ui_Creator.Isv_Name;
                                        NewModel.IsCanControl = true;
                                        // The new entry takes the target's index and pushes the
                                        // target down one place. Example: with a target at index
                                        // 2, the new entry sits at 2 and the target moves to 3,
                                        // then empties are removed and the list is padded back to
                                        // eight.
                                        dropContainer.Items.Insert(dropContainer.Items.IndexOf(dropTarget), NewModel);
                                        ui_Creator.IsUserPrioirty = true;
                                        // The insert made nine entries, so indices 8 down to 0 are
                                        // checked. Going downward keeps the remaining indices
                                        // valid while empties are removed.
                                        for (int i = 8; i >= 0; i--)
                                        {
                                            isvItem = contentListBox.Items[i] as UC_Base_Module.Creator_Center_Isv_UC_NewItem;
                                            if (!isvItem.IsCanControl)
                                            {
                                                dropContainer.Items.Remove(isvItem);
                                            }
                                        }
                                        for (int i = dropContainer.Items.Count; i < 8; i++)
                                        {
                                            NewModel = new UC_Base_Module.Creator_Center_Isv_UC_NewItem();
                                            dropContainer.Items.Insert(i, NewModel);
                                        }
                                    }
                                    else//如果当前drop为数据Item，那么盖刷，需要进行二次确认覆盖
                                    {
                                        // Same confirmation flow as the empty-area branch, again
                                        // naming the entry in slot 7 as the one to be replaced.
                                        var delate_Win = new UC_Base_Module.Creator_Delate_Win(UC_Base_Module.DataCenter.IsDark);
                                        delate_Win.M_messageBoxStatus = UC_Base_Module.Creator_Delate_Win.MessageBoxStatus.Full;
                                        delate_Win.uxMain2TB.Text = isvItem.Isv_Name;
                                        delate_Win.uxMain2TB.Visibility = Visibility.Visible;
                                        newCreatorMode.uxPopGridNext.Children.Clear();
                                        newCreatorMode.uxPopGridNext.Visibility = Visibility.Visible;
                                        UC_Base_Module.DataCenter.Transfer_ToUI.Invoke("MainUI", UC_Base_Module.DataCenter.CMD_Show_PopWindow_Mask);
                                        newCreatorMode.uxPopGridNext.Children.Add(delate_Win);
                                        newCreatorMode.ChangeLanguageText();
                                        await PutTaskDelay(delate_Win);
                                        if (delate_Win.UserStatus)
                                        {
                                            // The index is read before slot 7 is removed. A target
                                            // before slot 7 keeps its index. If the target is slot
                                            // 7 itself, the index is 7, and after the removal
                                            // leaves seven entries, the insert at 7 appends.
                                            int index = dropContainer.Items.IndexOf(dropTarget);
                                            dropContainer.Items.Remove(isvItem);
                                            UC_Base_Module.Creator_Center_Isv_UC_NewItem NewModel = new UC_Base_Module.Creator_Center_Isv_UC_NewItem();
                                            NewModel.ICON_Path = ui_Creator.ICON_Path;
                                            NewModel.Isv_Name = ui_Creator.Isv_Name;
                                            NewModel.IsCanControl = true;
                                            dropContainer.Items.Insert(index, NewModel);
                                            ui_Creator.IsUserPrioirty = true;
                                            for (int i = dropContainer.Items.Count; i < 8; i++)
                                            {
                                                NewModel = new UC_Base_Module.Creator_Center_Isv_UC_NewItem();
                                                dropContainer.Items.Insert(i, NewModel);
                                            }
                                            // After the overwrite, the source control matching the
                                            // evicted name is marked as no longer placed.
                                            foreach (var item in (dragSourceContainer as ListBox).Items)
                                            {
                                                if (item is UC_Base_Module.Creator_Center_Isv_UC_New)
                                                {
                                                    UC_Base_Module.Creator_Center_Isv_UC_New itemUI = item as UC_Base_Module.Creator_Center_Isv_UC_New;
                                                    if (itemUI.Isv_Name == isvItem.Isv_Name)
                                                    {
                                                        itemUI.IsUserPrioirty = false;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    foreach (var item in contentListBox.Items)
                                    {
                                        if (item is UC_Base_Module.Creator_Center_Isv_UC_NewItem)
                                        {
                                            (item as UC_Base_Module.Creator_Center_Isv_UC_NewItem).ReStoryboard();
                                        }
                                    }
                                }
                                else if (dragSourceObject is UC_Base_Module.Creator_Center_Isv_UC_NewItem)//商店Item到商店Item：互相Drop
                                {
                                    // A slot item dropped on an item of another container. Instead
                                    // of calling Unparent, it is removed from the source list box
                                    // directly, and an empty slot is appended in its place.
                                    UC_Base_Module.Creator_Center_Isv_UC_NewItem model = dragSourceObject as UC_Base_Module.Creator_Center_Isv_UC_NewItem;
                                    foreach (var item in (dropContainer as ListBox).Items)
                                    {
                                        if (item is UC_Base_Module.Creator_Center_Isv_UC_New)
                                        {
                                            UC_Base_Module.Creator_Center_Isv_UC_New itemUI = item as UC_Base_Module.Creator_Center_Isv_UC_New;
                                            if (itemUI.Isv_Name == model.Isv_Name)
                                            {
                                                itemUI.IsUserPrioirty = false;
                                                newCreatorMode.ReStoryBoard_PrivoriyList();
                                            }
                                        }
                                    }
                                    // The source list is kept at its size by appending one empty
                                    // slot for the removed one.
                                    ListBox Box = dragSourceContainer as ListBox;
                                    Box.Items.Remove(model);
                                    UC_Base_Module.Creator_Center_Isv_UC_NewItem NewModel = new UC_Base_Module.Creator_Center_Isv_UC_NewItem();
                                    Box.Items.Add(NewModel);
                                }
                            }
                        }
                        else//List Item 在一个ListBox中进行交换
                        {
                            // Reordering inside the same list box. Only slot items are handled
                            // here; a drop on empty space just recompacts the list.
                            if (dragSourceObject is UC_Base_Module.Creator_Center_Isv_UC_NewItem)
                            {
                                ListBox Box = dropContainer as ListBox;
                                // Remove drag source UI element from old location and re-add in new place
                                if (dropTarget != null)
                                {
                                    UC_Base_Module.Creator_Center_Isv_UC_NewItem NewModel = new UC_Base_Module.Creator_Center_Isv_UC_NewItem ();

                                    UC_Base_Module.Creator_Center_Isv_UC_NewItem model = dragSourceObject as UC_Base_Module.Creator_Center_Isv_UC_NewItem;
                                    NewModel.ICON_Path = model.ICON_Path;
                                    NewModel.Isv_Name = model.Isv_Name;
                                    NewModel.IsCanControl = true;
                                    // indexFrom holds the target's position and indexTo the
                                    // dragged item's. A copy is inserted and then the original is
                                    // removed.
                                    int indexFrom = dropContainer.Items.IndexOf(dropTarget);
                                    int indexTo = dropContainer.Items.IndexOf(dragSourceObject);
                                    // Add the dragged UI element at the new location
                                    if (indexFrom < indexTo)
                                    {
                                        // Dragging from 5 onto 2: the copy goes to 2, the original
                                        // shifts to 6 and is removed, so the copy sits just before
                                        // the target, now at 3.
                                        dropContainer.Items.Insert(indexFrom, NewModel);
                                        dropContainer.Items.Remove(model);
                                    }
                                    else
                                    {
                                        // Dragging from 1 onto 4: the copy goes to 5, just after
                                        // the target. The original at 1 is removed, so the copy
                                        // ends at 4 with the target at 3. Dropping on itself
                                        // leaves the order unchanged.
                                        dropContainer.Items.Insert(indexFrom+1, NewModel);
                                        dropContainer.Items.Remove(model);
                                    }
                                }
                                // Storyboards restart before compaction, so each entry is
                                // restarted regardless of the order fixed below.
                                foreach (var item in Box.Items)
                                {
                                    if (item is UC_Base_Module.Creator_Center_Isv_UC_NewItem)
                                    {
                                        (item as UC_Base_Module.Creator_Center_Isv_UC_NewItem).ReStoryboard();
                                    }
                                }
                                // The insert-then-remove keeps eight entries, so indices 7 down to
                                // 0 are checked. Walking downward keeps indices valid while empty
                                // slots are removed, and the next loop pads the list back to
                                // eight.
                                for(int i = 7; i >= 0; i--)
                                {
                                    UC_Base_Module.Creator_Center_Isv_UC_NewItem isvItem = Box.Items[i] as UC_Base_Module.Creator_Center_Isv_UC_NewItem;
                                    if (!isvItem.IsCanControl)
                                    {
                                        Box.Items.Remove(isvItem);
                                    }
                                }
                                for (int i = Box.Items.Count; i < 8; i++)
                                {
                                    UC_Base_Module.Creator_Center_Isv_UC_NewItem NewModel = new UC_Base_Module.Creator_Center_Isv_UC_NewItem();
                                    Box.Items.Insert(i, NewModel);
                                }
                            }

                        }
                        // Runs on every drop into a container. It covers the same-container case
                        // and, in the confirmation branches, only after the dialog has been
                        // answered.
                        newCreatorMode.SavePrivorty();
                        dragSourceObject.BringIntoView();
                    }

                    // Move is reported whenever a list container is under the pointer, whether or
                    // not the drop changed anything.
                    e.Effects = DragDropEffects.Move;
                    e.Handled = true;
                }
                else
                {
                    // With no list container under the pointer, no effect is offered and the event
                    // is still marked handled.
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }
            }
        }
    }
}
