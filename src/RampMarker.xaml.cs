/*
 * A UserControl that draws and edits one ramp command on the timeline. All of its state lives in
 * the single RampCommandData held by Parameters. The Parameters setter sizes the control from the
 * duration through TimeLine.Instance(), repaints a black-to-target gradient and raises
 * EndColorUpdate. SetParamsItem, bound to SetColorCommand, opens RampArgsWindow modally and
 * forwards its live colour changes. Afterwards it raises DurationUpdate and LiveColourUpdate for
 * whichever of duration and colour differ. GetCommandList turns the data into a single
 * GloAssemblyRamp keyed by the timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using GloLanguageSupport;

using EffectGenerator.Data;
using EffectGenerator.ArgWindows;
using EffectGenerator.GloAssembly;

namespace EffectGenerator
{
    #region Event Handling Classes
    public delegate void ColorUpdateEventHandler(IGloCommandMarker m, Color c) ;
    /// <summary>
    /// The int is a change, not a new value: SetColorExecute passes the new duration minus the old
    /// one.
    /// </summary>
    public delegate void DurationUpdateEventHandler(IGloCommandMarker m, int delta);
    #endregion


    public partial class RampMarker : UserControl, IGloCommandMarker {


        #region Event handlers - allow marker to talk to command sequence control
        public event ColorUpdateEventHandler LiveColourUpdate;
        public event ColorUpdateEventHandler EndColorUpdate;
        public event DurationUpdateEventHandler DurationUpdate ;

        // call these methods to raise the events
        private void OnColorUpdated(Color c)
        {
            // call event handler
            if (this.LiveColourUpdate != null) 
                LiveColourUpdate(this,c);
        }

        public void OnEndColorUpdateEvent(Color c)
        {
            if (this.EndColorUpdate != null)
                EndColorUpdate(this, c);
        }

        public void OnDurationUpdate(int d)
        {
            if (this.DurationUpdate != null)
                DurationUpdate(this, d);
        }
        #endregion

        #region Command Handlers and cmd infrastructure
        /// <summary>
        /// This is static, so every RampMarker shares one command object. Each instance adds its
        /// own binding in the constructor, so the command reaches that instance's handlers.
        /// </summary>
        public static RoutedCommand SetColorCommand = new RoutedCommand();

        private void SetColorCanExecute(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = true;  }
        private void SetColorExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // open a dialog box to allow user to change color

            RampArgsWindow rw = new RampArgsWindow();

            // Save the current value of the parameters
            // so we can see if they have changed.

            Color tColor = __par.TargetColor;
            // The colour and duration are copied out before the dialog opens so they can be
            // compared with Parameters once it closes.
            int tDuration = __par.Duration;

            rw.Parameters = Parameters;
            // Colour changes made while the dialog is still open are passed on through
            // rw_ColorUpdated before ShowDialog returns.
            rw.ColorUpdated += new GloLanguageSupport.ILiveColourUpdateEventHandler(rw_ColorUpdated);
            rw.ShowDialog();

            bool dUpdated = (Parameters.Duration != tDuration);
            bool cUpdated = (Parameters.TargetColor != tColor) ;


            // Reassigning runs the setter, so the width and gradient are redone and EndColorUpdate
            // is raised whether or not anything changed.
            Parameters = rw.Parameters;

            if (dUpdated)
            {
                // Sends the difference: for example, 150 before and 120 after sends -30.
                OnDurationUpdate(Parameters.Duration - tDuration);
            }

            if (cUpdated)
            {
                OnColorUpdated(Parameters.TargetColor);
            }
        }

        /// <summary>
        /// Pass-through handler for color updates from the RampArgsWindow to the enclosing control
        /// </summary>
        /// <param name="c"></param>
        private void rw_ColorUpdated(Color c)
        {
            OnColorUpdated(c); // raise event for parent
        } 
        #endregion



        #region IMarker and other properties etc
        public Color ColorAt(int t)
        {
            // Returns Transparent for every t.
            return Colors.Transparent;
        }

        public Color EndColour
        {
            get { return __par.TargetColor; }
        }

        /// <summary>
        /// Create a new Ramp Marker with default Black - to - Green ramp
        /// </summary>
        public RampMarker()
        {
            InitializeComponent();

            CommandBinding cb
                = new CommandBinding(SetColorCommand, SetColorExecute, SetColorCanExecute);
            
            SetParamsItem.CommandBindings.Add(cb);
            SetParamsItem.Command = SetColorCommand;

            RampCommandData par1 = new RampCommandData();
            // One and a half seconds. Multiplying before the integer division keeps the half: 100
            // * 3 / 2 = 150.
            par1.Duration = TimeLine.CENTISECONDS_PER_SECOND * 3 / 2;
            par1.TargetColor = Colors.Green;

            // The setter raises EndColorUpdate here as well, but no handler can be attached yet
            // while the constructor is running.
            Parameters = par1;
        }

        private void UpdateHeader()
        {
            // The timestamp is divided by CENTISECONDS_PER_SECOND to show seconds, so 250 shows as
            // "2.5". A timestamp of 0 formats as an empty string under "#.##".
            Info.Header = "Ramp " + string.Format("{0:#.##}", __par.Timestamp / (double)TimeLine.CENTISECONDS_PER_SECOND);
        }
        

        public int TimeStamp
        {
            get { return __par.Timestamp; }
            // The header shows the timestamp, so it is rebuilt on every set; the Parameters setter
            // does not rebuild it.
            set { __par.Timestamp = value ; UpdateHeader(); }
        }

        /// <summary>
        /// Read-only here; the duration changes only when a new Parameters value is assigned.
        /// </summary>
        public int Duration
        {
            get { return __par.Duration; }
        }

        private RampCommandData __par = new RampCommandData();
        public RampCommandData Parameters
        {
            get { return __par; }
            set
            {
                __par = value;

                // The width is the duration's screen length on the shared timeline, with a floor
                // of 5, so a zero or tiny duration still leaves a visible marker.
                Width = Math.Max(TimeLine.Instance().TimeToPosition(__par.Duration), 5);

                // A horizontal gradient across the full width that always starts from black.
                GradientBrush b = new LinearGradientBrush(Colors.Black, __par.TargetColor,
                    new Point(0, 0),
                    new Point(1, 0));

                ColourMarker.Fill = b;

                OnEndColorUpdateEvent(__par.TargetColor);
            }
        }

        public bool HighLight
        {
            set { edge.BorderThickness = new Thickness(value ? 2 : 1); }
        }

        #endregion


        public SortedDictionary<int, GloAssemblyCommand> GetCommandList()
        {
            SortedDictionary<int, GloAssemblyCommand> c = new SortedDictionary<int, GloAssemblyCommand>();

            // Exactly one entry, placed at the ramp's start time.
            c[__par.Timestamp] = new GloAssemblyRamp(__par.TargetColor, __par.Duration);

            return c;
        }



        public GloCommandData GetCommandData()
        {
            // Returns the live object, not a copy, so changes made through it bypass the
            // Parameters setter.
            return Parameters;
        }
    }
}
