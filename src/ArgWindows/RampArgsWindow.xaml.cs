/*
 * A dialog for editing a RampCommandData, which holds a target colour and a duration. While the
 * colour picker changes, each intermediate colour goes out through ColorUpdated so listeners can
 * preview it. The OK button writes the picker and duration field back into the held object and
 * closes the window.
 */
using System.Windows;
using GloLanguageSupport;
using System.Windows.Media;
using EffectGenerator.Data;

namespace EffectGenerator.ArgWindows
{
    public partial class RampArgsWindow : Window, ILiveColourUpdate
    {
        private RampCommandData __data = new RampCommandData();

        public event ILiveColourUpdateEventHandler ColorUpdated;
        private void OnColorUpdated(Color c)
        {
            if (ColorUpdated != null)
                ColorUpdated(c);
        }

        public RampArgsWindow()
        {
            InitializeComponent();
            colorPick.SelectedColorChanging += new SelectedColorChangingHandler(colorPick_SelectedColorChanging);
        }

        void colorPick_SelectedColorChanging(object sender, SelectedColorEventArgs e)
        {
            OnColorUpdated(e.SelectedColor); 
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Writes into the object held by __data, so a caller that passed its own object
            // through Parameters sees the edits there.
            __data.TargetColor = colorPick.SelectedColor;
            __data.Duration = durationNum.NumValue;
            Close();
        }


        public RampCommandData Parameters
        {
            get
            {
                return __data;
            }
            set
            {
                // Keeps the caller's object and not a copy, then loads its values into the
                // controls.
                __data = value;
                colorPick.SelectedColor = __data.TargetColor;
                durationNum.NumValue = __data.Duration;
            }
        }
    }
}
