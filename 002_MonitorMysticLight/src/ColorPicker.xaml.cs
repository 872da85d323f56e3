using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MonitorMysticLight
{
    /// <summary>
    /// Picks a colour with three sliders. Every change is raised as a preview; Apply closes the
    /// picker with ApplySetting set, Cancel closes it without.
    /// </summary>
    public partial class ColorPicker : UserControl
    {
        /// <summary>
        /// Raised with the boxed Color as sender.
        /// </summary>
        public event EventHandler OnChageColor;

        public bool ApplySetting { get; set; }

        public ColorPicker()
        {
            InitializeComponent();
            ColorPickerControl.GetInstance().Picker = this;
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (SliderBlue == null)
            {
                return;
            }
            Color color = Color.FromRgb((byte)SliderRed.Value, (byte)SliderGreen.Value, (byte)SliderBlue.Value);
            RectPreview.Fill = new SolidColorBrush(color);
            OnChageColor?.Invoke(color, EventArgs.Empty);
        }

        private void BtnApply_Click(object sender, RoutedEventArgs e)
        {
            ApplySetting = true;
            ColorPickerControl.GetInstance().CloseColorPicker();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            ColorPickerControl.GetInstance().CloseColorPicker();
        }
    }
}
