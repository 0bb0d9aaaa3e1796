namespace System.Windows.Forms
{
  /// <summary>
  /// Specifies key codes and modifiers. A key code is the Windows virtual-key code, in the low word;
  /// the modifiers are flags above it.
  /// </summary>
  [Flags]
  public enum Keys
  {
    None = 0,
    KeyCode = 0xFFFF,
    Shift = 0x10000,
    Control = 0x20000,
    Alt = 0x40000,
    Modifiers = Shift | Control | Alt
  }
}
