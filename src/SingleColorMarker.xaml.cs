/*
 * A timeline marker for an instant colour change, keeping its colour and timestamp in one
 * ColourCommand. The context-menu command opens ChooseColor, relays each preview colour through
 * LiveColourUpdate, and then applies the final colour through ColorValue. That setter updates the
 * data, header and fill and raises EndColorUpdate. GetCommandList emits a single colour command at
 * the timestamp, and because nothing switches it off afterwards, that colour is also the marker's
 * end colour.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EffectGenerator.Data;
using EffectGenerator.GloAssembly;

namespace EffectGenerator
{
    /// <summary>
    /// Interaction logic for SingleColorMarker.xaml
    /// </summary>
    public partial class SingleColorMarker : UserControl , IGloCommandMarker
    {
        public event ColorUpdateEventHandler LiveColourUpdate;
        private void OnColorUpdated(Color c)
        {
            if (LiveColourUpdate != null)
                LiveColourUpdate(this, c);
        }
        public event ColorUpdateEventHandler EndColorUpdate;
        public void OnEndColorUpdateEvent(Color c)
        {
            if (EndColorUpdate != null)
                EndColorUpdate(this, c);
        }
        public event DurationUpdateEventHandler DurationUpdate;
        public void OnDurationUpdate(int d)
        {
            if (DurationUpdate != null)
                DurationUpdate(this, d);
        }

        /// <summary>
        /// A single colour applies from the timestamp onward, so t is ignored.
        /// </summary>
        public Color ColorAt(int t)
        {
            return ColorValue; 
        }
        /// <summary>
        /// Unlike a block, which ends on black, the colour stays in effect after this marker.
        /// </summary>
        public Color EndColour
        {
            get
            {
                return ColorValue;
            }
        }
        /// <summary>
        /// The one data object behind the header, the fill, GetCommandData and GetCommandList.
        /// </summary>
        private Data.ColourCommand __comm = new Data.ColourCommand();
        public static RoutedCommand SetColorCommand = new RoutedCommand();
        public SingleColorMarker()
        {
            InitializeComponent();

            CommandBinding setColorCommand =
            new CommandBinding(SingleColorMarker.SetColorCommand, SetColorExecute, SetColorCanExecute);
            SetColorItem.CommandBindings.Add(setColorCommand);
            SetColorItem.Command = SingleColorMarker.SetColorCommand;


            // Goes through the property so the fill and header are set and EndColorUpdate is
            // raised.
            ColorValue = Colors.Red;
        }

        private void SetColorCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void SetColorExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Only a colour goes to the dialog and comes back from it; there is no duration to
            // edit.
            ChooseColor ccwin = new ChooseColor();
            ccwin.ColorValue = ColorValue;
            ccwin.ColorUpdated += ccwin_ColorUpdated;
            ccwin.ShowDialog();
            ColorValue = ccwin.ColorValue;
        }

        void ccwin_ColorUpdated(Color c)
        {
            OnColorUpdated(c);
        }

        public Color ColorValue
        {
            set
            {
                __comm.Color = value;
                UpdateHeader();
                ColourMarker.Fill = new SolidColorBrush(value);
                OnEndColorUpdateEvent(value);
            }
            get
            {
                return __comm.Color;
            }
        }

        /// <summary>
        /// Fixed at 1 with no setter, so this marker's length cannot be changed.
        /// </summary>
        public int Duration
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Returns the live __comm and not a copy, so colour and timestamp changes made later are
        /// visible to the caller.
        /// </summary>
        public GloCommandData GetCommandData()
        {
            return ColourCommand;
        }

        public ColourCommand ColourCommand
        {
            get
            {
                return __comm;
            }
        }

        private void UpdateHeader()
        {
            // Same format as the block marker: 2.5 seconds and red give something like
            // "2.5(#FFFF0000)".
            Info.Header = string.Format("{0:#.##}",__comm.Timestamp / (double)TimeLine.CENTISECONDS_PER_SECOND) + "(" + __comm.Color + ")";
        }

        public int TimeStamp
        {
            set
            {
                __comm.Timestamp = value;
                UpdateHeader();
            }
            get
            {
                return __comm.Timestamp;
            }
        }

        public bool HighLight
        {
            set
            {
                // A border of 2 when highlighted and 1 otherwise.
                edge.BorderThickness = new Thickness(value ? 2 : 1);
            }
        }

        /// <summary>
        /// Only one entry is produced, so a timestamp of 300 gives {300: colour} and the colour
        /// holds until another marker changes it.
        /// </summary>
        public SortedDictionary<int, GloAssemblyCommand> GetCommandList()
        {
            SortedDictionary<int, GloAssemblyCommand> ret = new SortedDictionary<int, GloAssemblyCommand>();
            ret[__comm.Timestamp] = new GloAssemblyColor(__comm.Color);
            return ret;
        }
    }
}
