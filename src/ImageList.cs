using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms
{
  /// <summary>
  /// Holds images that controls pick by index.
  /// </summary>
  public class ImageList
  {
    public List<Image> Images { get; } = new List<Image>();
  }
}
