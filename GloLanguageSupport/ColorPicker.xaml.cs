/*
 * Holds a colour as three slider values and shows it on a swatch. SelectedColor reads the sliders
 * on each get. Its setter sets __settingColor around the slider writes so that Slider_ValueChanged
 * repaints the swatch but raises SelectedColorChanging only for changes made by the user.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GloLanguageSupport
{
    public class SelectedColorEventArgs : EventArgs
    {
        public SelectedColorEventArgs(Color c)
        {
            SelectedColor = c;
        }

        public Color SelectedColor { get; private set; }
    }

    public delegate void SelectedColorChangingHandler(object sender, SelectedColorEventArgs e);

    /// <summary>
    /// Interaction logic for ColorPicker.xaml: a red, a green and a blue slider and a swatch.
    /// </summary>
    public partial class ColorPicker : UserControl
    {
        /// <summary>
        /// Raised while the user moves a slider, not when code sets SelectedColor.
        /// </summary>
        public event SelectedColorChangingHandler SelectedColorChanging;

        /// <summary>
        /// True only while the SelectedColor setter writes the sliders; Slider_ValueChanged reads
        /// it to tell code changes from user moves.
        /// </summary>
        private bool __settingColor = false;

        public ColorPicker()
        {
            InitializeComponent();
            swatch.Fill = new SolidColorBrush(SelectedColor);
        }

        public Color SelectedColor
        {
            get
            {
                // Fractional slider values are truncated by the byte cast, so 127.8 gives 127.
                return Color.FromRgb((byte)redSlider.Value, (byte)greenSlider.Value, (byte)blueSlider.Value);
            }
            set
            {
                __settingColor = true;
                redSlider.Value = value.R;
                greenSlider.Value = value.G;
                blueSlider.Value = value.B;
                // This is cleared only after all three writes, so the green and blue writes don't
                // raise the event with a half-set colour.
                __settingColor = false;
            }
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Color c = SelectedColor;
            swatch.Fill = new SolidColorBrush(c);
            if (!__settingColor && SelectedColorChanging != null)
            {
                SelectedColorChanging(this, new SelectedColorEventArgs(c));
            }
        }
    }
}
