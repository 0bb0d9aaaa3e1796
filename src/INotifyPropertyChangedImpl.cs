using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace System.Windows.Forms
{
  /// <summary>
  /// Base for objects that WPF bindings watch: raises PropertyChanged when a property takes a new
  /// value.
  /// </summary>
  public abstract class INotifyPropertyChangedImpl : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Stores the value and raises PropertyChanged for the calling property, unless the field
    /// already holds an equal value.
    /// </summary>
    protected void RaiseAndSetIfChanged<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
      if (Equals(field, value))
        return;
      field = value;
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
