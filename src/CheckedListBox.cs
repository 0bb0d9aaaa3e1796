/*
 * Turns a WPF list into a checked list by wrapping each user value in a private Item that holds
 * the value and a nullable check flag. The list gets a DataTemplate whose CheckBox binds to that
 * flag. ObjectCollection is the public face of the WPF Items list: it adds and removes Item
 * wrappers but hands back the plain values. CheckedItems and CheckedIndices are caches built on
 * first read and dropped by ClearCheckedItems whenever items are added, inserted, removed, cleared
 * or change their check state. Every check change, from code or from the bound CheckBox, goes
 * through Item.IsChecked, which raises ItemCheck before storing the new value.
 */
using SWControls = System.Windows.Controls;
using System.Windows;


namespace System.Windows.Forms
{
  /// <summary>
  /// Represents a System.Windows.Forms.ListBox in which a check box is displayed to the left of each item.
  /// </summary>
  public class CheckedListBox : ListBox
  {
    /// <summary>
    /// Null means the cache is stale, and the CheckedItems getter rebuilds it.
    /// </summary>
    private CheckedItemCollection checkedItems;
    private CheckedIndexCollection checkedIndices;

    #region Classes
    /// <summary>
    /// Represents the collection of zero-based indexes for currently checked items in a System.Windows.Forms.CheckedListBox.
    /// </summary>
    public class CheckedIndexCollection : Collections.CollectionBase
    {
      private static string message = "Collection is read only.";
      /// <summary>
      /// Internal, so only BuildCheckedIndices fills the collection, while the public removal
      /// methods below throw.
      /// </summary>
      internal void Add(int index)
      {
        List.Add(index);
      }

      /// <summary>
      /// Gets the index of the specified item in the collection.
      /// </summary>
      /// <param name="index"></param>
      /// <returns></returns>
      public int this[int index]
      {
        get
        {
          return (int)List[index];
        }
      }

      ///<inheritdoc cref="IList.Clear"/>
      public new void Clear()
      {
        throw new NotSupportedException(message);
      }

      /// <summary>
      /// Removes the item at the specified index within the collection.
      /// </summary>
      /// <param name="index"></param>
      public new void RemoveAt(int index)
      {
        throw new NotSupportedException(message);
      }
    }

    /// <summary>
    /// Represents the items that are contained in the collection of checked items of a System.Windows.Forms.CheckedListBox.
    /// </summary>
    public class CheckedItemCollection : Collections.CollectionBase
    {
      private static string message = "Collection is read only.";

      internal void Add(object obj)
      {
        List.Add(obj);
      }
      /// <summary>
      /// Gets the item with at the specified index within the collection.
      /// </summary>
      /// <param name="index"></param>
      /// <returns></returns>
      public object this[int index]
      {
        get
        {
          // Stored entries are Item wrappers, so the indexer unwraps them to the user value.
          return ((Item)List[index]).Value;
        }
      }

      ///<inheritdoc cref="IList.Clear"/>
      public new void Clear()
      {
        throw new NotSupportedException(message);
      }

      /// <summary>
      /// Removes the item at the specified index within the collection.
      /// </summary>
      /// <param name="index"></param>
      public new void RemoveAt(int index)
      {
        throw new NotSupportedException(message);
      }

      /// <summary>
      /// Return an enumerator that iterates through the collection.
      /// </summary>
      /// <returns></returns>
      public new Collections.IEnumerator GetEnumerator()
      {
        // Yields values rather than wrappers, matching the indexer.
        foreach (Item item in List)
        {
          yield return item.Value;
        }
      }
    }

    /// <summary>
    /// Represents the items in a System.Windows.Forms.CheckedListBox.
    /// </summary>
    public class ObjectCollection : Collections.CollectionBase
    {
      private CheckedListBox owner { get; }
      /// <summary>
      /// This is the WPF list's own Items collection, so adding here is what puts a row on screen.
      /// </summary>
      private Collections.IList items { get; }
      /// <summary>
      /// Gets the item with at the specified index within the collection.
      /// </summary>
      /// <param name="index"></param>
      /// <returns></returns>
      public object this[int index] {
        get
        {
          return ((Item)items[index])?.Value;
        }
      }

      ///<inheritdoc cref="IList.Count"/>
      public new int Count
      {
        get
        {
          return items.Count;
        }
      }

      /// <summary>
      /// Adds an item to the collection with the specified check state.
      /// </summary>
      /// <param name="obj"></param>
      /// <param name="check"></param>
      public void Add(object obj, CheckState check)
      {
        // The wrapper is added to the list before its state is set, because setting the state
        // raises ItemCheck and IndexOfItem must find it. A new Item starts with a null flag, so
        // Checked or Unchecked raises ItemCheck with Indeterminate as the current value, while
        // Indeterminate matches null and raises nothing.
        var item = new Item(owner, obj);
        items.Add(item);
        item.SetState(check);
        // OnItemCheck may already have cleared the caches, but clearing again also covers
        // Indeterminate adds, which raise no event.
        owner.ClearCheckedItems();
      }

      /// <summary>
      /// Adds an item to the collection with the specified checked value.
      /// </summary>
      /// <param name="obj"></param>
      /// <param name="isChecked"></param>
      public void Add(object obj, bool isChecked)
      {
        Add(obj, isChecked ? CheckState.Checked : CheckState.Unchecked);
      }

      /// <inheritdoc cref="Add(object, bool)"/>
      public void Add(object obj)
      {
        Add(obj, false);
      }

      ///<inheritdoc cref="IList.AddRange"/>
      public void AddRange(object[] objects)
      {
        foreach (object obj in objects)
        {
          Add(obj);
        }
      }

      ///<inheritdoc cref="IList.Insert"/>
      public void Insert(int index, object obj)
      {
        // Inserted items always start unchecked, which raises ItemCheck at the new index with
        // Indeterminate as the old state.
        var item = new Item(owner, obj);
        items.Insert(index, item);
        item.SetState(CheckState.Unchecked);
        owner.ClearCheckedItems();
      }



      /// <inheritdoc cref="Collections.IList.Remove"/>
      public void Remove(object obj)
      {
        // A value that is not in the list is ignored.
        int index = IndexOf(obj);
        if (index != -1)
        {
          RemoveAt(index);
        }
      }

      ///<inheritdoc cref="IList.RemoveAt"/>
      public new void RemoveAt(int index)
      {
        // Removal raises no ItemCheck; only the caches are reset.
        items.RemoveAt(index);
        owner.ClearCheckedItems();
      }

      ///<inheritdoc cref="IList.Clear"/>
      public new void Clear()
      {
        items.Clear();
        owner.ClearCheckedItems();
      }

      ///<inheritdoc cref="IList.IndexOf"/>
      public int IndexOf(object obj)
      {
        // Compares with Equals, so a boxed 5 added earlier is found by a separately boxed 5.
        for(int i = 0; i < Count; i++)
        {
          if(Equals(this[i], obj))
          {
            return i;
          }
        }
        return -1;
      }

      ///<inheritdoc cref="IList.Contains"/>
      public bool Contains(object obj)
      {
        return IndexOf(obj) != -1;
      }

      /// <summary>
      /// Finds a wrapper's position, unlike IndexOf, which searches by value; Item uses it to
      /// report its index in ItemCheck.
      /// </summary>
      internal int IndexOfItem(object item)
      {
        return items.IndexOf(item);
      }

      /// <summary>
      /// Return an enumerator that iterates through the collection.
      /// </summary>
      /// <returns></returns>
      public new Collections.IEnumerator GetEnumerator()
      {
        foreach (Item item in items)
        {
          yield return item.Value;
        }
      }

      internal ObjectCollection(CheckedListBox owner, Collections.IList items)
      {
        this.owner = owner;
        this.items = items;
      }
    }
    #endregion
    #region Properties
    /// <summary>
    /// Gets the collection of items in the System.Windows.Forms.CheckedListBox.
    /// </summary>
    public new ObjectCollection Items { get; }

    /// <summary>
    /// Gets or sets currently selected item in the <see cref="CheckedListBox"/>.
    /// </summary>
    public new object SelectedItem
    {
      get
      {
        // Goes through Items so that the user value is returned, not the wrapper.
        if (SelectedIndex != -1)
        {
          return Items[SelectedIndex];
        }
        return null;
      }
      set
      {
        // A value not in the list gives -1, the same index the getter treats as no selection.
        SelectedIndex = Items.IndexOf(value);
      }
    }

    /// <summary>
    /// Gets the collection that holds the items that are checked in the System.Windows.Forms.CheckedListBox.
    /// </summary>
    public CheckedItemCollection CheckedItems
    {
      get
      {
        // Built lazily and valid until the next ClearCheckedItems.
        if (checkedItems == null)
          BuildCheckedItems();
        return checkedItems;
      }
    }

    /// <summary>
    /// Gets the indices of checked items.
    /// </summary>
    public CheckedIndexCollection CheckedIndices
    {
      get
      {
        if (checkedIndices == null)
          BuildCheckedIndices();
        return checkedIndices;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the check is toggled when the user clicks an item in the list.
    /// </summary>
    /// <remarks>
    /// This is merely a marker for the user code. Library does not change behaviour when this property is modified.
    /// </remarks>
    public bool CheckOnClick { get; set; } = false;
    #endregion
    #region Methods

    void BuildCheckedItems()
    {
      checkedItems = new CheckedItemCollection();
      for (int i = 0; i < control.Items.Count; i++)
      {
        Item item = control.Items[i] as Item;
        // Only a true flag counts, so Indeterminate (null) items are left out. For example, states
        // Checked, Indeterminate, Unchecked, Checked give the first and last values here and
        // indices 0 and 3.
        if(item.IsChecked == true)
        {
          checkedItems.Add(item);
        }
      }
    }

    void BuildCheckedIndices()
    {
      // Same scan as BuildCheckedItems, but it records positions instead of wrappers.
      checkedIndices = new CheckedIndexCollection();
      for (int i = 0; i < control.Items.Count; i++)
      {
        Item item = control.Items[i] as Item;
        if (item.IsChecked == true)
        {
          checkedIndices.Add(i);
        }
      }
    }

    /// <summary>
    /// Both caches are dropped together so they cannot disagree; the next read of either rebuilds
    /// it from the current flags.
    /// </summary>
    void ClearCheckedItems()
    {
      checkedItems = null;
      checkedIndices = null;
    }

    /// <summary>
    /// Wrapper placed directly in the WPF Items list; the DataTemplate binds its IsChecked and
    /// Value.
    /// </summary>
    private class Item : INotifyPropertyChangedImpl, IComparable
    {
      private CheckedListBox owner { get; }
      public object Value { get; set; }
      private bool? isChecked = null;
      public bool? IsChecked
      {
        get { return isChecked; }
        set
        {
          // Equal values skip everything, so reassigning the current state raises no ItemCheck.
          if(isChecked != value)
          {
            // ItemCheck is raised before the field changes. The event arguments carry the new and
            // old state while the item still holds the old one, so caches rebuilt by a handler
            // reflect the old state and are dropped again once the new state is stored. The
            // template's CheckBox binds IsChecked two-way by default, so user clicks also arrive here.
            owner.OnItemCheck(new ItemCheckEventArgs(owner.Items.IndexOfItem(this), BoolToCheckState(value), BoolToCheckState(isChecked)));
            RaiseAndSetIfChanged(ref isChecked, value);
            owner.ClearCheckedItems();
          }
        }
      }

      private bool? CheckStateToBool(CheckState check)
      {
        switch (check)
        {
          case CheckState.Checked:
            return true;
          case CheckState.Unchecked:
            return false;
          default:
            // indeterminate state equals to null
            return null;
        }
      }

      /// <summary>
      /// Inverse of CheckStateToBool: true is Checked, null is Indeterminate and false is
      /// Unchecked.
      /// </summary>
      private CheckState BoolToCheckState(bool? check)
      {
        if (check != false)
          return check == true ? CheckState.Checked : CheckState.Indeterminate;
        return CheckState.Unchecked;
      }

      public void SetState(CheckState check)
      {
        IsChecked = CheckStateToBool(check);
      }

      public int CompareTo(object obj)
      {
        // Values compare through their own IComparable; if the value is not comparable or the
        // other object is not an Item, the result is -1.
        if(Value is IComparable comparable)
        {
          if(obj is Item item)
          {
            return comparable.CompareTo(item.Value);
          }
        }
        return -1;
      }

      public Item(CheckedListBox owner, object value)
      {
        this.owner = owner;
        Value = value;
      }
    }
    #endregion // Methods
    #region Events
    /// <summary>
    /// Occurs when the checked state of an item changes.
    /// </summary>
    public new event ItemCheckEventHandler ItemCheck;

    /// <summary>
    /// Raises the <see cref="ItemCheck"/> event.
    /// </summary>
    /// <param name="args">Event arguments</param>
    protected virtual void OnItemCheck(ItemCheckEventArgs args)
    {
      // Caches are dropped before handlers run, so a handler that reads CheckedItems or
      // CheckedIndices rebuilds them.
      ClearCheckedItems();
      ItemCheck?.Invoke(this, args);
    }

    #endregion
    #region Internal methods override

    /// <summary>
    /// Gets item at the specified index.
    /// </summary>
    /// <param name="index">Item index.</param>
    /// <returns>Item.</returns>
    protected internal override object GetItem(int index)
    {
      // Returns the user value rather than the Item wrapper.
      return Items[index];
    }

    #endregion // Internal methods override

    #region Public Methods
    /// <summary>
    /// Sets check state of the <see cref="CheckedListBox"/> item.
    /// </summary>
    /// <param name="index">Item index.</param>
    /// <param name="value">Check state.</param>
    public void SetItemCheckState(int index, CheckState value)
    {
      // The index refers to the WPF list; ItemCheck is raised only when the state actually
      // changes.
      (control.Items[index] as Item).SetState(value);
    }

    /// <summary>
    /// Sets check state of the <see cref="CheckedListBox"/> item.
    /// </summary>
    /// <param name="index">Item index.</param>
    /// <param name="value">True if item is checked.</param>
    public void SetItemChecked(int index, bool value)
    {
      SetItemCheckState(index, value ? CheckState.Checked : CheckState.Unchecked);
    }
    #endregion // Public Methods
    public CheckedListBox() : base()
    {
      // Rows are drawn from the shared DataTemplate, and Items wraps the same WPF collection that
      // the list displays.
      control.ItemTemplate = dataTemplate;
      Items = new ObjectCollection(this, control.Items);
    }

    /// <summary>
    /// The label ignores hit testing, so clicks on the text do not land on the TextBlock; only the
    /// CheckBox is bound to the flag.
    /// </summary>
    private static string template = "<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'><StackPanel Orientation=\"Horizontal\"><CheckBox IsChecked = \"{Binding IsChecked}\"/><TextBlock Text=\"{Binding Value}\" Margin=\"2,0,0,0\" IsHitTestVisible=\"False\"/></StackPanel></DataTemplate>";
    private static DataTemplate dataTemplate = (DataTemplate)Markup.XamlReader.Parse(template);
  }
}
