/*
 * Wraps an OwnerDrawComboBox behind a Windows Forms style API. A derived constructor must call
 * SetComboBox, which stores the combo box, makes it editable and forwards its text, draw, measure
 * and drop-down events. Text and selection are kept in step in both directions, and the
 * suppressSelectionChanged flag stops each direction from re-entering the other. Pixel sizes are
 * converted with DpiScale: getters multiply and setters divide.
 */
using System.Windows;
using SWControls = System.Windows.Controls;
using SWMedia = System.Windows.Media;
using System.Windows.Forms.CustomControls;

namespace System.Windows.Forms
{
  /// <summary>
  /// Represents a base class for combo boxes.
  /// </summary>
  public class ComboBoxBase : ListControl
  {
    #region Fields
    private OwnerDrawComboBox comboBox;
    /// <summary>
    /// True while Text is being set or SelectionChangeCommitted is running; OnSelectedIndexChanged
    /// returns at once while it is set.
    /// </summary>
    private bool suppressSelectionChanged;
    private DrawMode drawMode;
    #endregion // Fields

    #region Properties

    /// <summary>
    /// Dropdown style of the control.
    /// </summary>
    public ComboBoxStyle DropDownStyle
    {
      get
      {
        // Editable maps to DropDown and everything else to DropDownList, so a Simple style reads
        // back as DropDownList.
        return comboBox.IsEditable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
      }
      set
      {
        comboBox.IsEditable = value == ComboBoxStyle.DropDown;
        // Only DropDownList calls SetDropDownList; any other non-DropDown value just turns editing
        // off.
        if(value == ComboBoxStyle.DropDownList)
        {
          comboBox.SetDropDownList();
        }
      }
    }

    /// <summary>
    /// Gets or sets the text associated with this control.
    /// </summary>
    public override string Text
    {
      get
      {
        return comboBox.ComboText;
      }
      set
      {
        // The flag stops the SelectedIndex change below from calling back into
        // OnSelectedIndexChanged, which would set Text again.
        suppressSelectionChanged = true;
        if (comboBox.ComboText != value)
        {
          comboBox.ComboText = value;
          OnTextChanged(EventArgs.Empty);
        }
        // The selection follows the text: an item that already shows the new value stays selected,
        // else it takes whatever index FindStringExact returns.
        if (comboBox.SelectedIndex == -1 || GetItem(comboBox.SelectedIndex)?.ToString() != value)
          comboBox.SelectedIndex = FindStringExact(value);
        suppressSelectionChanged = false;
      }
    }

    /// <summary>
    /// Gets or sets value of the item height.
    /// </summary>
    public int ItemHeight
    {
      get
      {
        // Both directions truncate. With a DpiScale of 1.5, setting 25 stores (int)16.67 = 16,
        // which reads back as 24.
        return (int)(comboBox.ItemHeight * DpiScale);
      }
      set
      {
        comboBox.ItemHeight = (int)(value / DpiScale);
      }
    }

    /// <summary>
    /// Gets or sets draw mode.
    /// </summary>
    public DrawMode DrawMode
    {
      get { return drawMode; }
      set
      {
        drawMode = value;
        // Only a mode other than Normal changes the control; assigning Normal later just updates
        // the stored value.
        if(drawMode != DrawMode.Normal)
        {
          comboBox.SetOwnerDraw();
        }
      }
    }

    /// <summary>
    /// Gets or sets drop down size.
    /// </summary>
    public int DropDownWidth
    {
      get
      {
        return (int)(comboBox.DropDownWidth * DpiScale);
      }
      set
      {
        // Stored without rounding, so only the getter truncates.
        comboBox.DropDownWidth = value / DpiScale;
      }
    }

    /// <summary>
    /// Gets or sets drop down size.
    /// </summary>
    public int DropDownHeight
    {
      get
      {
        return (int)(comboBox.MaxDropDownHeight * DpiScale);
      }
      set
      {
        comboBox.MaxDropDownHeight = value / DpiScale;
      }
    }

    /// <summary>
    /// Maximum items in the drop-down portion of the combo box.
    /// </summary>
    public int MaxDropDownItems { get; set; }
    #endregion // Properties

    #region Events
    /// <summary>
    /// Raised when a visual aspect of one of the items in the combo box changes. 
    /// </summary>
    public event DrawItemEventHandler DrawItem;

    /// <summary>
    /// Raised when item size is changed.
    /// </summary>
    public event MeasureItemEventHandler MeasureItem;

    /// <summary>
    /// Raised when drop down opens.
    /// </summary>
    public event EventHandler DropDown;

    /// <summary>
    /// Occurs when selected item has changed and is to be committed.
    /// </summary>
    public event EventHandler SelectionChangeCommitted;
    #endregion // Events

    #region Methods

    /// <summary>
    /// Raises the <see cref="E:DrawItem"/> event.
    /// </summary>
    /// <param name="e">A <see cref="DrawItemEventArgs">DrawItemEventArgs</see> that contains the event data.</param>
    protected virtual void OnDrawItem(DrawItemEventArgs e)
    {
      DrawItem?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="MeasureItem"/> event.
    /// </summary>
    /// <param name="e">A <see cref="MeasureItemEventArgs">MeasureItemEventArgs</see> that contains the event data.</param>
    protected virtual void OnMeasureItem(MeasureItemEventArgs e)
    {
      MeasureItem?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="DropDown"/> event.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
    protected virtual void OnDropDown(EventArgs e)
    {
      DropDown?.Invoke(this, e);
    }

    /// <inheritdoc/>
    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      if (suppressSelectionChanged)
        return;
      // A string item becomes the text; a non-string item leaves the text as it was.
      if (SelectedIndex != -1 && Items[SelectedIndex] is string)
      {
        Text = Items[SelectedIndex].ToString();
      }
      // In a non-editable list, losing the selection clears the text, while an editable box keeps
      // what was typed.
      if (SelectedIndex == -1 && !comboBox.IsEditable)
      {
        Text = null;
      }
      base.OnSelectedIndexChanged(e);
      // A change counts as committed only while the list is open; the flag stops handlers that
      // change the selection from re-entering this method.
      if (comboBox.IsDropDownOpen)
      {
        suppressSelectionChanged = true;
        SelectionChangeCommitted?.Invoke(this, e);
        suppressSelectionChanged = false;
      }
    }

    /// <exclude />
    protected override void SetControlHeight(int value)
    {
    }

    /// <summary>
    /// Initializes wpf combo box control. Should be called in derived classes constructor.
    /// </summary>
    protected void SetComboBox(OwnerDrawComboBox comboBox)
    {
      this.comboBox = comboBox;
      SetControl(comboBox);
      // Editable is the default, so a new combo box reports DropDown until DropDownStyle is set.
      comboBox.IsEditable = true;
      comboBox.TextChanged += (sender, e) => OnTextChanged(e);
      // Draw and measure requests from the WPF combo box reach DrawItem and MeasureItem handlers
      // with their arguments unchanged.
      comboBox.DrawItem += (sender, e) => OnDrawItem(e);
      comboBox.MeasureItem += (sender, e) => OnMeasureItem(e);
      comboBox.DropDownOpened += (sender, e) => OnDropDown(e);
    }
    #endregion

    /// <inheritdoc/>
    public override void Refresh()
    {
      base.Refresh();
      // The template's nullItem part is invalidated separately; a template without it is skipped.
      var nullItem = comboBox.Template.FindName("nullItem", comboBox) as OwnerDrawItem;
      nullItem?.InvalidateVisual();
    }
  }
}
