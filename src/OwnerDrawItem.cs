/*
 * The element that an owner-draw list or combo box shows for each item. It finds its list by
 * walking up the visual tree: inside an item container it takes the container's index and
 * selection; placed straight in a combo box template, as the selection box, it stands for the
 * selected item. Measuring asks the list's MeasureItem for the height in pixels, and rendering
 * hands a System.Drawing Graphics over a bitmap of the item's pixel size to DrawItem, then draws
 * that bitmap. Its container's selection, or a combo box item's highlight, is bound to a property
 * that redraws the item when it changes.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SWControls = System.Windows.Controls;
using Color = System.Drawing.Color;

namespace System.Windows.Forms
{
  /// <summary>
  /// A list that raises DrawItem and MeasureItem for its items.
  /// </summary>
  internal interface IOwnerDrawList
  {
    int ItemHeight { get; }
    bool OwnerDraw { get; }
    void DoDrawItem(DrawItemEventArgs e);
    void DoMeasureItem(MeasureItemEventArgs e);
  }

  public class OwnerDrawItem : FrameworkElement
  {
    /// <summary>
    /// The item template that owner-draw lists use.
    /// </summary>
    public static DataTemplate Template { get; } = new DataTemplate { VisualTree = new FrameworkElementFactory(typeof(OwnerDrawItem)) };

    private static readonly DependencyProperty SelectedProperty = DependencyProperty.Register("Selected", typeof(bool), typeof(OwnerDrawItem),
      new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

    public OwnerDrawItem()
    {
      Loaded += (s, e) =>
      {
        DependencyObject node = this;
        while (node != null && !(node is SWControls.ListBoxItem))
          node = VisualTreeHelper.GetParent(node);
        if (node != null)
          SetBinding(SelectedProperty, new Binding(node is SWControls.ComboBoxItem ? "IsHighlighted" : "IsSelected") { Source = node });
      };
    }

    private bool FindOwner(out IOwnerDrawList owner, out int index, out bool selected)
    {
      owner = null;
      index = -1;
      selected = false;
      DependencyObject node = this;
      while (node != null)
      {
        if (node is SWControls.ListBoxItem || node is SWControls.ComboBoxItem)
        {
          var items = SWControls.ItemsControl.ItemsControlFromItemContainer(node);
          owner = items as IOwnerDrawList;
          index = items?.ItemContainerGenerator.IndexFromContainer(node) ?? -1;
          selected = node is SWControls.ComboBoxItem comboItem ? comboItem.IsHighlighted : ((SWControls.ListBoxItem)node).IsSelected;
          return owner != null;
        }
        if (node is IOwnerDrawList list)
        {
          owner = list;
          index = (list as SWControls.Primitives.Selector)?.SelectedIndex ?? -1;
          return true;
        }
        node = VisualTreeHelper.GetParent(node) ?? (node as FrameworkElement)?.TemplatedParent;
      }
      return false;
    }

    protected override Size MeasureOverride(Size availableSize)
    {
      if (!FindOwner(out var owner, out int index, out _) || !owner.OwnerDraw)
        return new Size(0, 0);
      double scale = Helper.GetDpiScale(this);
      using (var bitmap = new Bitmap(1, 1))
      using (var graphics = Graphics.FromImage(bitmap))
      {
        var e = new MeasureItemEventArgs(graphics, index, (int)(owner.ItemHeight * scale));
        owner.DoMeasureItem(e);
        return new Size(e.ItemWidth / scale, e.ItemHeight / scale);
      }
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
      if (!FindOwner(out var owner, out int index, out bool selected) || !owner.OwnerDraw)
        return;
      double scale = Helper.GetDpiScale(this);
      int width = (int)Math.Ceiling(ActualWidth * scale);
      int height = (int)Math.Ceiling(ActualHeight * scale);
      if (width <= 0 || height <= 0)
        return;
      using (var bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb))
      {
        using (var graphics = Graphics.FromImage(bitmap))
        {
          var font = Helper.GetFont((SWControls.Control)owner);
          owner.DoDrawItem(new DrawItemEventArgs(graphics, font, new Rectangle(0, 0, width, height), index,
            selected ? Drawing.SystemColors.Highlight : Drawing.SystemColors.Window,
            selected ? Drawing.SystemColors.HighlightText : Drawing.SystemColors.WindowText));
        }
        var data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
        try
        {
          var source = BitmapSource.Create(width, height, 96 * scale, 96 * scale, PixelFormats.Pbgra32, null,
            data.Scan0, data.Stride * height, data.Stride);
          drawingContext.DrawImage(source, new Rect(0, 0, ActualWidth, ActualHeight));
        }
        finally
        {
          bitmap.UnlockBits(data);
        }
      }
    }
  }
}
