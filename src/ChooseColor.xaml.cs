using System.Windows;
using System.Windows.Media;
using GloLanguageSupport;

namespace EffectGenerator
{
    /// <summary>
    /// Interaction logic for ChooseColor.xaml
    /// </summary>
    public partial class ChooseColor : Window, ILiveColourUpdate
    {
        public event ILiveColourUpdateEventHandler ColorUpdated;

        private Color __color;

        public ChooseColor()
        {
            InitializeComponent();
            // Passes picker changes on before OK so listeners can preview them.
            colorPick.SelectedColorChanging += new SelectedColorChangingHandler(colorPick_SelectedColorChanging);
        }

        void colorPick_SelectedColorChanging(object sender, SelectedColorEventArgs e)
        {
            if (ColorUpdated != null)
            {
                ColorUpdated(e.SelectedColor);
            }
        }

        /// <summary>
        /// Only OK copies the picker into ColorValue; Cancel leaves it as it was given.
        /// </summary>
        public Color ColorValue
        {
            get { return __color; }
            set
            {
                __color = value;
                colorPick.SelectedColor = value;
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            __color = colorPick.SelectedColor;
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
