/*
 * The WPF list box behind ListBox. In owner-draw mode each item is an OwnerDrawItem stretched to
 * the row, which asks this list's DrawItem and MeasureItem to draw and size it.
 */
using SWControls = System.Windows.Controls;

namespace System.Windows.Forms
{
  public class OwnerDrawListBox : SWControls.ListBox, IOwnerDrawList
  {
    private bool ownerDraw;

    /// <summary>
    /// Gets or sets the item height in device-independent units.
    /// </summary>
    public int ItemHeight { get; set; } = 16;

    /// <summary>
    /// Gets or sets whether the items are drawn by DrawItem.
    /// </summary>
    public bool OwnerDraw
    {
      get => ownerDraw;
      set
      {
        ownerDraw = value;
        ItemTemplate = value ? OwnerDrawItem.Template : null;
        HorizontalContentAlignment = value ? HorizontalAlignment.Stretch : HorizontalAlignment.Left;
      }
    }

    public event DrawItemEventHandler DrawItem;
    public event MeasureItemEventHandler MeasureItem;

    void IOwnerDrawList.DoDrawItem(DrawItemEventArgs e) => DrawItem?.Invoke(this, e);
    void IOwnerDrawList.DoMeasureItem(MeasureItemEventArgs e) => MeasureItem?.Invoke(this, e);
  }
}
