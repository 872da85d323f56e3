using System.Windows;
using System.Windows.Controls.Primitives;

namespace MonitorMysticLight
{
    /// <summary>
    /// Closes the colour picker wherever it is open.
    /// </summary>
    public class ColorPickerControl
    {
        private static ColorPickerControl instance;
        public static ColorPickerControl GetInstance()
        {
            if (instance == null)
            {
                instance = new ColorPickerControl();
            }
            return instance;
        }

        /// <summary>
        /// The picker that was created last; it registers itself.
        /// </summary>
        internal ColorPicker Picker { get; set; }

        /// <summary>
        /// Closes the menu or popup that holds the picker, which raises its Closed event.
        /// </summary>
        public void CloseColorPicker()
        {
            DependencyObject parent = Picker;
            while (parent != null && !(parent is System.Windows.Controls.ContextMenu) && !(parent is Popup))
            {
                parent = LogicalTreeHelper.GetParent(parent);
            }
            if (parent != null)
            {
                parent.SetValue(parent is Popup ? Popup.IsOpenProperty : System.Windows.Controls.ContextMenu.IsOpenProperty, false);
            }
        }
    }
}
