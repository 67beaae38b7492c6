/*
 * Timeline marker for a strobe that alternates between two colour gradients while the flash
 * interval slides from an initial to a final length. Its parameters live in one
 * SlideStrobeCommandData; assigning them resizes the marker to the duration, repaints the two
 * gradient bars and raises the end colour. The menu command edits them in GetSlideStrobeArgs,
 * relaying live colour previews and reporting the duration change. GetCommandList turns the
 * parameters into timed colour commands keyed by absolute time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GloLanguageSupport;

namespace EffectGenerator
{
    /// <summary>
    /// Interaction logic for StrobeMarker.xaml
    /// </summary>
    public partial class StrobeMarker : UserControl, IGloCommandMarker
    {
        public event ColorUpdateEventHandler LiveColourUpdate;
        public event ColorUpdateEventHandler EndColorUpdate;
        public void OnEndColorUpdateEvent(Color c)
        {
            if (EndColorUpdate != null)
            {
                EndColorUpdate(this, c);
            }
        }

        public event DurationUpdateEventHandler DurationUpdate;
        public void OnDurationUpdate(int d)
        {
            if (DurationUpdate != null)
            {
                DurationUpdate(this, d);
            }
        }

        private void OnColorUpdated(Color c)
        {
            // Live previews from the dialog are forwarded with this marker as sender.
            if (LiveColourUpdate != null) { LiveColourUpdate(this, c); }
        }


        public static RoutedCommand SetColorCommand = new RoutedCommand();

        private void SetColorCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void SetColorExecute(object sender, ExecutedRoutedEventArgs e)
        {
            GetSlideStrobeArgs argwin = new GetSlideStrobeArgs();
            // Duration is read before the dialog so only the change is reported; editing 200 to
            // 300 raises DurationUpdate with 100.
            int oldDuration = Duration;
   
            argwin.SlideStrobeParams = this.SlideStrobeParams;
            argwin.ColorUpdated += new ILiveColourUpdateEventHandler(argwin_ColorUpdated);
            argwin.ShowDialog();

            // Assigning through the property reruns its setter, refreshing width, gradients and
            // tail colour.
            SlideStrobeParams = argwin.SlideStrobeParams;
            OnDurationUpdate(Duration - oldDuration);
        }


        void argwin_ColorUpdated(Color c)
        {
            OnColorUpdated(c);
        }

        #region IGloCommandMarker Members

        public int Duration
        {
            get { return __par.Duration; }
        }


        #endregion
        Data.SlideStrobeCommandData __par = new Data.SlideStrobeCommandData();
        #region IGloCommandMarker Members


        public Data.GloCommandData GetCommandData()
        {
            return SlideStrobeParams;
        }

        #endregion

        public Data.SlideStrobeCommandData SlideStrobeParams
        {
            get { return __par; }
            set {
                __par = value;
                


                // Width follows the timeline scale but never drops below 5, so a very short strobe
                // stays visible.
                this.Width = Math.Max(TimeLine.Instance().TimeToPosition(__par.Duration),5);
              

                // Both gradients run left to right, with the initial colour at the start of the
                // marker and the final colour at its end.
                GradientBrush brush1 = new LinearGradientBrush(__par.Color1Initial, __par.Color1Final, new System.Windows.Point(0, 0),new System.Windows.Point(1,0));

                upperR.Fill = brush1;

               GradientBrush brush2 = new LinearGradientBrush(__par.Color2Initial, __par.Color2Final, new System.Windows.Point(0, 0), new System.Windows.Point(1, 0));
                lowerR.Fill = brush2;

                // The tail takes EndColour, the second gradient's final colour.
                OnEndColorUpdateEvent(__par.Color2Final);
            }

        }

        private void UpdateHeader()
        {
            Info.Header = "Strobe " + string.Format("{0:#.##}", __par.Timestamp / (double)TimeLine.CENTISECONDS_PER_SECOND);
        }

        public int TimeStamp
        {
            get
            {
                return __par.Timestamp;
            }
            set
            {
                __par.Timestamp = value;
                UpdateHeader();
            }

        }

        public StrobeMarker()
        {
            InitializeComponent();

            CommandBinding binding = new CommandBinding(
                SetColorCommand,
                new ExecutedRoutedEventHandler(SetColorExecute),
                new CanExecuteRoutedEventHandler(SetColorCanExecute));


            SetParamsItem.CommandBindings.Add(binding);
            SetParamsItem.Command = SetColorCommand;

            Data.SlideStrobeCommandData sspd = new Data.SlideStrobeCommandData();
            // Defaults give a 200-unit strobe whose interval widens from 10 to 30.
            sspd.Duration = 200;
            sspd.IntervalInitial = 10;
            sspd.IntervalFinal = 30;
            sspd.Color1Initial = Colors.Green;
            sspd.Color1Final = Colors.Red;
            sspd.Color2Initial = Colors.Blue;
            sspd.Color2Final = Colors.Purple;

            // The setter raises EndColorUpdate here, while no outside handler can be attached yet.
            SlideStrobeParams = sspd;

        }

        #region IGloCommandMarker Members


        public bool HighLight
        {
            set
            {
                edge.BorderThickness = new Thickness((value) ? 2 : 1);
            }
        }

        #endregion

        #region IGloCommandMarker Members


        public Color ColorAt(int t)
        {
            // No single colour is reported per time; the strobe's colours come only from
            // GetCommandList.
            return Colors.Transparent;
        }
        public Color EndColour
        {
            get { return __par.Color2Final; }
        }

        public SortedDictionary<int,GloAssembly.GloAssemblyCommand> GetCommandList()
        {
            SortedDictionary<int, GloAssembly.GloAssemblyCommand> comms = new SortedDictionary<int, GloAssembly.GloAssemblyCommand>();
            int t = 0;
            
            bool change = true;
            int r;
            int g;
            int b;
            int interval;

            // Each pass emits one colour, then advances by the current interval, alternating
            // gradients; a Duration of 0 or less emits nothing. With the defaults: t=0 uses
            // gradient 1 and interval 10; t=10 uses gradient 2 and Interpolate(10,200,10,30)=11;
            // t=21 uses gradient 1 and 12.1 truncated to 12; the next step is t=33.
            while (t < SlideStrobeParams.Duration)
            { 
                if (change)
                {
                    r = Interpolate(t, SlideStrobeParams.Duration, SlideStrobeParams.Color1Initial.R, SlideStrobeParams.Color1Final.R);
                    g = Interpolate(t, SlideStrobeParams.Duration, SlideStrobeParams.Color1Initial.G, SlideStrobeParams.Color1Final.G);
                    b = Interpolate(t, SlideStrobeParams.Duration, SlideStrobeParams.Color1Initial.B, SlideStrobeParams.Color1Final.B);

                }
                else
                {
                    r = Interpolate(t, SlideStrobeParams.Duration, SlideStrobeParams.Color2Initial.R, SlideStrobeParams.Color2Final.R);
                    g = Interpolate(t, SlideStrobeParams.Duration, SlideStrobeParams.Color2Initial.G, SlideStrobeParams.Color2Final.G);
                    b = Interpolate(t, SlideStrobeParams.Duration, SlideStrobeParams.Color2Initial.B, SlideStrobeParams.Color2Final.B);

                }
                change = !change;
                // An interpolated interval of 0 or less advances t by 1, so the loop ends.
                interval = Math.Max(1, Interpolate(t, SlideStrobeParams.Duration, SlideStrobeParams.IntervalInitial, SlideStrobeParams.IntervalFinal));
                // Keys add TimeStamp, so commands land at absolute timeline times; each channel
                // lies between two byte values, so the byte casts cannot overflow.
                comms[t+TimeStamp] = new GloAssembly.GloAssemblyColor(Color.FromRgb((byte)r,(byte)g,(byte)b));




                t += interval;
                

            }
            return comms;
        }



        static int Interpolate(int t, int TotalTime, int init,int final)
        {
            // Linear blend from init to final by t/TotalTime, truncated toward zero by the int
            // cast; for Green to Red at t=100 of 200, R is 127.5 which becomes 127, and G is 64.
            double ans = ((double)t / TotalTime) * (final - init) + init;
            return (int)(ans);
 


        }


        #endregion
    }
}
