/*
 * Base for list controls built on a WPF Selector. SetControl must be called, as ListBox does in
 * its constructor, before control, Items or the selection properties are used, since all of them
 * go through the selector. It binds the selector, wraps its item collection and routes
 * SelectionChanged into OnSelectionChanged, which raises SelectedIndexChanged and
 * SelectedValueChanged. Neither event is raised while the list has no items. Sorting, the data
 * source and the string searches all work on the selector's item collection.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

namespace System.Windows.Forms
{
  /// <summary>
  /// Represents a list-control on a form.
  /// </summary>
  public class ListControl : Control
  {
    /// <summary>
    /// Mirrors whether this control has added its sort description.
    /// </summary>
    private bool sorted;

    /// <summary>
    /// Gets <see cref="Selector"/>.
    /// </summary>
    protected Selector control { get; private set; }

    /// <summary>
    /// Gets a <see cref="ObjectCollection"/>.
    /// </summary>
    public ObjectCollection Items { get; private set; }

    /// <summary>
    /// Gets or sets the selected index.
    /// </summary>
    public int SelectedIndex { get => control.SelectedIndex; set => control.SelectedIndex = value; }

    /// <summary>
    /// Gets or sets an object - selected item.
    /// </summary>
    public object SelectedItem { get => control.SelectedItem; set => control.SelectedItem = value; }

    /// <summary>
    /// Gets or sets a value indicating whether creating items dynamically also called formatting is enabled. Fake-property, not used in WPF version.
    /// </summary>
    public bool FormattingEnabled { get; set; }

    /// <summary>
    /// Gets or sets a value that determines whether the control displays partially visible items. Fake-property, not used in WPF version.
    /// </summary>
    public bool IntegralHeight { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the control is sorted.
    /// </summary>
    public bool Sorted
    {
      get { return sorted; }
      set
      {
        // Only a real change touches the sort descriptions, so setting true twice adds just one;
        // turning sorting off clears every sort description on the items view, not only the one
        // added here.
        if (value != sorted)
        {
          sorted = value;
          if (value)
            control.Items.SortDescriptions.Add(new ComponentModel.SortDescription("", ComponentModel.ListSortDirection.Ascending));
          else
            control.Items.SortDescriptions.Clear();
        }
      }
    }

    /// <summary>
    /// Gets or sets the data source that populates the items of the control.
    /// </summary>
    public object DataSource
    {
      get { return control.ItemsSource; }
      set
      {
        // WPF rejects ItemsSource while Items still holds entries, so Items is cleared first unless
        // a data source is already set, when WPF refuses Items.Clear; a value that is not
        // IEnumerable becomes null, which returns the control to its own Items.
        if (control.ItemsSource == null)
          control.Items.Clear();
        control.ItemsSource = value as IEnumerable;
      }
    }

    /// <summary>
    /// Occurs when the <see cref="SelectedIndex"/> property has changed.
    /// </summary>
    public event EventHandler SelectedIndexChanged;

    /// <summary>
    /// Occurs when the selected value has changed.
    /// </summary>
    public event EventHandler SelectedValueChanged;

    /// <summary>
    /// Raises the <see cref="SelectedIndexChanged"/> event.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected virtual void OnSelectionChanged(EventArgs e)
    {
      // One WPF SelectionChanged raises both events, index first.
      OnSelectedIndexChanged(e);
      OnSelectedValueChanged(e);
    }

    /// <summary>
    /// Raises the <see cref="SelectedIndexChanged"/>.
    /// </summary>
    /// <param name="e">The EventArgs that contains the event data.</param>
    protected virtual void OnSelectedIndexChanged(EventArgs e)
    {
      // Suppressed while the list is empty, so changes on an empty list raise nothing.
      if (Items.Count > 0)
        SelectedIndexChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="SelectedValueChanged"/> event.
    /// </summary>
    /// <param name="e">The EventArgs that contains the event data.</param>
    protected virtual void OnSelectedValueChanged(EventArgs e)
    {
      // Same empty-list rule as OnSelectedIndexChanged.
      if (Items.Count > 0)
        SelectedValueChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Sets the underlying control for this <see cref="ListControl"/>.
    /// </summary>
    /// <param name="control">A <see cref="Selector"/>.</param>
    protected void SetControl(Selector control)
    {
      // The base registration comes first; the selector is then kept, its selection events are
      // routed, and Items is wrapped around its item collection.
      base.SetControl(control);
      this.control = control;
      control.SelectionChanged += (sender, e) => OnSelectionChanged(e);
      Items = new ObjectCollection(control.Items);
    }

    /// <summary>
    /// Returns an object of the items.
    /// </summary>
    /// <param name="index">Item index.</param>
    protected internal virtual object GetItem(int index)
    {
      // Virtual, so that a subclass can change which object FindString and FindStringExact compare
      // against.
      return Items[index];
    }

    /// <summary>
    /// Returns the index of the item that exactly matches the specified string.
    /// </summary>
    /// <param name="text">A <see cref="string"/>.</param>
    /// <returns>The zero-based index of the item that was found. Returns <b>NoMatches</b>.</returns>
    public int FindStringExact(string text)
    {
      // Linear scan with case-sensitive ordinal equality on ToString; the first match wins.
      for (int i = 0; i < Items.Count; i++)
      {
        if (GetItem(i).ToString() == text)
          return i;
      }

      return ListBox.NoMatches;
    }

    /// <summary>
    /// Returns the index of the first item in the list box that starts with the specified string.
    /// </summary>
    /// <param name="text">A <see cref="string"/>.</param>
    /// <returns>The zero-based index of the first item found. Returns <b>NoMatches</b>.</returns>
    public int FindString(string text)
    {
      for (int i = 0; i < Items.Count; i++)
      {
        // Case-insensitive ordinal prefix match on ToString; the first match wins.
        if (GetItem(i).ToString().StartsWith(text, StringComparison.OrdinalIgnoreCase))
          return i;
      }

      return ListBox.NoMatches;
    }

    /// <summary>
    /// Gets an object text value.
    /// </summary>
    /// <param name="item">An <see cref="object"/>.</param>
    /// <returns>A string - object <see cref="object.ToString">ToString</see> value.</returns>
    public string GetItemText(object item)
    {
      // A null item gives an empty string rather than null.
      return item?.ToString() ?? "";
    }

    /// <summary>
    /// Dummy method, placed here for compatibility.
    /// </summary>
    public void BeginUpdate()
    {
    }

    /// <summary>
    /// Dummy method, placed here for compatibility.
    /// </summary>
    public void EndUpdate()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ListControl"/> class.
    /// </summary>
    public ListControl()
    {
    }

    /// <summary>
    /// Represents a collection of items.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.ObjectCollectionBase" />
    public class ObjectCollection : ObjectCollectionBase
    {
      /// <summary>
      /// Wraps the selector's Items list.
      /// </summary>
      internal ObjectCollection(IList items) : base(items) { }
    }
  }
}
