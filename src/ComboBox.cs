/*
 * Creates the concrete combo box by handing a CustomControls.ComboBox to ComboBoxBase.SetComboBox,
 * then gives it a white background and a width of 120. AutoCompleteMode, AutoCompleteSource and
 * FlatStyle are only stored; nothing shown reads them.
 */
using System.Windows;
using System.Windows.Media;
using SWControls = System.Windows.Controls;
using SWMedia = System.Windows.Media;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Windows.Forms.CustomControls;


namespace System.Windows.Forms
{
  /// <summary>
  /// Represents a System.Windows.Forms.ComboBox.
  /// </summary>
  public class ComboBox:ComboBoxBase
  {
    #region Properties
    /// <summary>
    /// Gets or sets mode used to automatically complete substrings you type into the text box portion of the combo box.
    /// </summary>
    public AutoCompleteMode AutoCompleteMode { get; set; }

    /// <summary>
    /// Gets or sets source used to complete substrings you type into the text box portion of the combo box.
    /// </summary>
    public AutoCompleteSource AutoCompleteSource { get; set; }

    /// <summary>
    /// Gets or sets flat style appearance of the combo box.
    /// </summary>
    public FlatStyle FlatStyle { get; set; }
    #endregion

    #region Constructors
    /// <summary> 
    /// Initializes a new instance of the <see cref="ComboBox"/> class. 
    /// </summary> 
    public ComboBox()
      : base()
    {
      // ComboBoxBase's properties use the combo box installed here, so this call must come before
      // any of them is touched.
      SetComboBox(new CustomControls.ComboBox());
      BackColor = System.Drawing.SystemColors.ControlLightLight; // white
      Width = 120;
    }
    #endregion
  }
}
