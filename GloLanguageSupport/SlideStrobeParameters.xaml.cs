/*
 * Gathers three whole-number times and four colours, with each property reading and writing its
 * NumericUpDown or ColorPicker directly, so no copy is kept here. Picker changes reach listeners
 * through ColorUpdated, which picker_SelectedColorChanging raises with the picked colour.
 * ColorPicker raises its event only for slider moves, so setting the colour properties from code
 * raises nothing. The time setters inherit NumericUpDown's clamp, so setting -5 stores 0.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace GloLanguageSupport
{
    /// <summary>
    /// Interaction logic for SlideStrobeParameters.xaml
    /// </summary>
    public partial class SlideStrobeParameters : UserControl, ILiveColourUpdate
    {
        public event ILiveColourUpdateEventHandler ColorUpdated;

        public SlideStrobeParameters()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes on only the colour, not the sender, so listeners cannot tell which picker
        /// changed.
        /// </summary>
        private void picker_SelectedColorChanging(object sender, SelectedColorEventArgs e)
        {
            if (ColorUpdated != null)
            {
                ColorUpdated(e.SelectedColor);
            }
        }

        public int TotalTime
        {
            get { return totalTimeNum.NumValue; }
            set { totalTimeNum.NumValue = value; }
        }

        public int PulseStartTime
        {
            get { return pulseStartNum.NumValue; }
            set { pulseStartNum.NumValue = value; }
        }

        public int PulseFinalTime
        {
            get { return pulseFinalNum.NumValue; }
            set { pulseFinalNum.NumValue = value; }
        }

        public Color Color1Initial
        {
            get { return color1InitialPick.SelectedColor; }
            set { color1InitialPick.SelectedColor = value; }
        }

        public Color Color1Final
        {
            get { return color1FinalPick.SelectedColor; }
            set { color1FinalPick.SelectedColor = value; }
        }

        public Color Color2Initial
        {
            get { return color2InitialPick.SelectedColor; }
            set { color2InitialPick.SelectedColor = value; }
        }

        public Color Color2Final
        {
            get { return color2FinalPick.SelectedColor; }
            set { color2FinalPick.SelectedColor = value; }
        }
    }
}
