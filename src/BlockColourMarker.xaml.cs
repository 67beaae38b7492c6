/*
 * A timeline marker for a block of colour that lasts for a duration. Its colour, duration and
 * timestamp sit in one BlockColourData, and its width follows the duration through
 * TimeLine.TimeToPosition. The context-menu command opens ChooseColourAndDuration and relays live
 * colour previews through LiveColourUpdate. It then applies the chosen colour and duration and
 * reports the change in length through DurationUpdate. GetCommandList turns the block into a
 * colour command at its start and a black command at its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EffectGenerator.Data;
using EffectGenerator.ArgWindows;
using GloLanguageSupport;
using EffectGenerator.GloAssembly;

namespace EffectGenerator
{
    /// <summary>
    /// Interaction logic for BlockColourMarker.xaml
    /// </summary>
    public partial class BlockColourMarker : UserControl , IGloCommandMarker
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
        /// The block keeps one colour for its whole length, so t is ignored.
        /// </summary>
        public Color ColorAt(int t)
        {
            return ColorValue; 
        }
        /// <summary>
        /// Black is the colour GetCommandList switches to when the block ends.
        /// </summary>
        public Color EndColour
        {
            get
            {
                return Colors.Black;
            }
        }
        private BlockColourData __comm = new BlockColourData();
        /// <summary>
        /// A single static command is shared by all markers; each instance binds it on its own
        /// SetColorItem.
        /// </summary>
        public static RoutedCommand SetColorCommand = new RoutedCommand();
        public BlockColourMarker()
        {
            InitializeComponent();

            CommandBinding setColorCommand =
            new CommandBinding(BlockColourMarker.SetColorCommand, SetColorExecute, SetColorCanExecute);
            SetColorItem.CommandBindings.Add(setColorCommand);
            SetColorItem.Command = BlockColourMarker.SetColorCommand;


            // Goes through the property so the fill and header are set and EndColorUpdate is
            // raised. The width uses the data's default duration, and Math.Max keeps the marker at
            // least 5 wide even for a zero duration.
            ColorValue = Colors.Red;
            Width = Math.Max(
                TimeLine.Instance().TimeToPosition(__comm.Duration), 5);
        }

        private void SetColorCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void SetColorExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChooseColourAndDuration ccwin = new ChooseColourAndDuration();
            int oldDuration = Duration;
            // The dialog edits a separate BlockColourData, and the results are copied back through
            // the properties so the width, fill and header update.
            BlockColourData comm = new BlockColourData();
            comm.Color = ColorValue;
            comm.Duration = Duration;
            ccwin.Parameters = comm;
            ccwin.ColorUpdated += ccwin_ColorUpdated;
            ccwin.ShowDialog();
            ColorValue = ccwin.Parameters.Color;
            // For example, going from 100 to 150 raises DurationUpdate with 50, and going back
            // down gives -50.
            Duration = ccwin.Parameters.Duration;
            // The handler receives the change in length, so later markers can be shunted.
            OnDurationUpdate(Duration - oldDuration);
        }

        /// <summary>
        /// Forwards each preview colour from the dialog with this marker as the sender.
        /// </summary>
        void ccwin_ColorUpdated(Color c)
        {
            OnColorUpdated(c);
        }

        public Color ColorValue
        {
            set
            {
                // The header shows the colour as well as the time, so it is refreshed here.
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

        public int Duration
        {
            get
            {
                return __comm.Duration;
            }
            set
            {
                __comm.Duration = value;
                // Same minimum width of 5 as in the constructor.
                Width = Math.Max(
                    TimeLine.Instance().TimeToPosition(__comm.Duration), 5);
            }
        }

        /// <summary>
        /// Returns the live __comm and not a copy, so later changes made through the properties are
        /// visible to the caller.
        /// </summary>
        public GloCommandData GetCommandData()
        {
            return __comm;
        }
        
        public BlockColourData Data
        {
            get
            {
                return __comm;
            }
            set
            {
                // Copies into the existing object through the properties, so references already
                // handed out by Data or GetCommandData see the new values and the marker is redrawn.
                ColorValue = value.Color;
                Duration = value.Duration;
                TimeStamp = value.Timestamp;
            }

        }

        private void UpdateHeader()
        {
            // Shows the timestamp in seconds with up to two decimals, then the colour in brackets.
            // With "#.##" a value of 0.5 prints ".5", and zero prints nothing before the bracket.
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
        /// A timestamp of 200 with a duration of 50 gives {200: colour, 250: black}. With a
        /// duration of 0 both keys are the same, so the black entry replaces the colour.
        /// </summary>
        public SortedDictionary<int, GloAssemblyCommand> GetCommandList()
        {
            SortedDictionary<int, GloAssemblyCommand> ret = new SortedDictionary<int, GloAssemblyCommand>();
            ret[__comm.Timestamp] = new GloAssemblyColor(__comm.Color);
            ret[__comm.Timestamp+__comm.Duration] = new GloAssemblyColor(Colors.Black);
            return ret;
        }
    }
}
