/*
 * Dialog that edits slide strobe parameters through the pars control: the SlideStrobeParams setter
 * copies each field into pars, and the button copies them back into the stored object before
 * closing. Colour changes from pars are relayed outward through ColorUpdated while the dialog is
 * open.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EffectGenerator
{
    /// <summary>
    /// Interaction logic for GetSlideStrobeArgs.xaml
    /// </summary>
    public partial class GetSlideStrobeArgs : Window, GloLanguageSupport.ILiveColourUpdate
    {
        public event GloLanguageSupport.ILiveColourUpdateEventHandler ColorUpdated;
        private void OnColorUpdated(Color c)
        {
            if (ColorUpdated != null) { ColorUpdated(c); }
        }

        public GetSlideStrobeArgs()
        {
            InitializeComponent();

            // Relaying lets an owner preview colours live, before the button commits anything.
            pars.ColorUpdated += new GloLanguageSupport.ILiveColourUpdateEventHandler(pars_ColorUpdated);

        }

        void pars_ColorUpdated(Color c)
        {
            OnColorUpdated(c);
        }

        private Data.SlideStrobeCommandData __par;
        public Data.SlideStrobeCommandData SlideStrobeParams
        {
            get
            {
                return __par;
            }
            set
            {
                // The value must be set before the button is clicked, because Button_Click writes
                // into __par.
                __par = value;

                pars.TotalTime = __par.Duration;
                pars.PulseStartTime = __par.IntervalInitial;
                pars.PulseFinalTime = __par.IntervalFinal;

                pars.Color1Initial = __par.Color1Initial;
                pars.Color1Final = __par.Color1Final;

                pars.Color2Initial = __par.Color2Initial;
                pars.Color2Final = __par.Color2Final;
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            __par.Duration = pars.TotalTime;
            __par.IntervalInitial = pars.PulseStartTime;
            __par.IntervalFinal = pars.PulseFinalTime;
            __par.Color1Initial = pars.Color1Initial;
            __par.Color1Final = pars.Color1Final;
            __par.Color2Initial = pars.Color2Initial;
            __par.Color2Final = pars.Color2Final;
            // Closing by other means skips these writes, so __par keeps the values it was given.
            this.Close();
        }
    }
}
