/*
 * Wraps an OwnerDrawListBox and keeps all selection state in that WPF control. SelectedItems is a
 * live view of the control's selected items. SelectedIndices is instead a snapshot, built on first
 * access and dropped on every selection change, so the next access rebuilds it. Owner-draw and
 * measure events, mouse down and double click are forwarded from the WPF control to the
 * WinForms-style events. Client coordinates are divided by DpiScale before hit-testing.
 */
using System.Windows.Forms.CustomControls;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Forms
{
  /// <summary>
  /// Represents a Windows ListBox control.
  /// </summary>
  /// <seealso cref="System.Windows.Forms.Control" />
  public class ListBox : ListControl
  {
    /// <summary>
    /// Specifies that no items match.
    /// </summary>
    public const int NoMatches = -1;

    /// <summary>
    /// Cached snapshot of selected positions; null means it must be rebuilt on the next
    /// SelectedIndices access.
    /// </summary>
    private SelectedIndexCollection selectedIndices;
    private DrawMode drawMode;
    private SelectionMode selectionMode;
    private bool horizontalScrollbar;


    /// <summary>
    /// Gets an <see cref="OwnerDrawListBox"/>.
    /// </summary>
    protected new OwnerDrawListBox control { get; }

    /// <summary>
    /// Gets a <see cref="SelectedObjectCollection"/>.
    /// </summary>
    public SelectedObjectCollection SelectedItems { get; }

    /// <summary>
    /// Gets a <see cref="SelectedIndexCollection"/>.
    /// </summary>
    public SelectedIndexCollection SelectedIndices
    {
      get
      {
        if (selectedIndices == null)
          BuildSelectedIndices();
        return selectedIndices;
      }
    }

    /// <summary>
    /// Gets or sets item height.
    /// </summary>
    public int ItemHeight { get => (int)(control.ItemHeight * DpiScale); set => control.ItemHeight = (int)(value / DpiScale); }

    /// <summary>
    /// Gets or sets draw mode.
    /// </summary>
    /// <seealso cref="DrawMode"/>
    public DrawMode DrawMode
    {
      get => drawMode;
      set
      {
        drawMode = value;
        // Any mode other than Normal turns owner drawing on.
        control.OwnerDraw = value != DrawMode.Normal;
      }
    }

    /// <summary>
    /// Gets or sets selection mode.
    /// </summary>
    /// <seealso cref="SelectionMode"/>
    public SelectionMode SelectionMode
    {
      get => selectionMode;
      set
      {
        selectionMode = value;
        // None has no WPF counterpart and maps to Single, so items can still be selected; the
        // getter returns the stored value unchanged.
        control.SelectionMode = value switch
        {
          SelectionMode.None or SelectionMode.One => System.Windows.Controls.SelectionMode.Single,
          SelectionMode.MultiSimple => System.Windows.Controls.SelectionMode.Multiple,
          SelectionMode.MultiExtended => System.Windows.Controls.SelectionMode.Extended,
          _ => System.Windows.Controls.SelectionMode.Single
        };
      }
    }

    /// <summary>
    /// Gets or sets Top index.
    /// </summary>
    /// <seealso cref="NoMatches"/>
    public int TopIndex
    {
      // Reads the selected index rather than the scroll position; setting it scrolls the item at
      // that index into view, and NoMatches is ignored.
      get { return SelectedIndex; }
      set
      {
        if (value != NoMatches)
          control.ScrollIntoView(Items[value]);
      }
    }

    /// <summary>
    /// Gets or sets value, that indicates, if horizontal scrollbar is shown or not.
    /// </summary>
    public bool HorizontalScrollbar
    {
      get { return horizontalScrollbar; }
      set
      {
        horizontalScrollbar = value;
        // Turning the bar off uses Hidden rather than Disabled.
        control.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, value ? ScrollBarVisibility.Visible : ScrollBarVisibility.Hidden);
      }
    }

    /// <summary>
    /// Gets or sets a value that determines whether the <see cref="ListBox"/> supports tab stops. Fake-property, not used in WPF version.
    /// </summary>
    public bool UseTabStops { get; set; }

    /// <summary>
    /// Gets or sets the width of all columns in a multi-column <see cref="ListBox"/> that does not scroll horizontally. Fake-property, not used in WPF version.
    /// </summary>
    public int ColumnWidth { get; set; }

    /// <summary>
    /// Gets or sets a value that determines whether a <see cref="ListBox"/> supports multiple columns. Fake-property, not used in WPF version.
    /// </summary>
    public bool MultiColumn { get; set; }

    /// <summary>
    /// Occurs whenever a visual aspect of an owner-drawn <see cref="ListBox"/> changes.
    /// </summary>
    public event DrawItemEventHandler DrawItem;

    /// <summary>
    /// Occurs before an owner-drawn <see cref="ListBox"/> is displayed so that the items in the control can be resized appropriately.
    /// </summary>
    public event MeasureItemEventHandler MeasureItem;

    private void ListBox_MouseDown(object sender, MouseButtonEventArgs e)
    {
      // Hit-tests the press point and raises MouseDown only when the element hit has a non-null
      // DataContext; a press where no such element is hit raises nothing.
      if ((control.InputHitTest(e.GetPosition(control)) as FrameworkElement)?.DataContext != null) // e.OriginalSource should be ok, but no
        OnMouseDown(Helper.GetMouseEventArgs(control, e));
    }


    private void BuildSelectedIndices()
    {
      // Positions follow the order of the control's SelectedItems and come from Items.IndexOf, so
      // equal items map to the first match: with items "a", "b", "a" and the last one selected,
      // the snapshot holds 0.
      selectedIndices = new SelectedIndexCollection(this);
      for (int i = 0; i < control.SelectedItems.Count; i++)
      {
        var item = control.SelectedItems[i];
        selectedIndices.AddInternal(control.Items.IndexOf(item));
      }
    }

    /// <summary>
    /// Raises the <see cref="DrawItem"/> event.
    /// </summary>
    /// <param name="e">Arguments</param>
    protected virtual void OnDrawItem(DrawItemEventArgs e)
    {
      DrawItem?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <b>MeasureItem</b> event.
    /// </summary>
    protected virtual void OnMeasureItem(MeasureItemEventArgs e)
    {
      MeasureItem?.Invoke(this, e);
    }

    /// <inheritdoc/>
    protected override void OnSelectionChanged(EventArgs e)
    {
      // Drops the snapshot before the handlers run, so a reference obtained earlier keeps its old
      // contents, and scrolls the new selection into view.
      selectedIndices = null; // doesn't need to rebuild it now, cause it'll be done on property access if not rebuilt already
      base.OnSelectionChanged(e);
      control.ScrollIntoView(SelectedItem);
    }

    /// <summary>
    /// Unselects all items.
    /// </summary>
    public void ClearSelected()
    {
      // WPF refuses changes to SelectedItems unless the list selects several items.
      if (control.SelectionMode == System.Windows.Controls.SelectionMode.Single)
        control.SelectedIndex = -1;
      else
        control.SelectedItems.Clear();
    }

    /// <summary>
    /// Selects or clears the selection for the specified item in a <see cref="ListBox"/>.
    /// </summary>
    /// <param name="index">The zero-based index of the item to select or clear the selection for.</param>
    /// <param name="selected">The value that determines whether the specified item is selected. The default is true.</param>
    public void SetSelected(int index, bool selected)
    {
      // The index is turned into an item, and the selection is changed by object.
      var item = Items[index];
      if (control.SelectionMode == System.Windows.Controls.SelectionMode.Single)
      {
        if (selected)
          control.SelectedItem = item;
        else if (Equals(control.SelectedItem, item))
          control.SelectedItem = null;
      }
      else if (selected)
        control.SelectedItems.Add(item);
      else
        control.SelectedItems.Remove(item);
    }

    /// <summary>
    /// Gets the index of the item at the specified location, using client coordinates.
    /// </summary>
    /// <param name="x">The x-coordinate of the location to check, specified in client coordinates.</param>
    /// <param name="y">The y-coordinate of the location to check, specified in client coordinates.</param>
    /// <returns>If there is an item at that location, the zero-based index of the item; otherwise, <see cref="NoMatches"/>.</returns>
    /// <seealso cref="ListBox"/>
    public int IndexFromPoint(int x, int y)
    {
      object item = null;

      // Client coordinates are converted to WPF units, so at DpiScale 1.5 the point (30, 45) tests
      // (20, 30); the DataContext of the element hit is taken as the item, and its position is
      // looked up with IndexOf.
      if (control.InputHitTest(new Point(x / DpiScale, y / DpiScale)) is FrameworkElement fe && fe.DataContext != null)
        item = fe.DataContext;

      return item != null ? Items.IndexOf(item) : NoMatches;
    }

    /// <summary>
    /// Gets the index of the item at the specified location, using client coordinates.
    /// </summary>
    /// <param name="pos"><see cref="System.Drawing.Point"/> to specified coordinates.</param>
    /// <returns>If there is an item at that location, the zero-based index of the item; otherwise, <see cref="NoMatches"/>.</returns>
    public int IndexFromPoint(System.Drawing.Point pos) => IndexFromPoint(pos.X, pos.Y);

    /// <summary>
    /// Refreshes items.
    /// </summary>
    public void RefreshItems()
    {
      // Regenerates the displayed items without changing the collection.
      control.Items.Refresh();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ListBox"/> class.
    /// </summary>
    public ListBox()
    {
      control = new OwnerDrawListBox();
      SetControl(control);
      // A live wrapper over the control's selected items, unlike the SelectedIndices snapshot.
      SelectedItems = new SelectedObjectCollection(this, control.SelectedItems);

      control.DrawItem += (sender, e) => OnDrawItem(e);
      control.MeasureItem += (sender, e) => OnMeasureItem(e);
      // Registered with handledEventsToo set to true, so mouse down still reaches
      // ListBox_MouseDown after the WPF list box has marked the event handled.
      control.AddHandler(UIElement.MouseDownEvent, new MouseButtonEventHandler(ListBox_MouseDown), true);
      // Each double click raises MouseDoubleClick and then DoubleClick.
      control.MouseDoubleClick += (s, e) =>
      {
        OnMouseDoubleClick(Helper.GetMouseEventArgs(control, e));
        OnDoubleClick(EventArgs.Empty);
      };

      // Calls the setter so that the scroll bar visibility is applied to the control at
      // construction.
      HorizontalScrollbar = false;

      // Default size in form units.
      Width = 120;
      Height = 96;
    }

    /// <summary>
    /// Represents the collection of selected indexes in a <see cref="ListBox"/>.
    /// </summary>
    /// <seealso cref="System.Collections.CollectionBase" />
    public class SelectedIndexCollection : System.Collections.CollectionBase
    {
      /// <summary>
      /// Used by Add, Remove and Clear to change the list box's selection; those calls never touch
      /// this collection's own List, which only AddInternal fills.
      /// </summary>
      private ListBox owner;

      /// <summary>
      /// Gets the ListBox item at the specified index.
      /// </summary>
      /// <param name="index">Index to be searched.</param>
      /// <returns><see cref="ListBox"/>.</returns>
      public int this[int index] => (int)List[index];

      /// <summary>
      /// Adds an item to the list of selected indexes for the <see cref="ListBox"/>.
      /// </summary>
      /// <param name="index">The zero-based index of the item to add.</param>
      public void Add(int index)
      {
        // Selects the item at that index; the change shows up in a newly built collection, not in
        // this one.
        owner.SetSelected(index, true);
      }

      /// <summary>
      /// Adds an index to the collection without changing the selection.
      /// </summary>
      /// <param name="index">The zero-based index of the item to add.</param>
      public void AddInternal(int index)
      {
        // Records a position without changing the selection; BuildSelectedIndices fills the
        // snapshot this way.
        List.Add(index);
      }

      /// <summary>
      /// Removes an item from the list of selected indexes for the <see cref="ListBox"/>.
      /// </summary>
      /// <param name="index">The zero-based index of the item to add.</param>
      public void Remove(int index)
      {
        owner.SetSelected(index, false);
      }

      /// <summary>
      /// Clears the list of selected indexes for the <see cref="ListBox"/>.
      /// </summary>
      public void Clear()
      {
        owner.ClearSelected();
      }

      /// <summary>
      /// Gets the index of a specified index in the collection.
      /// </summary>
      /// <param name="selectedIndex">The zero-based index of the item to locate.</param>
      /// <returns>The zero-based index of the item within the collection, if found; otherwise <see cref="NoMatches">-1</see>.</returns>
      public int IndexOf(int selectedIndex)
      {
        // Boxed integers compare by value, so a matching position is found.
        return List.IndexOf(selectedIndex);
      }

      /// <summary>
      /// Determines whether the <see cref="ListBox"/> contains the specified index of a selected item.
      /// </summary>
      /// <param name="selectedIndex">The zero-based index of a selected item within the <b>ListBox</b>.</param>
      /// <returns><b>true</b> if the index was found to be selected at this position; otherwise, <b>false</b>.</returns>
      public bool Contains(int selectedIndex)
      {
        // True if the position was selected when this snapshot was built.
        return IndexOf(selectedIndex) != NoMatches;
      }

      internal SelectedIndexCollection(ListBox owner)
      {
        this.owner = owner;
      }
    }

    /// <summary>
    /// Represents the collection of selected items in a control.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.ObjectCollectionBase" />
    public class SelectedObjectCollection : ObjectCollectionBase, IList
    {
      /// <summary>
      /// Changes the selection for Add, Remove and Clear, which WPF's SelectedItems refuses in
      /// single mode; IList is implemented again so that calls through it come here too.
      /// </summary>
      private readonly ListBox owner;

      /// <summary>
      /// Wraps the WPF control's SelectedItems list.
      /// </summary>
      internal SelectedObjectCollection(ListBox owner, IList items) : base(items)
      {
        this.owner = owner;
      }

      /// <summary>
      /// Selects the item.
      /// </summary>
      /// <param name="item">An item of the list box.</param>
      /// <returns>The position of the item among the selected items.</returns>
      public new int Add(object item)
      {
        owner.SetSelected(owner.Items.IndexOf(item), true);
        return IndexOf(item);
      }

      /// <summary>
      /// Unselects the item; an item that is not in the list box is ignored.
      /// </summary>
      /// <param name="item">An item of the list box.</param>
      public new void Remove(object item)
      {
        int index = owner.Items.IndexOf(item);
        if (index >= 0)
          owner.SetSelected(index, false);
      }

      /// <summary>
      /// Unselects all items.
      /// </summary>
      public new void Clear() => owner.ClearSelected();
    }
  }
}
