/*
 * Wraps a WPF control so that code written against the Windows Forms control model can drive it.
 * Pixel sizes and positions are converted through DpiScale into the hosted element's Width, Height
 * and Margin, and WPF input, focus, drag and size events are turned into the Forms-style virtual
 * On... methods and public events. Custom painting runs through a private WPF element whose
 * OnRender calls DoPaint, which draws with System.Drawing into a Bitmap sharing memory with a
 * WriteableBitmap and places that bitmap on the WPF drawing context. Child controls are kept in
 * ControlCollection, which keeps the parent link, the AddChild/RemoveChild/SetChildIndex hooks and
 * the ControlAdded/ControlRemoved events in step. Size, docking and child changes are passed as
 * transactions to a LayoutEngine, and SetControl must have run before any member that touches
 * control or Controls.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using Keyboard = System.Windows.Input.Keyboard;
using KeyPressEventArgs = System.Windows.Forms.KeyPressEventArgs;
using KeyPressEventHandler = System.Windows.Forms.KeyPressEventHandler;

namespace System.Windows.Forms
{
    using Point = System.Drawing.Point;
    using Size = System.Drawing.Size;

    /// <summary>
    /// Defines a base class for controls, which are components with visual representation.
    /// </summary>
    public class Control : IComponent
    {
        /// <summary>
        /// Set by Dispose(true) only after the children have been disposed, just before the
        /// Disposed event is raised.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// GDI+ view over the back buffer of writeableBitmap; DoPaint recreates both together
        /// whenever the pixel size changes, so this Bitmap always describes the current
        /// WriteableBitmap's memory.
        /// </summary>
        private Bitmap bitmapBuffer;
        private System.Windows.Media.Imaging.WriteableBitmap writeableBitmap;

        /// <summary>
        /// True only while DoPaint is drawing; Refresh checks it so invalidation requested from
        /// paint handlers is ignored.
        /// </summary>
        private bool isPainting;
        /// <summary>
        /// Set by Size_Changed while it copies the WPF size into Width and Height, so those setters
        /// update the fields and raise events without writing the same size back to the WPF
        /// element.
        /// </summary>
        private bool updatingControlSize;
        /// <summary>
        /// Set on the MouseDown of a second press and consumed by the next MouseUp, so
        /// MouseDoubleClick and DoubleClick are raised on release rather than on press.
        /// </summary>
        private bool isMouseDblClicked;
        /// <summary>
        /// ControlStyles flags; SetStyle derives WPF Focusable from the Selectable flag, and
        /// OnPaintBackground reads SupportsTransparentBackColor.
        /// </summary>
        protected ControlStyles controlStyle;
        private Control parent;
        /// <summary>
        /// Receives layout transactions from UpdateLayout and the suspend and resume calls; the
        /// constructor creates it before SetControl runs.
        /// </summary>
        internal LayoutEngine LayoutEngine { get; }

        /// <summary>
        /// Gets the internal <b>WPF</b> control.
        /// </summary>
        [Browsable(false)]
        public System.Windows.Controls.Control control { get; private set; }
        #region Properties

        /// <summary>
        /// Gets or sets the name of the control.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the collection of child controls.
        /// </summary>
        [Browsable(false)]
        public ControlCollection Controls { get; private set; }

        /// <summary>
        /// Gets or sets a parent of this control.
        /// </summary>
        [Browsable(false)]
        public Control Parent
        {
            get { return parent; }
            set
            {
                // Detaching from the old parent goes through its Controls.Remove, which calls
                // SetParent(null), so the following Add finds Parent null and does not detach
                // again. Add and Remove already set the field, and the SetParent call after them
                // repeats that assignment.
                if (parent != value)
                {
                    if (parent != null)
                        parent.Controls.Remove(this);
                    if (value != null)
                        value.Controls.Add(this);
                    SetParent(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this control is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return control.IsEnabled; }
            set { control.IsEnabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this control is visible.
        /// </summary>
        public virtual bool Visible
        {
            // Only Visibility.Visible reads as true. The setter uses Hidden rather than Collapsed,
            // and in WPF a hidden element still takes part in layout and keeps its space.
            get { return control.Visibility == System.Windows.Visibility.Visible; }
            set
            {
                control.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                // Only docked controls ask the parent for a new layout pass when their visibility
                // changes.
                if (Dock != DockStyle.None)
                    Parent?.UpdateLayout();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this control has the focus.
        /// </summary>
        [Browsable(false)]
        public bool Focused => control.IsFocused;

        /// <summary>
        /// Gets a value indicating whether one of control's child have the focus.
        /// </summary>
        [Browsable(false)]
        public bool ContainsFocus => control.IsKeyboardFocusWithin;

        /// <summary>
        /// Gets or sets a value indicating whether this control should automatically size itself.
        /// </summary>
        public virtual bool AutoSize { get; set; }

        /// <summary>
        /// Gets or sets outside margins of control.
        /// </summary>
        [Browsable(false)]
        public Padding Margin { get; set; }

        /// <summary>
        /// Gets or sets inside padding of control.
        /// </summary>
        public virtual Padding Padding
        {
            // Padding lives only on the WPF element and is converted through Helper between the
            // Forms Padding and the WPF Thickness on every read and write.
            get { return Helper.ThicknessToPadding(control.Padding); }
            set { control.Padding = Helper.PaddingToThickness(value); }
        }

        internal Padding DefaultPadding { get; set; }

        public AnchorStyles Anchor { get; set; }
        /// <summary>
        /// Backing field for Dock; the setter queues a parent layout only on an actual change.
        /// </summary>
        private DockStyle dock;

        /// <summary>
        /// Gets or sets which border of its parent control to dock to.
        /// </summary>
        public virtual DockStyle Dock
        {
            get { return dock; }
            set
            {
                if (dock != value)
                {
                    dock = value;
                    Parent?.UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the x-coordinate of a control.
        /// </summary>
        public virtual int Left
        {
            // The position is stored as the WPF element's left Margin in device-independent units,
            // which acts as an offset because SetControl pins alignment to Left and Top. It is
            // converted to pixels with rounding: a margin of 66.67 at DpiScale 1.5 reads as
            // Math.Round(100.005) = 100.
            get { return (int)Math.Round(control.Margin.Left * DpiScale); }
            set
            {
                // The new value is compared with the rounded getter, so a value equal to the
                // current pixel position changes nothing and raises no LocationChanged.
                if (value != Left)
                {
                    SetControlLeft(value);
                    OnLocationChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the y-coordinate of a control.
        /// </summary>
        public virtual int Top
        {
            // Same conversion as Left, using the top Margin: 40 units at DpiScale 1.25 read as 50
            // pixels.
            get { return (int)Math.Round(control.Margin.Top * DpiScale); }
            set
            {
                if (value != Top)
                {
                    SetControlTop(value);
                    OnLocationChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Pixel height used while AutoSize is off. It is set by the Height setter, by
        /// Size_Changed, and directly by AfterDpiChange and Scale(SizeF); those direct assignments
        /// skip the setter's layout, write-back and events.
        /// </summary>
        private int height;

        /// <summary>
        /// Gets or sets the height of a control.
        /// </summary>
        public virtual int Height
        {
            get
            {
                // With AutoSize on, the stored field is ignored and the measured AutoSizeValue is
                // returned, which may trigger a WPF measure.
                if (!AutoSize)
                    return height;
                return AutoSizeValue.Height;
            }
            set
            {
                // With AutoSize on, the value is only stored, with no layout, no write-back and no
                // Resize; it comes back into effect when AutoSize is turned off.
                if (!AutoSize)
                {
                    if (value != height)
                    {
                        // The delta is taken before the field changes: going from 50 to 80 passes
                        // dy = 30 to the layout engine.
                        UpdateLayout(0, value - height);
                        height = value;
                        // Negative heights are stored but never pushed to WPF. During Size_Changed
                        // the WPF element already has this size, so it is not written back.
                        if (value >= 0 && !updatingControlSize)
                            SetControlHeight(value);
                        if (Dock != DockStyle.None)
                            Parent?.UpdateLayout();
                        // OnResize raises SizeChanged and then Resize, once for each actual change
                        // of the field.
                        OnResize(EventArgs.Empty);
                    }
                }
                else
                    height = value;
            }
        }

        /// <summary>
        /// Pixel width used while AutoSize is off, maintained the same way as height, including the
        /// direct assignments from AfterDpiChange and Scale(SizeF).
        /// </summary>
        private int width;

        /// <summary>
        /// Gets or sets the width of a control.
        /// </summary>
        public virtual int Width
        {
            get
            {
                // With AutoSize on, the measured AutoSizeValue width is returned instead of the
                // field.
                if (!AutoSize)
                    return width;
                return AutoSizeValue.Width;
            }
            set
            {
                // With AutoSize on, the value is only stored, without layout, write-back or
                // events.
                if (!AutoSize)
                {
                    if (value != width)
                    {
                        // The horizontal delta is computed before the field is updated: a width
                        // going from 120 to 100 passes dx = -20.
                        UpdateLayout(value - width, 0);
                        width = value;
                        // Negative widths never reach WPF, and the write-back is skipped while
                        // Size_Changed is copying the WPF size in.
                        if (value >= 0 && !updatingControlSize)
                            SetControlWidth(value);
                        if (Dock != DockStyle.None)
                            Parent?.UpdateLayout();
                        OnResize(EventArgs.Empty);
                    }
                }
                else
                    width = value;
            }
        }

        /// <summary>
        /// Gets the distance, in pixels, between the left edge of the control and the right edge of its container's client area.
        /// </summary>
        [Browsable(false)]
        public int Right => Left + Width;

        /// <summary>
        /// Gets the distance, in pixels, between the top edge of the control and the bottom edge of its container's client area.
        /// </summary>
        [Browsable(false)]
        public int Bottom => Top + Height;

        /// <summary>
        /// Gets or sets the coordinates of the upper-left corner of the control.
        /// </summary>
        public Point Location
        {
            get { return new Point(Left, Top); }
            set
            {
                // Left and Top are assigned through their own setters, so a move along both axes
                // raises LocationChanged twice, and an unchanged coordinate raises nothing.
                Left = value.X;
                Top = value.Y;
            }
        }

        /// <summary>
        /// Gets or sets the size of control.
        /// </summary>
        public Size Size
        {
            get { return new Size(Width, Height); }
            set
            {
                // Width is applied before Height, each raising its own Resize when it changes, so
                // handlers of the first event still see the old height.
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>
        /// Gets or sets the position and size of control.
        /// </summary>
        [Browsable(false)]
        public Rectangle Bounds
        {
            get { return new Rectangle(Left, Top, Width, Height); }
            set
            {
                // Location is applied before Size, with the events each of those setters raises.
                Location = value.Location;
                Size = value.Size;
            }
        }

        /// <summary>
        /// Gets a <see cref="T:System.Drawing.Rectangle"></see> that represents the virtual display area of the control.
        /// </summary>
        [Browsable(false)]
        public virtual Rectangle DisplayRectangle => new Rectangle(0, 0, Width, Height);

        /// <summary>
        /// Gets the rectangle that represents the client area of the control.
        /// </summary>
        [Browsable(false)]
        public virtual Rectangle ClientRectangle => DisplayRectangle;

        /// <summary>
        /// Gets or sets the height and width of the client area of the control.
        /// </summary>
        [Browsable(false)]
        public virtual Size ClientSize
        {
            // The client area here is the whole control, with nothing subtracted for borders or
            // scroll bars.
            get { return Size; }
            set { Size = value; }
        }

        /// <summary>
        /// Kept in pixels exactly as given; only the WPF limits are converted.
        /// </summary>
        private Size minimumSize;

        /// <summary>
        /// Gets or sets the minimum size for the control.
        /// </summary>
        public Size MinimumSize
        {
            get { return minimumSize; }
            set
            {
                // WPF MinWidth and MinHeight take device-independent units: 150 pixels at DpiScale
                // 1.5 become 100.
                minimumSize = value;
                control.MinHeight = value.Height / DpiScale;
                control.MinWidth = value.Width / DpiScale;
            }
        }

        private Size maximumSize;

        /// <summary>
        /// Gets or sets the maximum size for the control.
        /// </summary>
        public Size MaximumSize
        {
            get { return maximumSize; }
            set
            {
                // Stored in pixels; the WPF limits get the value divided by DpiScale, so 300
                // pixels at 1.25 become 240 units.
                maximumSize = value;
                control.MaxHeight = value.Height / DpiScale;
                control.MaxWidth = value.Width / DpiScale;
            }
        }

        /// <summary>
        /// Gets the size of the control for single window.
        /// </summary>
        [Browsable(false)]
        public virtual Size PreferredSize => Size;

        /// <summary>
        /// Gets the height of the control for single window.
        /// </summary>
        [Browsable(false)]
        public int PreferredHeight => PreferredSize.Height;

        /// <summary>
        /// Gets the width of the control for single window.
        /// </summary>
        [Browsable(false)]
        public int PreferredWidth => PreferredSize.Width;

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        public virtual Color BackColor
        {
            get { return Helper.GetColor(control.Background); }
            set
            {
                // After the WPF brush is replaced, BackColorChanged is raised and the element
                // invalidated, because OnPaintBackground clears the paint buffer with BackColor.
                control.Background = Helper.GetBrush(value);
                OnBackColorChanged(EventArgs.Empty);
                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        public virtual Color ForeColor
        {
            get { return Helper.GetColor(control.Foreground); }
            set
            {
                // Only the WPF Foreground brush changes; no event is raised and no repaint is
                // requested.
                control.Foreground = Helper.GetBrush(value);
            }
        }

        /// <summary>
        /// Gets or sets the background image displayed in the control.
        /// </summary>
        public virtual Image BackgroundImage { get; set; }

        /// <summary>
        /// Gets or sets the background image layout as defined in the ImageLayout enumeration.
        /// </summary>
        public virtual ImageLayout BackgroundImageLayout { get; set; }

        /// <summary>
        /// Gets or sets the font of the text displayed by the control.
        /// </summary>
        public Font Font
        {
            get { return Helper.GetFont(control); }
            set
            {
                // A new font clears the cached AutoSizeValue, since the measured natural size
                // depends on it, and then raises FontChanged.
                Helper.SetFont(control, value);
                ResetAutoSizeValue();
                OnFontChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the border style of the control.
        /// </summary>
        public virtual BorderStyle BorderStyle
        {
            // Only the left border width is checked on read. On write, any value whose integer is
            // nonzero sets a border of 1 unit on all sides, so every style other than None reads
            // back as FixedSingle.
            get { return control.BorderThickness.Left != 0 ? BorderStyle.FixedSingle : BorderStyle.None; }
            set { control.BorderThickness = new System.Windows.Thickness((int)value != 0 ? 1d : 0d); }
        }

        /// <summary>
        /// Holds the Forms Cursor wrapper; the WPF cursor assigned to the element is taken from its
        /// cursor field.
        /// </summary>
        private Cursor cursor = Cursors.Default;
        /// <summary>
        /// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
        /// </summary>
        public Cursor Cursor
        {
            get { return cursor; }
            set
            {
                // The value must not be null, since its cursor field is read. Cursor.Current is
                // reset to null before the WPF cursor is assigned, and CursorChanged is raised on
                // every assignment, even of the same cursor.
                cursor = value;
                Forms.Cursor.Current = null;
                control.Cursor = value.cursor;
                OnCursorChanged(EventArgs.Empty);
            }
        }


        /// <summary>
        /// Backing field for Text; the setter clears the cached auto size so the next AutoSizeValue
        /// read measures again.
        /// </summary>
        private string text;

        /// <summary>
        /// Gets or sets the text associated with this control.
        /// </summary>
        public virtual string Text
        {
            get { return text; }
            set
            {
                bool changed = text != value;
                text = value;
                ResetAutoSizeValue();
                if (changed)
                    OnTextChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control can accept data that the user drags onto it.
        /// </summary>
        public bool AllowDrop
        {
            get { return control.AllowDrop; }
            set { control.AllowDrop = value; }
        }

        /// <summary>
        /// Gets or sets the tab order of the control within its container.
        /// </summary>
        public int TabIndex
        {
            // WPF uses int.MaxValue as the default TabIndex, so an index that was never set reads
            // as 0 here.
            get { return control.TabIndex == int.MaxValue ? 0 : control.TabIndex; }
            set { control.TabIndex = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can give the focus to this control using the TAB key.
        /// </summary>
        public bool TabStop
        {
            get { return control.IsTabStop; }
            set { control.IsTabStop = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether control's elements are aligned to support locales using right-to-left fonts.
        /// </summary>
        public RightToLeft RightToLeft
        {
            get
            {
                // A FlowDirection with no local value on this element is reported as Inherit, even
                // when WPF inherits a right-to-left direction from an ancestor.
                if (control.ReadLocalValue(System.Windows.FrameworkElement.FlowDirectionProperty) == System.Windows.DependencyProperty.UnsetValue)
                    return RightToLeft.Inherit;
                return control.FlowDirection == System.Windows.FlowDirection.LeftToRight ? RightToLeft.No : RightToLeft.Yes;
            }
            set
            {
                // Assigning the state the getter already reports raises nothing. Inherit clears
                // the local value instead of picking a direction.
                if (value != RightToLeft)
                {
                    if (value == RightToLeft.No)
                        control.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                    else if (value == RightToLeft.Yes)
                        control.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                    else
                        control.ClearValue(System.Windows.FrameworkElement.FlowDirectionProperty);

                    // Called after the WPF property changed, so the children copy the new state.
                    OnRightToLeftChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the ContextMenuStrip that is displayed when the user right clicks the control.
        /// </summary>
        public ContextMenuStrip ContextMenuStrip { get; set; }


        /// <summary>
        /// Gets or sets the accessible name of the control.
        /// </summary>
        public string AccessibleName { get; set; }

        /// <summary>
        /// Gets or sets the accessible role of the control, which specifies the type of user interface element of the control.
        /// </summary>
        public AccessibleRole AccessibleRole { get; set; }

        /// <summary>
        /// Gets or sets an arbitrary object that will be stored with this control.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Gets the window handle that the control is bound to.
        /// </summary>
        [Browsable(false)]
        public IntPtr Handle => IntPtr.Zero;

        /// <summary>
        /// Gets or sets the site of the control.
        /// </summary>
        [Browsable(false)]
        public virtual ISite Site { get; set; }

        /// <summary>
        /// Gets or sets the Input Method Editor (IME) mode supported by this control.
        /// </summary>
        public ImeMode ImeMode { get; set; }

        /// <summary>
        /// Gets the DPI value of the display device where the control is shown.
        /// </summary>
        [Browsable(false)]
        public int DeviceDpi
        {
            // Derived from the scale against 96: DpiScale 1.25 gives 120, and the cast truncates
            // any fraction.
            get { return (int)(DpiScale * 96f); }
        }

        /// <summary>
        /// Gets control's dpi scaling coefficient.
        /// </summary>
        [Browsable(false)]
        public double DpiScale
        {
            // Every conversion between pixels and device-independent units in this class
            // multiplies or divides by this value, read from Helper for the WPF element on each
            // access.
            get { return Helper.GetDpiScale(control); }
        }

        /// <summary>
        /// Scales a value by DpiScale in double precision: 10.5 at 1.5 gives 15.75.
        /// </summary>
        internal float ScaleByDpi(float value)
        {
            return (float)(value * DpiScale);
        }

        /// <summary>
        /// Integer variant that truncates: 15 at 1.25 gives 18.75, returned as 18.
        /// </summary>
        internal int ScaleByDpi(int value)
        {
            return (int)(value * DpiScale);
        }

        /// <summary>
        /// Gets a value indicating whether the object is disposed.
        /// </summary>
        [Browsable(false)]
        public bool IsDisposed => isDisposed;

        /// <summary>
        /// Gets a combination of modifier keys.
        /// </summary>
        /// <returns></returns>
        public static Keys ModifierKeys => Helper.GetKeyModifiers(Keyboard.Modifiers);

        #endregion

        #region Events
        /// <summary>
        /// Occurs when the control is entered.
        /// </summary>
        public event EventHandler GotFocus;

        /// <summary>
        /// Occurs when the control is entered.
        /// </summary>
        public event EventHandler Enter;

        /// <summary>
        /// Occurs when control lost the input focus.
        /// </summary>
        public event EventHandler LostFocus;

        /// <summary>
        /// Occurs when control lost the input focus.
        /// </summary>
        public event EventHandler Leave;

        /// <summary>
        /// Occurs when the mouse pointer is over the control and a mouse button is pressed.
        /// </summary>
        public event MouseEventHandler MouseDown;

        /// <summary>
        /// Occurs when the mouse pointer is above the control.
        /// </summary>
        public event MouseEventHandler MouseMove;

        /// <summary>
        /// Occurs when the mouse pointer is over the control and a mouse button is released.
        /// </summary>
        public event MouseEventHandler MouseUp;

        /// <summary>
        /// Occurs when the user is scrolling the mouse wheel.
        /// </summary>
        public event MouseEventHandler MouseWheel;

        /// <summary>
        /// Occurs when the mouse was in the border of control.
        /// </summary>
        public event EventHandler MouseEnter;

        /// <summary>
        /// Occurs when the mouse leaves the border of control.
        /// </summary>
        public event EventHandler MouseLeave;

        /// <summary>
        /// Occurs when the user hovers the mouse pointer over the control.
        /// </summary>
        public event EventHandler MouseHover;

        /// <summary>
        /// Occurs when the user clicks the control.
        /// </summary>
        public event EventHandler Click;

        /// <summary>
        /// Occurs when the user clicks the control with mouse.
        /// </summary>
        public event MouseEventHandler MouseClick;

        /// <summary>
        /// Occurs when the user double clicks the control with mouse.
        /// </summary>
        public event MouseEventHandler MouseDoubleClick;

        /// <summary>
        /// Occurs when the user double clicks the control.
        /// </summary>
        public event EventHandler DoubleClick;

        /// <summary>
        /// Occurs when the user drags the object into the control's boundaries.
        /// </summary>
        public event DragEventHandler DragEnter;

        /// <summary>
        /// Occurs when the dragged object leaves the control's boundaries.
        /// </summary>
        public event EventHandler DragLeave;

        /// <summary>
        /// Occurs when the dragged object is being moved over control's boundaries.
        /// </summary>
        public event DragEventHandler DragOver;

        /// <summary>
        /// Occurs when the drag-and-drop operation is completed.
        /// </summary>
        public event DragEventHandler DragDrop;

        /// <summary>
        /// Occurs when a key is pressed and the control has the focus.
        /// </summary>
        public event KeyEventHandler KeyDown;

        /// <summary>
        /// Occurs when a key is released and the control has the focus.
        /// </summary>
        public event KeyEventHandler KeyUp;

        /// <summary>
        /// Occurs when a character, space or backspace key is pressed and the control has the focus.
        /// </summary>
        public event KeyPressEventHandler KeyPress;

        /// <summary>
        /// Occurs prior to the KeyDown event.
        /// </summary>
        public event PreviewKeyDownEventHandler PreviewKeyDown;

        /// <summary>
        /// Occurs when the control needs to be repainted.
        /// </summary>
        public event PaintEventHandler Paint;

        /// <summary>
        /// Occurs when the control is moved.
        /// </summary>
        public event EventHandler LocationChanged;

        /// <summary>
        /// Occurs when the control is resized or its size changed.
        /// </summary>
        public event EventHandler SizeChanged;

        /// <summary>
        /// Occurs when the control is resized or its size changed.
        /// </summary>
        public event EventHandler Resize;

        /// <summary>
        /// Occurs when the <b>BackColor</b> property of control was changed.
        /// </summary>
        public event EventHandler BackColorChanged;

        /// <summary>
        /// Occurs when the <b>Cursor</b> property of control was changed.
        /// </summary>
        public event EventHandler CursorChanged;

        /// <summary>
        /// Occurs when the <b>Font</b> property of control was changed.
        /// </summary>
        public event EventHandler FontChanged;

        /// <summary>
        /// Occurs when the control is repainted.
        /// </summary>
        public event InvalidateEventHandler Invalidated;

        /// <summary>
        /// Occurs when the value of <b>RightToLeft</b> property is changed.
        /// </summary>
        public event EventHandler RightToLeftChanged;

        /// <summary>
        /// Occurs when the value of <b>Text</b> property is changed.
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// Occurs when the value of <b>Enabled</b> property is changed.
        /// </summary>
        public event EventHandler EnabledChanged;

        /// <summary>
        /// Occurs when the value of <b>Visible</b> property is changed.
        /// </summary>
        public event EventHandler VisibleChanged;

        /// <summary>
        /// Occurs when a new control is added to the <b>Controls</b> collection.
        /// </summary>
        public event ControlEventHandler ControlAdded;

        /// <summary>
        /// Occurs when a control is removed from the <b>Controls</b> collection.
        /// </summary>
        public event ControlEventHandler ControlRemoved;

        /// <summary>
        /// Occurs when the control is disposed.
        /// </summary>
        public event EventHandler Disposed;
        #endregion

        #region Private Methods
        /// <summary>
        /// Installs the WPF handlers, called once from SetControl for the element it receives, and
        /// routes each to the matching virtual On... method so subclasses override those rather
        /// than subscribe to WPF. Mouse, key and drag arguments are converted through Helper, and
        /// the mouse button and move handlers mark the WPF event handled so it stops bubbling to
        /// WPF ancestors.
        /// </summary>
        private void WireEvents()
        {
            control.SizeChanged += Size_Changed;
            // Both enable and visibility changes request a repaint; DoPaint draws nothing while
            // the element is not visible, so a newly shown control needs a fresh render.
            control.IsEnabledChanged += (sender, e) =>
            {
                OnEnabledChanged(EventArgs.Empty);
                Refresh();
            };
            control.IsVisibleChanged += (sender, e) =>
            {
                OnVisibleChanged(EventArgs.Empty);
                Refresh();
            };
            // GotKeyboardFocus bubbles in WPF, so this also runs when a descendant element takes
            // keyboard focus; OnGotFocus raises both GotFocus and Enter.
            control.GotKeyboardFocus += (sender, e) => OnGotFocus(e);
            control.LostFocus += (sender, e) => OnLostFocus(e);
            // MouseHover is raised once per entry, when the mouse has rested inside for the hover
            // time: moves restart the wait, and a button press or leaving ends it.
            var hoverTimer = new System.Windows.Threading.DispatcherTimer { Interval = SystemParameters.MouseHoverTime };
            hoverTimer.Tick += (sender, e) =>
            {
                hoverTimer.Stop();
                OnMouseHover(EventArgs.Empty);
            };
            control.MouseDown += (sender, e) =>
            {
                hoverTimer.Stop();
                // Capturing the mouse keeps MouseMove and MouseUp coming to this element while the
                // button is held outside its bounds; the MouseUp handler releases it.
                control.CaptureMouse();
                e.Handled = true;
                MouseEventArgs args = Helper.GetMouseEventArgs(control, e);
                OnMouseDown(args);
                // Focus is taken after the MouseDown handlers have run, and only when SetStyle
                // left Focusable on.
                if (control.Focusable)
                    control.Focus();
                // WPF ClickCount counts presses within the double-click interval: the second press
                // sets the flag for MouseUp, and only the first raises MouseClick, on press rather
                // than on release. A third quick press, with ClickCount 3, raises neither.
                if (e.ClickCount == 2)
                    isMouseDblClicked = true;
                if (e.ClickCount == 1)
                    OnMouseClick(args);
            };
            control.MouseMove += (sender, e) =>
            {
                if (hoverTimer.IsEnabled)
                {
                    hoverTimer.Stop();
                    hoverTimer.Start();
                }
                e.Handled = true;
                OnMouseMove(Helper.GetMouseEventArgs(control, e));
            };
            control.MouseUp += (sender, e) =>
            {
                e.Handled = true;
                MouseEventArgs args = Helper.GetMouseEventArgs(control, e);
                // A pending double click is reported before MouseUp and then cleared, so it fires
                // once per second press.
                if (isMouseDblClicked)
                {
                    OnMouseDoubleClick(args);
                    OnDoubleClick(EventArgs.Empty);
                    isMouseDblClicked = false;
                }
                OnMouseUp(args);
                control.ReleaseMouseCapture();
                // After capture is released, a MouseMove with no buttons at the release point is
                // raised, so move handlers see the button-free state without waiting for the
                // pointer to move.
                OnMouseMove(new MouseEventArgs(Forms.MouseButtons.None, 0, args.X, args.Y, 0));
                // Releasing the right button shows the ContextMenuStrip at the release point
                // through OnContextMenu.
                if (e.ChangedButton == System.Windows.Input.MouseButton.Right)
                    OnContextMenu(args);
            };
            // Click comes from the separate WPF MouseLeftButtonUp event, so only the left button
            // produces Click, while MouseClick above is raised for any button on its first press.
            control.MouseLeftButtonUp += (sender, e) => OnClick(e);
            control.MouseWheel += (sender, e) => OnMouseWheel(Helper.GetMouseEventArgs(control, e));
            control.MouseEnter += (sender, e) =>
            {
                hoverTimer.Start();
                OnMouseEnter(e);
            };
            control.MouseLeave += (sender, e) =>
            {
                hoverTimer.Stop();
                OnMouseLeave(e);
            };
            control.DragEnter += (sender, e) => OnDragEnter(Helper.GetDragEventArgs(control, e));
            control.DragLeave += (sender, e) => OnDragLeave(Helper.GetDragEventArgs(control, e));
            control.DragOver += (sender, e) =>
            {
                DragEventArgs args = Helper.GetDragEventArgs(control, e);
                // Effect starts at None, so DragOver handlers must set it for a drop to be
                // accepted; the result is cast back to the WPF DragDropEffects, whose flag values
                // match the Forms enum.
                args.Effect = DragDropEffects.None;
                OnDragOver(args);
                e.Effects = (System.Windows.DragDropEffects)args.Effect;
                e.Handled = true;
            };
            control.Drop += (sender, e) => OnDragDrop(Helper.GetDragEventArgs(control, e));
            control.KeyDown += (sender, e) =>
            {
                // Key events bubbling from a TextBox whose Tag holds another object, such as
                // another wrapper (SetControl stores each wrapper in its element's Tag), are left
                // alone here; a TextBox with no Tag or with this control in its Tag is processed.
                if (e.OriginalSource is System.Windows.Controls.TextBox txt && txt.Tag != null && txt.Tag != this)
                    return;
                KeyEventArgs args = Helper.GetKeyEventArgs(e);
                OnKeyDown(args);
                // A key for which IsInputKey returns true is marked handled even if no KeyDown
                // handler did, so the WPF event stops with Handled set.
                if (IsInputKey(args.KeyData))
                    args.Handled = true;
                e.Handled = args.Handled;
            };
            control.KeyUp += (sender, e) =>
            {
                KeyEventArgs args = Helper.GetKeyEventArgs(e);
                OnKeyUp(args);
                e.Handled = args.Handled;
            };
            control.PreviewKeyDown += (sender, e) =>
            {
                KeyEventArgs args = Helper.GetKeyEventArgs(e);
                // The WPF event tunnels through every ancestor wrapper; only the wrapper nearest
                // the focused element raises PreviewKeyDown.
                var focused = e.OriginalSource as DependencyObject;
                while (focused != null && !(focused is FrameworkElement fe && fe.Tag is Control))
                    focused = focused is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(focused) : LogicalTreeHelper.GetParent(focused);
                if ((focused as FrameworkElement)?.Tag == this)
                    OnPreviewKeyDown(new PreviewKeyDownEventArgs(args.KeyData));
                // ProcessDialogKey runs in the tunnelling preview phase; when it returns true the
                // key is marked handled, and WPF then skips the KeyDown handler above, which does
                // not listen for handled events.
                if (ProcessDialogKey(args.KeyData))
                    e.Handled = true;
            };
            control.PreviewTextInput += (sender, e) =>
            {
                // CanPreviewTextInput ensures Text is not empty here, so Text[0] exists, and only
                // the first character of a longer input string becomes a KeyPress.
                if (CanPreviewTextInput(sender, e))
                {
                    KeyPressEventArgs args = new KeyPressEventArgs(e.Text[0]);
                    OnKeyPress(args);
                    e.Handled = args.Handled;
                }
            };
        }

        /// <summary>
        /// Shows the strip at a point in this control's pixel coordinates; nothing happens when no
        /// strip is assigned.
        /// </summary>
        private void OnContextMenu(MouseEventArgs e)
        {
            if (ContextMenuStrip != null)
                ContextMenuStrip.Show(this, e.Location);
        }

        /// <summary>
        /// Determines whether we can process PreviewTextInput event.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">PreviewTextInput event args.</param>
        /// <returns>true if event can be processed, else false.</returns>
        protected virtual bool CanPreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // The base rule only rejects null or empty text, which also keeps the Text[0] read in
            // WireEvents from failing; overrides can narrow it further.
            return !String.IsNullOrEmpty(e.Text);
        }

        /// <summary>
        /// Override this method to treat Left property changing.
        /// </summary>
        /// <param name="value">new property value.</param>
        protected virtual void SetControlLeft(int value)
        {
            // Only the left Margin changes, converted from pixels to units: 100 at DpiScale 1.25
            // becomes 80.
            control.Margin = new System.Windows.Thickness(value / DpiScale, control.Margin.Top, control.Margin.Right,
                control.Margin.Bottom);
        }

        /// <summary>
        /// Override this method to treat Top property changing.
        /// </summary>
        /// <param name="value">new property value.</param>
        protected virtual void SetControlTop(int value)
        {
            // Only the top Margin changes; the other three sides are copied from the current
            // Margin.
            control.Margin = new System.Windows.Thickness(control.Margin.Left, value / DpiScale, control.Margin.Right,
                control.Margin.Bottom);
        }

        /// <summary>
        /// Override this method to treat Width property changing.
        /// </summary>
        /// <param name="value">new property value.</param>
        protected virtual void SetControlWidth(int value)
        {
            // Pixels to device-independent units: 300 at 1.5 becomes 200. An explicit Width
            // replaces any NaN that AutoSizeValue may have set.
            control.Width = value / DpiScale;
        }

        /// <summary>
        /// Override this method to treat Height property changing.
        /// </summary>
        /// <param name="value">new property value.</param>
        protected virtual void SetControlHeight(int value)
        {
            // Pixels to units as for width: 90 at 1.5 becomes 60.
            control.Height = value / DpiScale;
        }

        /// <summary>
        /// Sets parent to the control.
        /// </summary>
        /// <param name="parent">parent control.</param>
        protected virtual void SetParent(Control parent)
        {
            // Only assigns the field. ControlCollection calls it after its list and the owner
            // hooks have been updated, so overrides see the new parent with the collection already
            // changed.
            this.parent = parent;
        }

        /// <summary>
        /// Gets control's desired size.
        /// </summary>
        /// <returns>control's desired size.</returns>
        protected internal virtual SizeF GetControlDesiredSize()
        {
            // DesiredSize includes the WPF Margin, which here holds the position, so the left and
            // top margins are subtracted: desired 180 by 40 with margin left 100 and top 10 gives
            // 80 by 30. A zero desired width or height yields SizeF.Empty.
            if (control.DesiredSize.Width == 0 || control.DesiredSize.Height == 0)
                return SizeF.Empty;
            return new SizeF((float)(control.DesiredSize.Width - control.Margin.Left), (float)(control.DesiredSize.Height - control.Margin.Top));
        }

        /// <summary>
        /// Occurs when control size is changed.
        /// </summary>
        /// <param name="sender">event sender.</param>
        /// <param name="e">event args.</param>
        protected internal void Size_Changed(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // While the flag is set, the Width and Height setters skip SetControlWidth and
            // SetControlHeight but still queue layout and raise Resize. The WPF size is converted
            // with a truncating cast: 200.7 units at 1.5 give 301 pixels.
            updatingControlSize = true;
            if (e.WidthChanged)
                Width = (int)(e.NewSize.Width * DpiScale);
            if (e.HeightChanged)
                Height = (int)(e.NewSize.Height * DpiScale);
            updatingControlSize = false;
        }
        #endregion  

        #region Protected Methods
        /// <summary>
        /// Raises the public event, measures again with a hard reset when AutoSize is on, and
        /// copies the new state to each direct child. A child whose state changes runs its own
        /// setter and so recurses into its children, and OnParentRightToLeftChanged is called for
        /// every child either way.
        /// </summary>
        private void OnRightToLeftChanged()
        {
            OnRightToLeftChanged(EventArgs.Empty);
            ResetAutoSizeValue(AutoSize);

            foreach (Control c in Controls)
            {
                c.RightToLeft = RightToLeft;
                c.OnParentRightToLeftChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the developer is in design mode.
        /// </summary>
        protected bool DesignMode => false;

        /// <summary>
        /// Natural size for AutoSize controls, measured on first read and cached in autoSizeValue
        /// until ResetAutoSizeValue clears it.
        /// </summary>
        internal Size AutoSizeValue
        {
            get
            {
                if (autoSizeValue.IsEmpty)
                {
                    // Clearing Width and Height to NaN lets WPF size the element to its content,
                    // and measuring against infinity gives its natural size; any explicit WPF size
                    // the element had is dropped.
                    control.Width = Double.NaN;
                    control.Height = Double.NaN;
                    control.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
                    SizeF size = GetControlDesiredSize();
                    // Converted to pixels with rounding: a desired 80 by 20 units at DpiScale 1.25
                    // gives 100 by 25. A result of 0 by 0 equals Size.Empty, so such a control is
                    // measured again on every read.
                    autoSizeValue.Width = (int)Math.Round(size.Width * DpiScale);
                    autoSizeValue.Height = (int)Math.Round(size.Height * DpiScale);
                }
                return autoSizeValue;
            }
        }

        private Size autoSizeValue = Size.Empty;                

        internal void ResetAutoSizeValue(bool hardReset = false)
        {
            // A hard reset also runs a WPF Measure against a 10000 by 10000 bound before the cache
            // is cleared.
            if (hardReset)
                control.Measure(new System.Windows.Size(10000, 10000));
            autoSizeValue = Size.Empty;
        }

        /// <summary>
        /// Gets control's default size.
        /// </summary>
        protected virtual Size DefaultSize => Size;

        /// <summary>
        /// Hooks that ControlCollection calls after changing its list; the base class does nothing
        /// in them.
        /// </summary>
        internal virtual void AddChild(Control child)
        {
        }

        internal virtual void RemoveChild(Control child)
        {
        }

        internal virtual void SetChildIndex(Control child, int index)
        {
        }

        /// <summary>
        /// Let ControlCollection raise the owner's protected OnControlAdded and OnControlRemoved.
        /// </summary>
        internal void DoControlAdded(Control c)
        {
            OnControlAdded(new ControlEventArgs(c));
        }

        internal void DoControlRemoved(Control c)
        {
            OnControlRemoved(new ControlEventArgs(c));
        }

        /// <summary>
        /// Passes a pixel size delta to the LayoutEngine; the Width and Height setters call it
        /// before updating their fields.
        /// </summary>
        internal void UpdateLayout(int dx, int dy)
        {
            LayoutEngine.AddTransaction(dx, dy);
        }

        /// <summary>
        /// Requests a layout transaction without a delta, used when docking, visibility or the
        /// child list changes.
        /// </summary>
        internal void UpdateLayout()
        {
            LayoutEngine.AddTransaction();
        }

        /// <summary>
        /// Calls the virtual OnLayout with empty LayoutEventArgs; Scale and AfterDpiChange call it
        /// after resuming layout.
        /// </summary>
        internal void OnLayout()
        {
            OnLayout(new LayoutEventArgs(null, ""));
        }

        /// <summary>
        /// Drawing is skipped when Padding is empty and any direct child has Dock set to Fill; with
        /// nonzero padding, painting always happens.
        /// </summary>
        private bool IsPaintingRequired()
        {
            if (Padding == Padding.Empty)
            {
                foreach (Control ctl in Controls)
                {
                    if (ctl.Dock == DockStyle.Fill)
                        return false;
                }
            }
            return true;
        }

        internal void DoPaint(System.Windows.Media.DrawingContext drawingContext)
        {
            // Nothing is drawn for a zero or negative size or when WPF reports the element as not
            // visible, which also keeps zero dimensions away from the WriteableBitmap constructor.
            if (Width <= 0 || Height <= 0 || !control.IsVisible)
                return;

            if (!IsPaintingRequired())
                return;

            // isPainting stays true through OnPaintBackground and OnPaint, so Refresh calls made
            // from there are ignored; it is reset after the try, including after the fallback
            // drawing runs.
            isPainting = true;
            try
            {
                // The GDI+ Bitmap is built over the WriteableBitmap's BackBuffer and stride, so
                // System.Drawing writes go straight into the WPF pixels; Bgra32 and
                // Format32bppArgb share the same byte order. Both are recreated only when the
                // pixel size changes, and the old Bitmap is disposed after the new WriteableBitmap
                // exists.
                if (bitmapBuffer == null || bitmapBuffer.Width != Width || bitmapBuffer.Height != Height)
                {
                    writeableBitmap = new System.Windows.Media.Imaging.WriteableBitmap(Width, Height, Helper.ScreenDpi, Helper.ScreenDpi, System.Windows.Media.PixelFormats.Bgra32, null);
                    bitmapBuffer?.Dispose();
                    bitmapBuffer = new Bitmap(Width, Height, writeableBitmap.BackBufferStride, PixelFormat.Format32bppArgb, writeableBitmap.BackBuffer);
                }

                // Lock must surround every write to the back buffer; AddDirtyRect then marks the
                // whole area as changed before Unlock hands it back to WPF. Unlock runs even when a
                // handler throws.
                writeableBitmap.Lock();
                try
                {
                    using (Graphics graphics = Graphics.FromImage(bitmapBuffer))
                    {
                        // Handlers get a clip rectangle covering the whole buffer from origin 0,0, in
                        // pixels.
                        PaintEventArgs args = new PaintEventArgs(graphics, new Rectangle { Width = bitmapBuffer.Width, Height = bitmapBuffer.Height });
                        OnPaintBackground(args);
                        OnPaint(args);
                    }

                    writeableBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, Width, Height));
                }
                finally
                {
                    writeableBitmap.Unlock();
                }

                // For right-to-left flow the image is mirrored: x maps to Width / DpiScale - x, so
                // the leftmost buffer column lands on the right edge.
                if (control.FlowDirection == System.Windows.FlowDirection.RightToLeft)
                    drawingContext.PushTransform(new System.Windows.Media.MatrixTransform(-1, 0, 0, 1, Width / DpiScale, 0));

                // The bitmap is created at Helper.ScreenDpi and drawn Width / DpiScale units wide,
                // so 300 pixels at 1.5 fill 200 units and one buffer pixel covers one device pixel
                // when DpiScale matches the screen.
                drawingContext.DrawImage(writeableBitmap, new System.Windows.Rect { Width = Width / DpiScale, Height = Height / DpiScale });
            }
            catch
            {
                // Any exception during painting is caught, and the area is drawn white with two
                // red diagonals from corner to corner instead of the control's content.
                drawingContext.DrawRectangle(System.Windows.Media.Brushes.White, null, new System.Windows.Rect { Width = Width, Height = Height });
                drawingContext.DrawLine(new System.Windows.Media.Pen(System.Windows.Media.Brushes.Red, 1), new System.Windows.Point(), new System.Windows.Point
                {
                    X = Width,
                    Y = Height
                });
                drawingContext.DrawLine(new System.Windows.Media.Pen(System.Windows.Media.Brushes.Red, 1), new System.Windows.Point { X = Width }, new System.Windows.Point
                {
                    Y = Height
                });
            }
            isPainting = false;
        }

        /// <summary>
        /// Paints a background for control.
        /// </summary>
        /// <param name="e">paint event arguments</param>
        protected virtual void OnPaintBackground(PaintEventArgs e)
        {
            Color bkColor = BackColor;
            // A Transparent BackColor, or the SupportsTransparentBackColor style whatever the
            // colour, takes the colour of the nearest ancestor whose BackColor is not Transparent;
            // with no such ancestor, the control's own colour is used. For example, a Transparent
            // control in a Transparent panel on a White parent clears with White.
            if (bkColor == Color.Transparent || (controlStyle & ControlStyles.SupportsTransparentBackColor) != 0)
            {
                Control parent = Parent;
                while (parent != null)
                {
                    if (parent.BackColor != Color.Transparent)
                    {
                        bkColor = parent.BackColor;
                        break;
                    }
                    parent = parent.Parent;
                }
            }
            e.Graphics.Clear(bkColor);
        }

        /// <summary>
        /// Invokes Paint event handler.
        /// </summary>
        /// <param name="e">paint event arguments</param>
        protected virtual void OnPaint(PaintEventArgs e)
        {
            // Runs after OnPaintBackground inside DoPaint, with a Graphics that writes into the
            // shared pixel buffer.
            Paint?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes GotFocus event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnGotFocus(EventArgs e)
        {
            // GotFocus is raised before Enter, both with the same arguments.
            GotFocus?.Invoke(this, e);
            Enter?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes LostFocus event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnLostFocus(EventArgs e)
        {
            // LostFocus is raised before Leave, both with the same arguments.
            LostFocus?.Invoke(this, e);
            Leave?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes MouseDown event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnMouseDown(MouseEventArgs e)
        {
            MouseDown?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes MouseMove event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnMouseMove(MouseEventArgs e)
        {
            MouseMove?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes MouseUp event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnMouseUp(MouseEventArgs e)
        {
            MouseUp?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes MouseWheel event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnMouseWheel(MouseEventArgs e)
        {
            MouseWheel?.Invoke(this, e);
        }

        /// <summary>
        /// Handles horizontal mouse wheel scrolling.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnMouseHWheel(MouseEventArgs e)
        {
        }

        /// <summary>
        /// Invokes MouseEnter event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnMouseEnter(EventArgs e)
        {
            MouseEnter?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes MouseLeave event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnMouseLeave(EventArgs e)
        {
            MouseLeave?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes MouseHover event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnMouseHover(EventArgs e)
        {
            MouseHover?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes Click event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnClick(EventArgs e)
        {
            Click?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes DoubleClick event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnDoubleClick(EventArgs e)
        {
            DoubleClick?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes MouseClick event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnMouseClick(MouseEventArgs e)
        {
            MouseClick?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes MouseDoubleClick event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnMouseDoubleClick(MouseEventArgs e)
        {
            MouseDoubleClick?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes DragEnter event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnDragEnter(DragEventArgs e)
        {
            DragEnter?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes DragLeave event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnDragLeave(EventArgs e)
        {
            DragLeave?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes DragOver event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnDragOver(DragEventArgs e)
        {
            DragOver?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes DragDrop event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnDragDrop(DragEventArgs e)
        {
            DragDrop?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes KeyDown event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnKeyDown(KeyEventArgs e)
        {
            KeyDown?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes KeyUp event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnKeyUp(KeyEventArgs e)
        {
            KeyUp?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes KeyPress event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnKeyPress(KeyPressEventArgs e)
        {
            KeyPress?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes PreviewKeyDown event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            PreviewKeyDown?.Invoke(this, e);
        }

        /// <summary>
        /// Does layouting.
        /// </summary>
        protected virtual void OnLayout(LayoutEventArgs e)
        {
        }

        /// <summary>
        /// Invokes Resize event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnResize(EventArgs e)
        {
            // SizeChanged is raised before Resize; an override of OnResize that skips the base
            // call suppresses both.
            OnSizeChanged(e);
            Resize?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes LocationChanged event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnLocationChanged(EventArgs e)
        {
            LocationChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes SizeChanged event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnSizeChanged(EventArgs e)
        {
            SizeChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes Invalidated event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnInvalidated(InvalidateEventArgs e)
        {
            Invalidated?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes BackColorChanged event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnBackColorChanged(EventArgs e)
        {
            BackColorChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Invokes SystemColorsChanged event handler.
        /// </summary>
        /// <param name="e">event arguments.</param>
        protected virtual void OnSystemColorsChanged(EventArgs e)
        {
            // do nothing
        }

        /// <summary>
        /// Occurs when the value of the Cursor property changes.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCursorChanged(EventArgs e)
        {
            CursorChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the value of the Font property changes.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnFontChanged(EventArgs e)
        {
            FontChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the value of the RightToLeft property changes.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnRightToLeftChanged(EventArgs e)
        {
            RightToLeftChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when control's parent changes right-to-left property.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnParentRightToLeftChanged(EventArgs e)
        {
        }

        /// <summary>
        /// Occurs when the value of the Text property changes.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTextChanged(EventArgs e)
        {
            TextChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the value of Enabled property changes.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnEnabledChanged(EventArgs e)
        {
            EnabledChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the value of the Visible property changes.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnVisibleChanged(EventArgs e)
        {
            VisibleChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when a new child control is added.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnControlAdded(ControlEventArgs e)
        {
            ControlAdded?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when a child control is removed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnControlRemoved(ControlEventArgs e)
        {
            ControlRemoved?.Invoke(this, e);
        }

        /// <summary>
        /// Gets a service.
        /// </summary>
        protected virtual object GetService(object service)
        {
            return null;
        }

        /// <summary>
        /// Gets a service.
        /// </summary>
        protected virtual object GetService(Type serviceType)
        {
            return null;
        }

        /// <summary>
        /// Sets a specified ControlStyles flag to either true or false.
        /// </summary>
        protected void SetStyle(ControlStyles flag, bool value)
        {
            // Sets or clears the given bits, then recomputes WPF Focusable from Selectable on
            // every call: after SetStyle(ControlStyles.Selectable, false) the element is not
            // focusable, and later calls for other flags keep it that way.
            controlStyle = value ? controlStyle | flag : controlStyle & ~flag;
            control.Focusable = (controlStyle & ControlStyles.Selectable) != 0;
        }

        /// <summary>
        /// This method is called by the .NET Framework when you scale a control or the whole form.
        /// </summary>
        /// <param name="dx">scaling factor for the x axis.</param>
        /// <param name="dy">scaling factor for the y axis.</param> 
        protected virtual void ScaleCore(float dx, float dy)
        {
            // Windows keep their position; other controls scale their location with truncation, so
            // (10, 21) by 1.5 becomes (15, 31).
            if (!(control is System.Windows.Window))
                Location = new System.Drawing.Point((int)(Location.X * dx), (int)(Location.Y * dy));
            // AutoSize controls keep their measured size; others scale ClientSize, which is the
            // same as Size here.
            if (!AutoSize)
                ClientSize = new Size((int)(ClientSize.Width * dx), (int)(ClientSize.Height * dy));
        }

        /// <summary>
        /// This member overrides Control.IsInputKey(Keys keyData).
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected virtual bool IsInputKey(Forms.Keys keyData)
        {
            // Keys for which this returns true are marked handled after KeyDown in WireEvents.
            return false;
        }

        /// <summary>
        /// This member overrides Control.ProcessDialogKey(Keys keyData).
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected virtual bool ProcessDialogKey(Forms.Keys keyData)
        {
            // Called from the WPF PreviewKeyDown handler; returning true marks the key handled
            // there, before KeyDown.
            return false;
        }

        /// <summary>
        /// Sets internal WPF control.
        /// </summary>
        /// <param name="control">WPF control.</param>
        protected void SetControl(System.Windows.Controls.Control control)
        {
            // The order matters: Tag must hold the wrapper before events arrive, since the KeyDown
            // filter and FindForm read Tag; Left and Top alignment turns Margin into the offset
            // that Left and Top use; Controls is replaced by a new empty collection, so a second
            // call leaves previous children out of it; WireEvents attaches handlers to this
            // element only.
            this.control = control;
            control.Tag = this;
            control.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            control.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            Controls = new ControlCollection(this);
            WireEvents();
            // AllowDrop starts false on each element passed in.
            AllowDrop = false;
        }

        /// <summary>
        /// Troubleshoots the object disposing.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Called with false from the finalizer, in which case nothing is done.
            if (!disposing)
                return;
            // Removing from the parent first raises the parent's ControlRemoved and queues its
            // layout if this control is docked.
            if (parent != null)
                parent.Controls.Remove(this);

            for (int i = 0; i < Controls.Count; i++)
            {
                Control child = Controls[i];
                // Clearing the child's parent field before its Dispose keeps the child from
                // removing itself from this collection, so the loop indexes stay valid; the
                // children remain listed in Controls afterwards.
                child.parent = null;
                child.Dispose();
            }
            isDisposed = true;

            // Only the GDI+ Bitmap is disposed; the WriteableBitmap it wraps is left to WPF.
            // Disposed is raised last, after IsDisposed already reads true.
            bitmapBuffer?.Dispose();
            bitmapBuffer = null;
            Disposed?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            // GC.SuppressFinalize is not called, so the finalizer still runs later, calling
            // Dispose(false), which does nothing.
            Dispose(true);
        }

        public void DoMouseHWheel(int delta)
        {
            // The sign is inverted and placed in Delta of a MouseEventArgs at 0,0 with no button:
            // 120 becomes -120.
            OnMouseHWheel(new MouseEventArgs(Forms.MouseButtons.None, 0, 0, 0, -delta));
        }

        public void DoMouseHWheel(IntPtr wParam)
        {
            // The delta is taken as NativeMethods.HIWORD of wParam and handed to the int overload.
            DoMouseHWheel(NativeMethods.HIWORD(wParam));
        }

        /// <summary>
        /// Begins a drag-and-drop operation.
        /// </summary>
        /// <param name="data">The data to drag.</param>
        /// <param name="allowedEffects">One of <b>DragDropEffects</b> values.</param>
        public void DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            // WPF's DoDragDrop returns only when the drag operation ends; the Forms effects are
            // cast to the WPF flags, whose values match.
            System.Windows.DragDrop.DoDragDrop(control, data, (System.Windows.DragDropEffects)allowedEffects);
        }

        /// <summary>
        /// Determines point relative to the control.
        /// </summary>
        /// <param name="pos">screen coordiates of the point.</param>
        /// <returns>point relative to the control.</returns>
        public Point PointToClient(Point pos)
        {
            return pos;
        }

        /// <summary>
        /// This method is triggered by .NET automatic scaling logic when this control or form is scaled.
        /// </summary>
        /// <param name="dx">scaling factor for the x axis.</param>
        /// <param name="dy">scaling factor for the y axis.</param> 
        public void Scale(float dx, float dy)
        {
            // A factor of exactly 1 on both axes returns before any layout, measure or child
            // scaling.
            if (dx == 1.0f && dy == 1.0f)
                return;
            // Layout is suspended while this control scales itself and then each child recurses
            // the same way; ResumeLayout(false) also requests a layout pass, and OnLayout follows.
            SuspendLayout();
            ScaleCore(dx, dy);
            ResetAutoSizeValue();
            for (int i = 0; i < Controls.Count; i++)
            {
                Controls[i].Scale(dx, dy);
            }
            ResumeLayout(false);
            OnLayout();
        }

        /// <summary>
        /// Visits the given control first and then its descendants depth first, in collection
        /// order.
        /// </summary>
        private void EnumControls(Control control, Action<Control> action)
        {
            action(control);
            foreach (Control child in control.Controls)
            {
                EnumControls(child, action);
            }
        }

        /// <summary>
        /// This method is triggered by .NET automatic scaling logic when control is created at run-time with a font other than that used by the parent control.
        /// </summary>
        /// <param name="scale">scaling factor for the x axis.</param>
        public void Scale(SizeF scale)
        {
            float sc;
            bool layoutComplete;

            // When DeviceDpi differs from Helper.ScreenDpi, the screen factor is applied first:
            // ScreenDpi 144 gives sc = 1.5 and a call to Scale(1.5, 1.5).
            if (DeviceDpi != Helper.ScreenDpi)
            {
                sc = Helper.ScreenDpi / 96f;
                Scale(sc, sc);

                // The remaining factor is scale.Width divided by that: a requested 3.0 leaves 2.0,
                // applied to the width and height fields directly, with no setters or events. Only
                // scale.Width is used in this branch, for both axes.
                sc = scale.Width / sc;
                width = (int)(width * sc);
                height = (int)(height * sc);

                int saveWidth = width;
                int saveHeight = height;
                layoutComplete = false;

                // Layout is suspended across the whole subtree until the queued delegate resumes
                // each control.
                EnumControls(this, c => c.SuspendLayout());

                // The delegate runs at Render priority on the dispatcher. Assigning the saved size
                // changes something only if the fields moved away from it in the meantime, for
                // example through Size_Changed, since the setters ignore equal values. Each
                // ContainerControl then scales its internals by the same factor before its layout
                // resumes and it is refreshed.
                control.Dispatcher.InvokeAsync(() =>
                {
                    Size = new Size(saveWidth, saveHeight);

                    EnumControls(this, c =>
                    {
                        if (c is ContainerControl containerControl)
                            containerControl.ScaleInternals(sc, sc);
                        c.ResumeLayout(false);
                        c.Refresh();
                    });

                    layoutComplete = true;
                }, System.Windows.Threading.DispatcherPriority.Render);

                // Messages are pumped with Application.DoEvents until the delegate has run, so
                // this call returns only after the deferred work has finished.
                while (!layoutComplete)
                    Application.DoEvents();
                return;
            }

            // With matching DPI, the two factors go straight to Scale(dx, dy).
            Scale(scale.Width, scale.Height);
        }

        internal void BeforeDpiChange()
        {
            // Pairs with AfterDpiChange, which resumes the layout suspended here.
            SuspendLayout();
        }

        internal virtual void AfterDpiChange(float rescale)
        {
            // An explicit WPF Width is converted back to pixels, and with NaN (auto size) the
            // rendered ActualWidth is used: 200 units at the new DpiScale 1.5 give 300 pixels. The
            // fields are written directly, so no Resize is raised.
            if (!double.IsNaN(control.Width))
                width = (int)(control.Width * DpiScale);
            else
                width = (int)(control.ActualWidth * DpiScale);

            // Height is rebuilt the same way, from the explicit WPF Height or from ActualHeight
            // when it is NaN.
            if (!double.IsNaN(control.Height))
                height = (int)(control.Height * DpiScale);
            else
                height = (int)(control.ActualHeight * DpiScale);

            // The cached auto size is dropped, since it was measured at the old scale, before
            // layout resumes.
            ResetAutoSizeValue();
            ResumeLayout(false);
            OnLayout();
        }
        /// <summary>
        /// This method is triggered by .NET automatic DPI-scaling logic when control is created at run-time.
        /// </summary>
        /// <param name="left">new left of control.</param>
        /// <param name="top">new top of control.</param>
        /// <param name="width">new width of control.</param>
        /// <param name="height">new height of control.</param>
        public void SetBounds(int left, int top, int width, int height)
        {
            // Goes through Bounds, so location and then size are applied, each with its change
            // events.
            Bounds = new Rectangle(left, top, width, height);
        }

        /// <summary>
        /// Sets input focus to the control.
        /// </summary>
        public void Focus()
        {
            // WPF Focus returns false and does nothing when the element is not focusable, for
            // example after SetStyle cleared Selectable; that result is discarded.
            control.Focus();
        }

        /// <summary>
        /// Displays the control to the user.
        /// </summary>
        public void Show()
        {
            // Goes through the Visible setter, which also relayouts the parent of a docked
            // control.
            Visible = true;
        }

        /// <summary>
        /// Hides the control from the user.
        /// </summary>
        public void Hide()
        {
            // Sets Visibility.Hidden through the Visible setter, so the element keeps its layout
            // space.
            Visible = false;
        }

        /// <summary>
        /// Brings the control to the front of the z-order.
        /// </summary>
        public void BringToFront()
        {
            // Index 0 of the parent's collection counts as the front; SetChildIndex also runs the
            // parent's reorder hooks and queues layout for docked controls.
            Parent?.Controls.SetChildIndex(this, 0);
        }

        /// <summary>
        /// Sends the control to the back of the z-order.
        /// </summary>
        public void SendToBack()
        {
            // The last index of the parent's collection counts as the back.
            Parent?.Controls.SetChildIndex(this, Parent.Controls.Count - 1);
        }

        /// <summary>
        /// Activates the control.
        /// </summary>
        public virtual void Select()
        {
        }

        /// <summary>
        /// Forces the invalidation of the client area of the control and immediately repaints it.
        /// </summary>
        public virtual void Refresh()
        {
            // Ignored during DoPaint, so a paint handler that refreshes does not invalidate the
            // element from inside its own render; otherwise WPF schedules OnRender, which calls
            // DoPaint.
            if (isPainting)
                return;
            control.InvalidateVisual();
        }

        /// <summary>
        /// Invalidates the entire surface of the control. 
        /// </summary>
        public void Invalidate()
        {
            // Invalidated always reports the whole DisplayRectangle; the Invalidate(bool) and
            // Invalidate(Rectangle) overloads forward here.
            Refresh();
            OnInvalidated(new InvalidateEventArgs(DisplayRectangle));
        }

        /// <summary>
        /// Invalidates the specified control, and causes a paint message to be sent to the control. 
        /// </summary>
        /// <param name="flag">true to invalidate the child controls.</param>
        public void Invalidate(bool flag)
        {
            Invalidate();
        }

        /// <summary>
        /// Invalidates a rectangle of the control.
        /// </summary>
        /// <param name="rect">rectangle that represents the area to invalidate.</param>
        public void Invalidate(Rectangle rect)
        {
            Invalidate();
        }

        /// <summary>
        /// Causes the control to redraw its background.
        /// </summary>
        public void Update()
        {
            // do nothing
        }

        /// <summary>
        /// Searches current control and parent controls to find form that currently hosts this control.
        /// </summary>
        /// <returns><b>Form</b> that is hosting the control.</returns>
        public Form FindForm()
        {
            // Window.GetWindow finds the WPF Window hosting the element, and its Tag is returned
            // as a Form, giving null when the control is not in a window or the window's Tag is
            // not a Form.
            return System.Windows.Window.GetWindow(control)?.Tag as Form;
        }

        /// <summary>
        /// Temporarily suspends the layout logic for the control.
        /// </summary>
        public void SuspendLayout()
        {
            LayoutEngine.SuspendLayout();
        }

        /// <summary>
        /// Resumes usual layout logic.
        /// </summary>
        /// <param name="resume">true to resume.</param>
        public virtual void ResumeLayout(bool resume)
        {
            // ResumeLayout(false) also requests a layout pass through UpdateLayout; ResumeLayout()
            // passes true and leaves it to the LayoutEngine.
            LayoutEngine.ResumeLayout(resume);
            if (!resume)
                UpdateLayout();
        }

        /// <summary>
        /// Resumes usual layout logic.
        /// </summary>
        public void ResumeLayout()
        {
            ResumeLayout(true);
        }

        /// <summary>
        /// Forces the control to apply layout logic.
        /// </summary>
        public void PerformLayout()
        {
            UpdateLayout();
            OnLayout();
        }

        /// <summary>
        /// Creates a <see cref="Control"/> object.
        /// </summary>
        public void CreateControl()
        {
        }

        /// <summary>
        /// Sets the <see cref="Text"/> property to an empty string.
        /// </summary>
        public void ResetText()
        {
            // Goes through the Text setter, which also clears the cached auto size.
            Text = "";
        }

        /// <summary>
        /// Creates a <see cref="Graphics"/> object for the control.
        /// </summary>
        /// <returns></returns>
        public Graphics CreateGraphics()
        {
            // The Graphics draws on a new 1 by 1 pixel bitmap rather than on the control, so
            // nothing drawn with it appears on screen.
            return Graphics.FromImage(new Bitmap(1, 1));
        }

        /// <summary>
        /// Runs an action on UI thread.
        /// </summary>
        /// <param name="action">Action to run.</param>
        public void Invoke(Action action)
        {
            // Runs the action synchronously on the WPF element's dispatcher and returns after it
            // has finished.
            control.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Gets the coordinates of the point relative to the location of the form that contains the control.
        /// </summary>
        /// <param name="point">point to get coordinates.</param>
        /// <returns>coordinates of the point relative to the location of the form that contains the control.</returns>
        public virtual System.Drawing.Point PointToScreen(System.Drawing.Point point)
        {
            // Before the element is loaded, the point is returned as given. Otherwise pixels are
            // divided by DpiScale, and WPF returns screen coordinates in device pixels, truncated:
            // (30, 45) at 1.5 is passed as (20, 30).
            if (!control.IsLoaded)
                return point;
            var result = control.PointToScreen(new System.Windows.Point(point.X / DpiScale, point.Y / DpiScale));
            return new System.Drawing.Point((int)result.X, (int)result.Y);
        }

        /// <summary>
        /// Draws the control to a specified <b>Bitmap</b>. 
        /// </summary>
        /// <param name="bitmap">A System.Drawing.Bitmap to draw with.</param>
        /// <param name="rect">Not used.</param>
        public virtual void DrawToBitmap(Bitmap bitmap, Rectangle rect)
        {
            // Rendering is handed to Helper with the WPF element, the pixel size and DeviceDpi.
            Helper.DrawControl(control, bitmap, Width, Height, DeviceDpi);
        }

        #endregion

        #region Public Constructor

        /// <summary>
        /// Creates an instance of the <see cref="Control"/> class.
        /// </summary>
        public Control()
        {
            // The LayoutEngine must exist before any size, docking or child change queues layout
            // through it. Selectable is the default style, and SetControl then creates the
            // owner-drawn WPF element whose OnRender calls DoPaint.
            LayoutEngine = new LayoutEngine(this);
            Anchor = AnchorStyles.Top | AnchorStyles.Left;
            controlStyle = ControlStyles.Selectable;
            SetControl(new OwnerDrawControl(this));
        }
        #endregion

        #region Destructor
        ~Control()
        {
            Dispose(false);
        }
        #endregion Destructor

        #region OwnerDrawControl class
        /// <summary>
        /// Default WPF element for a Control: WPF calls its OnRender when it renders the element,
        /// for example after InvalidateVisual, and it forwards the drawing context to the owner's
        /// DoPaint.
        /// </summary>
        private class OwnerDrawControl : System.Windows.Controls.Control
        {
            private Control owner;

            protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
            {
                owner.DoPaint(drawingContext);
            }

            public OwnerDrawControl(Control owner)
            {
                this.owner = owner;
            }
        }
        #endregion OwnerDrawControl

        /// <summary>
        /// Provides strongly typed collection operations for a control's child controls.
        /// </summary>
        public class ControlCollection : System.Collections.CollectionBase
        {
            /// <summary>
            /// The control whose children this collection holds; every change is mirrored to its
            /// AddChild, RemoveChild and SetChildIndex hooks and to its change events.
            /// </summary>
            private Control owner;

            #region Public Indexers
            /// <summary>
            /// Gets a child control by its index.
            /// </summary>
            public Control this[int index] => (Control)List[index];
            #endregion Public Indexers

            #region Public Methods
            /// <summary>
            /// Adds a child control to the collection.
            /// </summary>
            /// <param name="control">control to add.</param>
            /// <returns>control's index.</returns>
            public int Add(Control control)
            {
                // A control already in the collection returns its index with no hooks or events. A
                // control with another parent is first detached through its Parent setter, which
                // removes it from that parent's collection.
                int index = IndexOf(control);
                if (index != -1)
                    return index;
                if (control.Parent != null)
                    control.Parent = null;
                // The owner hook and SetParent run after the list change; then a docked child
                // queues the owner's layout, and ControlAdded is raised last.
                int retVal = List.Add(control);
                owner.AddChild(control);
                control.SetParent(owner);
                if (control.Dock != DockStyle.None)
                    owner.UpdateLayout();
                owner.DoControlAdded(control);
                return retVal;
            }

            /// <summary>
            /// Adds array of controls to the collection.
            /// </summary>
            /// <param name="controls">array of controls to add.</param>
            public void AddRange(Control[] controls)
            {
                // Controls are added one at a time, each raising ControlAdded; a control that
                // appears twice in the array is skipped by Add the second time.
                foreach (Control c in controls)
                    Add(c);
            }

            /// <summary>
            /// Removes control from the collection.
            /// </summary>
            /// <param name="control">control to remove.</param>
            public void Remove(Control control)
            {
                // CollectionBase's List.Remove runs first, then the owner's RemoveChild hook,
                // SetParent(null), layout for docked children and ControlRemoved.
                List.Remove(control);
                owner.RemoveChild(control);
                control.SetParent(null);
                if (control.Dock != DockStyle.None)
                    owner.UpdateLayout();
                owner.DoControlRemoved(control);
            }

            /// <summary>
            /// Removes control by its index from the collection.
            /// </summary>
            /// <param name="index">control's index.</param>
            public new void RemoveAt(int index)
            {
                // Goes through Remove, so the hooks and events run, unlike the CollectionBase
                // RemoveAt that this method hides.
                Remove(this[index]);
            }

            /// <summary>
            /// Removes all controls from the collection.
            /// </summary>
            public new void Clear()
            {
                // Removing index 0 until the collection is empty raises ControlRemoved for each
                // child. These methods hide rather than override, so calls made through a
                // CollectionBase reference reach the base versions and skip this logic.
                while (Count > 0)
                    Remove(this[0]);
            }

            /// <summary>
            /// Gets control's index in the collection.
            /// </summary>
            /// <param name="control">control.</param>
            /// <returns>control's index.</returns>
            public int IndexOf(Control control)
            {
                return List.IndexOf(control);
            }

            /// <summary>
            /// Determines if the control is a member of the collection.
            /// </summary>
            /// <param name="control"></param>
            /// <returns></returns>
            public bool Contains(Control control)
            {
                return List.Contains(control);
            }

            /// <summary>
            /// Changes z-order for control.
            /// </summary>
            /// <param name="control">control.</param>
            /// <param name="index">new z-order index.</param>
            public void SetChildIndex(Control control, int index)
            {
                // The control is taken out and reinserted, so index counts positions in the list
                // without it: moving the first of three controls to index 2 puts it last. The
                // owner's RemoveChild and SetChildIndex hooks then run in that order, and
                // SetParent is applied again.
                List.Remove(control);
                List.Insert(index, control);
                owner.RemoveChild(control);
                owner.SetChildIndex(control, index);
                control.SetParent(owner);
                if (control.Dock != DockStyle.None)
                    owner.UpdateLayout();
            }

            /// <summary>
            /// Inserts a control into the collection.
            /// </summary>
            /// <param name="index">index for the control to insert.</param>
            /// <param name="control">control to insert.</param>
            public void Insert(int index, Control control)
            {
                // Add appends, or returns early when the control is already present, and the
                // control is then moved to index: Insert(0, c) on [a, b] gives [c, a, b].
                Add(control);
                SetChildIndex(control, index);
            }

            /// <summary>
            /// Determines control with the specified name in the collection.
            /// </summary>
            /// <param name="name">control name to find.</param>
            /// <param name="searchChildren">true to search child controls.</param>
            /// <param name="result">result list.</param> 
            private void Find(string name, bool searchChildren, System.Collections.Generic.List<Control> result)
            {
                // Searches depth first in list order, appending each match before that control's
                // children are searched. Names are compared with ordinal string equality, so a
                // null name matches controls whose Name is null.
                foreach (Control c in List)
                {
                    if (c.Name == name)
                        result.Add(c);
                    if (searchChildren)
                        c.Controls.Find(name, searchChildren, result);
                }
            }

            /// <summary>
            /// Determines control with the specified name in the collection.
            /// </summary>
            /// <param name="name">control name to find.</param>
            /// <param name="searchChildren">true to search child controls.</param>
            /// <returns>array of controls.</returns>
            public Control[] Find(string name, bool searchChildren)
            {
                // Returns an empty array when no control matches.
                System.Collections.Generic.List<Control> temp = new System.Collections.Generic.List<Control>();
                Find(name, searchChildren, temp);
                return temp.ToArray();
            }
            #endregion Public Methods

            /// <summary>
            /// Initializes a new instance of the <see cref="ControlCollection"/> class.
            /// </summary>
            /// <param name="owner">control that owns collection.</param>
            public ControlCollection(Control owner)
            {
                this.owner = owner;
            }
        }
    }
}
