/*
 * The WPF combo box behind ComboBoxBase. Its template holds both the usual selection box and an
 * OwnerDrawItem named nullItem that stands for the selected item in owner-draw mode; the
 * editable text box shows only while the combo box is editable and not owner-drawn. ComboText
 * sets the text without raising TextChanged, which reports only the user's changes.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace System.Windows.Forms
{
  public class OwnerDrawComboBox : System.Windows.Controls.ComboBox, IOwnerDrawList
  {
    private bool ownerDraw;
    private bool suppressTextChanged;

    /// <summary>
    /// Gets or sets the item height in device-independent units.
    /// </summary>
    public int ItemHeight { get; set; } = 16;

    /// <summary>
    /// Gets or sets the width of the drop-down list in device-independent units.
    /// </summary>
    public double DropDownWidth { get; set; }

    public bool OwnerDraw => ownerDraw;

    /// <summary>
    /// Gets or sets the text without raising TextChanged.
    /// </summary>
    public string ComboText
    {
      get => Text;
      set
      {
        suppressTextChanged = true;
        Text = value;
        suppressTextChanged = false;
      }
    }

    public event EventHandler TextChanged;
    public event DrawItemEventHandler DrawItem;
    public event MeasureItemEventHandler MeasureItem;

    /// <summary>
    /// Makes the list a drop-down list: with nothing selected it shows no text.
    /// </summary>
    public void SetDropDownList()
    {
      if (SelectedIndex == -1)
        ComboText = null;
    }

    /// <summary>
    /// Draws the items, and the selected one in the box, through DrawItem.
    /// </summary>
    public void SetOwnerDraw()
    {
      ownerDraw = true;
      ItemTemplate = OwnerDrawItem.Template;
      HorizontalContentAlignment = HorizontalAlignment.Stretch;
      UpdateParts();
    }

    void IOwnerDrawList.DoDrawItem(DrawItemEventArgs e) => DrawItem?.Invoke(this, e);
    void IOwnerDrawList.DoMeasureItem(MeasureItemEventArgs e) => MeasureItem?.Invoke(this, e);

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      UpdateParts();
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      if (e.Property == TextProperty && !suppressTextChanged)
        TextChanged?.Invoke(this, EventArgs.Empty);
      else if (e.Property == IsEditableProperty)
        UpdateParts();
    }

    protected override void OnDropDownOpened(EventArgs e)
    {
      // The list is never narrower than the box.
      if (DropDownWidth > 0 && (Template.FindName("PART_Popup", this) as Popup)?.Child is FrameworkElement child)
        child.MinWidth = Math.Max(DropDownWidth, ActualWidth);
      base.OnDropDownOpened(e);
    }

    private void UpdateParts()
    {
      if (!(Template?.FindName("PART_EditableTextBox", this) is UIElement textBox))
        return;
      bool editable = IsEditable && !ownerDraw;
      textBox.Visibility = editable ? Visibility.Visible : Visibility.Collapsed;
      ((UIElement)Template.FindName("contentPresenter", this)).Visibility = !editable && !ownerDraw ? Visibility.Visible : Visibility.Collapsed;
      var nullItem = (UIElement)Template.FindName("nullItem", this);
      nullItem.Visibility = ownerDraw ? Visibility.Visible : Visibility.Collapsed;
      nullItem.InvalidateVisual();
    }

    public OwnerDrawComboBox()
    {
      Template = template;
      SelectionChanged += (s, e) => (Template.FindName("nullItem", this) as UIElement)?.InvalidateVisual();
    }

    private static readonly ControlTemplate template = (ControlTemplate)XamlReader.Parse(@"
<ControlTemplate TargetType='ComboBox' xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
  xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'
  xmlns:local='clr-namespace:System.Windows.Forms;assembly=WinFormsWpf'>
  <Grid SnapsToDevicePixels='True'>
    <ToggleButton Focusable='False' ClickMode='Press'
      IsChecked='{Binding IsDropDownOpen, Mode=TwoWay, RelativeSource={RelativeSource TemplatedParent}}'
      Background='{TemplateBinding Background}' BorderBrush='{TemplateBinding BorderBrush}'
      HorizontalContentAlignment='Right'>
      <Path Margin='0,0,4,0' Data='M 0 0 L 4 4 L 8 0 Z' Fill='{TemplateBinding Foreground}' VerticalAlignment='Center'/>
    </ToggleButton>
    <ContentPresenter x:Name='contentPresenter' IsHitTestVisible='False' Margin='4,2,20,2' VerticalAlignment='Center'
      Content='{TemplateBinding SelectionBoxItem}' ContentTemplate='{TemplateBinding SelectionBoxItemTemplate}'/>
    <local:OwnerDrawItem x:Name='nullItem' IsHitTestVisible='False' Margin='2,2,18,2' Visibility='Collapsed'/>
    <TextBox x:Name='PART_EditableTextBox' Margin='1,1,18,1' BorderThickness='0' VerticalContentAlignment='Center'
      IsReadOnly='{TemplateBinding IsReadOnly}'/>
    <Popup x:Name='PART_Popup' Placement='Bottom' AllowsTransparency='True' Focusable='False'
      IsOpen='{Binding IsDropDownOpen, Mode=TwoWay, RelativeSource={RelativeSource TemplatedParent}}'>
      <Border MinWidth='{Binding ActualWidth, RelativeSource={RelativeSource TemplatedParent}}'
        MaxHeight='{TemplateBinding MaxDropDownHeight}' BorderThickness='1'
        Background='{DynamicResource {x:Static SystemColors.WindowBrushKey}}'
        BorderBrush='{DynamicResource {x:Static SystemColors.WindowFrameBrushKey}}'>
        <ScrollViewer>
          <ItemsPresenter KeyboardNavigation.DirectionalNavigation='Contained'/>
        </ScrollViewer>
      </Border>
    </Popup>
  </Grid>
</ControlTemplate>");
  }
}
