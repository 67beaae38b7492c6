using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using EffectGenerator.GloAssembly;

namespace EffectGenerator {
    /// <summary>
    /// Interaction logic for SingleClubOverlay.xaml
    /// </summary>
    public partial class SingleClubOverlay: UserControl {
        #region Events
        public delegate void HighlightUpdatedEventHandler(SingleClubOverlay bar, IGloCommandMarker m);
        public event HighlightUpdatedEventHandler HighlightUpdated;
        private void OnHighlightUpdated(IGloCommandMarker m) {
            HighlightUpdatedEventHandler handler = HighlightUpdated;
            if(handler != null) handler(this, m);
        }
        #endregion

        #region Com Port members
        private SerialPort _serialPort;
        private bool comPortSelected = false;
        #endregion

        #region GUI Behaviour
        public enum EditMode {
            KeepEmptyTime,
            OverwriteEmptyTime,
        }
        public EditMode Mode { set; get; }
        EditMode __mode = EditMode.KeepEmptyTime;

        #endregion

        #region Time Mapping
        private IScaleBase timemap = null;
        #endregion

        #region Marker management
        SortedDictionary<int, TailedMarker> markers = new SortedDictionary<int, TailedMarker>();
        bool handlersSet = false;
        UserControl draggedMarker;
        Point startPoint;
        double markerStartX;
        #endregion

        #region Simulation
        bool __allowSim = true;
        IEnumerable<IGloCommandMarker> simulationList;
        Thread simThread;
        #endregion

        #region Setup and control
        public SingleClubOverlay() {
            InitializeComponent();

            _serialPort = new SerialPort();
            _serialPort.BaudRate = 9600;
            _serialPort.Parity = Parity.None;
            _serialPort.DataBits = 8;
            _serialPort.StopBits = StopBits.One;
            _serialPort.Handshake = Handshake.XOnXOff;
            _serialPort.ReadTimeout = 500;
            _serialPort.WriteTimeout = 500;
            // Get a list of serial port names.
            string[] ports = SerialPort.GetPortNames();
            foreach(string port in ports) {
                string cleanPort = RemoveNonPrintingChars(port);
                ComboBoxItem item = new ComboBoxItem();
                item.Tag = cleanPort;
                item.Name = cleanPort;
                item.Content = cleanPort;
                comPortSelector.Items.Add(item);
            }
            // Add a disable option
            ComboBoxItem item2 = new ComboBoxItem();
            item2.Tag = "Disable";
            item2.Name = "Disable";
            item2.Content = "Disable";
            comPortSelector.Items.Add(item2);
        }

        string RemoveNonPrintingChars(string s) {
            // Conversion of text encoding and filtering of printing chars.
            String converted = Encoding.ASCII.GetString(Encoding.Convert(Encoding.UTF8, Encoding.GetEncoding(Encoding.ASCII.EncodingName, new EncoderReplacementFallback(string.Empty), new DecoderExceptionFallback()), Encoding.UTF8.GetBytes(s)));
            String result = converted.Select(c => Char.IsLetterOrDigit(c) ? c.ToString() : string.Empty).Aggregate(new StringBuilder(), (sb, t) => sb.Append(t)).ToString();
            // Extraction of the COM<integer> key value.
            // This returns an empty string when no COM followed by digits is present.
            return Regex.Match(result, @"COM[0-9]+").Value;
        }

        public void SetTimeReference(IScaleBase sb) {
            timemap = sb;
            timemap.ScaleUpdated += new ScaleUpdatedEventHandler(timemap_ScaleUpdated);
        }
        #endregion

        #region Public interface
        public SortedDictionary<int, TailedMarker> MarkerData {
            get {
                return markers;
            }
        }

        // Takes the mouse relative to SingleClubOverlay's left border.
        public T AddMarker<T>(double windowpos)
            where T : UserControl, IGloCommandMarker, new() {
            // Get the nearest valid time stamp and override user input.
            int tmp = Math.Max(0, timemap.PositionToTime(windowpos));
            double posOverride = timemap.TimeToPosition(tmp);
            return AddMarker<T>(posOverride, tmp);
        }

        // Takes a valid time in centiseconds.
        public T AddMarker<T>(int time)
            where T : UserControl, IGloCommandMarker, new() {
            time = Math.Max(0, time);
            return AddMarker<T>(timemap.TimeToPosition(time), time);
        }

        T AddMarker<T>(double windowpos, int fromTime_arg)
            where T : UserControl, IGloCommandMarker, new() {
            // A time already taken moves the new marker to the next free one, so no entry is overwritten.
            while(markers.ContainsKey(fromTime_arg)) windowpos = timemap.TimeToPosition(++fromTime_arg);

            TailedMarker tail = new TailedMarker();
            T marker = new T();
            tail.SetMarker<T>(marker);
            // Horizontal position (in the input)
            // Note that converting between these measures won't work because of roundoff errors.
            tail.SetValue(Canvas.LeftProperty, windowpos);
            double vertOS = 25;
            tail.SetValue(Canvas.TopProperty, vertOS);
            // Width of markers that don't self-size
            if(!marker.GetCommandData().SelfSizeWidth) {
                int fromTime = fromTime_arg;
                int toTime = fromTime + marker.Duration;
                double posLeft = windowpos;
                double posRight = timemap.TimeToPosition(toTime);
                marker.Width = Math.Max(5.0, posRight - posLeft);
            }
            // Record the time stamp based on its left position (so that it doesn't be affected when it self-resizes)
            marker.TimeStamp = timemap.PositionToTime(windowpos);
            // Action events
            marker.MouseLeftButtonDown += new MouseButtonEventHandler(SetHighLight);
            marker.LiveColourUpdate += new ColorUpdateEventHandler(m_LiveColourUpdate);
            // Event strategy: context=marker, event=mouse down, target=move-tail, strategy=right-click then drag
            tail.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(UserControl_PreviewMouseLeftButtonDown);
            // Event strategy: context=marker, event=mouse move, target=move-tail, strategy=capture
            tail.MouseMove += new MouseEventHandler(UserControl_MouseMove);
            // Anything that affects marker duration
            marker.DurationUpdate += new DurationUpdateEventHandler(m_MarkerDurationChanged);
            // Appending markers to the dictionary is OK as long as they happen to be added in correct chronological order.
            markers[marker.TimeStamp] = tail;
            // Tail length
            double tailPos = windowpos + marker.ActualWidth + 200.0;
            if(markers.Any(p => (p.Key > marker.TimeStamp))) {
                TailedMarker tmpTail = markers.First(p => (p.Key > marker.TimeStamp)).Value;
                int tmpTime = tmpTail.TimeStamp;
                tailPos = timemap.TimeToPosition(tmpTime);
                // In overwrite mode, this marker needs no further action other than to establish the present tail.
                if(Mode == EditMode.KeepEmptyTime) {
                    // In shunt mode, other markers must be shifted down the timeline depending on the value of the delta change
                    // Get a list of all keys to the right of marker
                    KeyValuePair<int, TailedMarker>[] rightMarkers = (markers.Where(p => (p.Key > marker.TimeStamp)).Reverse()).ToArray();
                    // Iterating from the rightmost key leftwards means each shifted marker lands
                    // on a key already vacated or beyond every remaining one, so no marker still
                    // waiting to move is overwritten. The array snapshot is required because the
                    // dictionary is modified inside the loop.
                    foreach(KeyValuePair<int, TailedMarker> tailer in rightMarkers) {
                        tailer.Value.TimeStamp += tail.Duration;
                        markers[tailer.Key + tail.Duration] = tailer.Value;
                        tailer.Value.SetValue(Canvas.LeftProperty, timemap.TimeToPosition(tailer.Key + tail.Duration));
                        markers.Remove(tailer.Key);
                    }
                }
            }
            // Change the tail length
            tail.TailLength = tailPos - (windowpos + marker.ActualWidth);
            // Turns out that order does matter in WPF so make sure tail goes in before control
            markerCanvas.Children.Add(tail);
            return marker;
        }

        void m_MarkerDurationChanged(IGloCommandMarker m, int delta) {
            int markerTimeStamp = m.TimeStamp;
            if(Mode == EditMode.KeepEmptyTime) {
                // Shunt all markers to the right of this one to accommodate the new size.
                AddTimeAfter(markerTimeStamp, delta);
            }
            // Positions and widths are recomputed after every duration change, in both modes, so
            // the resized marker is redrawn.
            timemap_ScaleUpdated();
        }

        private void AddTimeAfter(int timeToInsertAfter, int delta) {
            if(markers.Any(p => (p.Key > timeToInsertAfter))) {
                if(delta < 0) {
                    // A shrink is limited so the first marker to move stops just after the one
                    // before it, or at zero, and no two markers share a key.
                    int firstKey = markers.First(p => (p.Key > timeToInsertAfter)).Key;
                    delta = Math.Max(delta, markers.Keys.Where(k => (k < firstKey)).DefaultIfEmpty(-1).Max() + 1 - firstKey);
                }
                if(delta > 0) {
                    // Get markers to the right                    
                    var insertTimeFromRight = (from p in markers where (p.Key > timeToInsertAfter) select p).Reverse(); // must be reversed to avoid misplacement
                    var insertTimeFromRightArray = insertTimeFromRight.ToArray();
                    foreach(var ctrl in insertTimeFromRightArray) {
                        ctrl.Value.TimeStamp += delta;
                        // The marker is written under its new key before the old key is removed;
                        // reversing these two steps would remove the entry just written whenever
                        // delta is zero.
                        markers[ctrl.Key + delta] = ctrl.Value;
                        ctrl.Value.SetValue(Canvas.LeftProperty, timemap.TimeToPosition(ctrl.Key + delta));
                        markers.Remove(ctrl.Key);
                    }
                } else if(delta < 0) {
                    // Shifting left keeps ascending order for the same reason: the smallest key
                    // moves first into space that no remaining marker occupies, as the gap
                    // before it is at least the size of the shrink.
                    var insertTimeFromLeft = (from p in markers where (p.Key > timeToInsertAfter) select p);
                    var insertTimeFromLeftArray = insertTimeFromLeft.ToArray();
                    foreach(var ctrl in insertTimeFromLeftArray) {
                        ctrl.Value.TimeStamp += delta;
                        markers[ctrl.Key + delta] = ctrl.Value;
                        ctrl.Value.SetValue(Canvas.LeftProperty, timemap.TimeToPosition(ctrl.Key + delta));
                        markers.Remove(ctrl.Key);
                    }                    
                }
            }
        }

        void m_LiveColourUpdate(IGloCommandMarker m, Color c) {
            if(comPortSelected) {
                WriteColourCommandToPort(c);
            }
        }

        void EraseData() {
            markers.Clear();
            markerCanvas.Children.Clear();
        }

        internal void Clear() {
            markers.Clear();
            markerCanvas.Children.Clear();
        }
        #endregion

        #region Mouse Event Handlers
        void UserControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            draggedMarker = sender as UserControl;
            // The start point is taken relative to the window, so the drag delta keeps working
            // after the marker moves on the canvas.
            startPoint = e.GetPosition(null);
            // Get the marker position from the window
            markerStartX = (double)draggedMarker.GetValue(Canvas.LeftProperty);
            // The event is left unhandled so the marker itself still receives the click and can
            // raise the highlight.
            e.Handled = false;
        }

        void UserControl_MouseMove(object sender, MouseEventArgs e) {
            Point mousePos = e.GetPosition(null);
            Vector diff1 = mousePos - startPoint;
            // Do not show drag during marker creation
            if(e.LeftButton == MouseButtonState.Pressed && Math.Abs(diff1.X) > 0.0) {
                // This happens when the marker first moves
                if(draggedMarker != null) {
                    // Mouse capture and the button-up handler are attached once per drag;
                    // handlersSet is cleared again on release.
                    if(!handlersSet) {
                        draggedMarker.CaptureMouse();
                        draggedMarker.MouseLeftButtonUp += new MouseButtonEventHandler(UserControl_MouseLeftButtonUp);
                        handlersSet = true;
                    }
                    // Positions are snapped through a time value so the marker sits on a valid
                    // timestamp, which is never negative.
                    int tmp = Math.Max(0, timemap.PositionToTime(markerStartX + diff1.X));
                    double posOverride = timemap.TimeToPosition(tmp);
                    // Haha this thing still works in key value mode.
                    draggedMarker.SetValue(Canvas.LeftProperty, posOverride);
                }
            }
        }

        void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            draggedMarker.MouseLeftButtonUp -= new MouseButtonEventHandler(UserControl_MouseLeftButtonUp);
            draggedMarker.ReleaseMouseCapture();
            handlersSet = false;
            // DropMarker
            Point mousePos = e.GetPosition(null);
            Vector diff = mousePos - startPoint;
            if(draggedMarker is TailedMarker) {
                IGloCommandMarker theMarker = (draggedMarker as TailedMarker).CoreMarker;
                int oldTime = theMarker.TimeStamp;
                double posOverrideDouble = markerStartX + diff.X;
                theMarker.TimeStamp = Math.Max(0, timemap.PositionToTime(posOverrideDouble));
                // A time held by another marker moves this one to the next free time, so no entry is overwritten.
                while(markers.ContainsKey(theMarker.TimeStamp) && markers[theMarker.TimeStamp] != draggedMarker) theMarker.TimeStamp++;
                posOverrideDouble = timemap.TimeToPosition(theMarker.TimeStamp);
                // Update its position
                draggedMarker.SetValue(Canvas.LeftProperty, posOverrideDouble);
                // Update the dictionary
                markers.Remove(oldTime);
                markers[theMarker.TimeStamp] = draggedMarker as TailedMarker;
                // Update the spacing between the markers
                UpdateTailLengths();
            }
        }
        #endregion

        private void timemap_ScaleUpdated() {
            // Every canvas child is treated as a TailedMarker, so the canvas must hold only
            // TailedMarker instances.
            foreach(object child in markerCanvas.Children) {
                // Reset the position of the marker based on the time value
                int leftTime = (child as TailedMarker).TimeStamp;
                int rightTime = leftTime + (child as TailedMarker).Duration;
                double posOverride = timemap.TimeToPosition(leftTime);
                double posOverrideRight = timemap.TimeToPosition(rightTime);
                Canvas.SetLeft(child as UIElement, posOverride);
                // Only resize the markers that don't self size
                if(!(child as TailedMarker).GetCommandData().SelfSizeWidth) {
                    (child as TailedMarker).MarkerWidth = Math.Max(5.0, posOverrideRight - posOverride); // a 5 pixel reseve to capture mouse events.
                }
            }
            UpdateTailLengths();
        }

        void UpdateTailLengths() {
            // Alter the length of the tails to match
            int i = 0;
            // The array snapshot is in ascending time order, so each tail spans to the following
            // marker.
            KeyValuePair<int, TailedMarker>[] tailArray = markers.ToArray();
            if(tailArray.Count() > 0) {
                for(i = 1; i < tailArray.Count(); ++i) {
                    double tmpL = timemap.TimeToPosition(tailArray[i].Value.TimeStamp);
                    double tmpR = timemap.TimeToPosition(tailArray[i - 1].Value.TimeStamp);
                    tailArray[i - 1].Value.TailLength = tmpL - tmpR - (tailArray[i - 1].Value.CoreMarker as UserControl).ActualWidth;
                }
                // Last marker gets a fixed-length tail
                tailArray[i - 1].Value.TailLength = 200.0;
            }
        }
        #region Deletion handler
        public void DeleteHighLight(List<IGloCommandMarker> dellist) {
            foreach(var mark in dellist) {
                int m_time = mark.TimeStamp;
                if(markers.Any(p => (p.Value.CoreMarker == mark))) {
                    // The marker is removed only when it is still stored under its current
                    // timestamp, which guards against an entry that was replaced or rekeyed.
                    if((markers.ContainsKey(m_time)) && (markers[m_time].CoreMarker == mark)) {
                        markerCanvas.Children.Remove(markers[m_time]);
                        markers.Remove(m_time);
                    }
                }
            }
        }
        #endregion
        #region Setup
        void SetHighLight(object sender, MouseButtonEventArgs e) {
            OnHighlightUpdated(sender as IGloCommandMarker);
        }

        // Com port stuff
        private void comPortSelector_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // The selection handler reads the first added item, which is present whenever a new
            // selection is made.
            ComboBoxItem theSelectedItem = (ComboBoxItem)e.AddedItems[0];
            try {
                if((string)theSelectedItem.Tag == "Disable") {
                    _serialPort.Close();
                    comPortSelected = false;
                } else {
                    // The port is closed and the flag cleared before the port is renamed, because
                    // the port name cannot be changed while the port is open; the flag becomes
                    // true only after a successful open.
                    _serialPort.Close();
                    comPortSelected = false;
                    _serialPort.PortName = (string)theSelectedItem.Tag;
                    _serialPort.Open();
                    comPortSelected = true;
                }
            }
            catch(Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        // Member refresh to ensure it looks right.
        public bool AllowSimulation {
            set {
                __allowSim = value;
                comPortSelector.Visibility = __allowSim ? Visibility.Visible : Visibility.Collapsed;
            }
            get { return __allowSim; }
        }
        #endregion

        int _startTime = 0;

        #region Simulation Run
        public void RunSimulation() {
            RunSimulation(0);
        }

        public void RunSimulation(int t) {
            if(comPortSelected && __allowSim) {
                // Build command sequence
                simulationList = markers.Select(p => p.Value.CoreMarker).ToList();
                // Playback runs on a separate thread because it sleeps between commands and would
                // otherwise block the UI. The marker sequence is copied here, so edits made while
                // the thread plays don't change the collection it enumerates.
                simThread = new Thread(new ThreadStart(RunSimFunc));
                // Set time range
                _startTime = t;
                simThread.Start();
            }
        }

        private void RunSimFunc() {
            try {
                int last = _startTime;
                Color lastc = new Color();
                lastc.R = 0;
                lastc.G = 0;
                lastc.B = 0;
                foreach(var i in simulationList) {
                    var cl = i.GetCommandList();
                    foreach(var j in cl) {
                        // Commands before the start time are skipped, and last starts at the start
                        // time so the first played command waits only for the span after it.
                        if(j.Key >= _startTime) {
                            int tmpPause = Math.Max(0, j.Key - last);
                            // Command keys are in centiseconds, so multiplying by 10 yields
                            // milliseconds; a gap of 50 units gives a 500 ms pause.
                            Thread.Sleep(tmpPause * 10);
                            if(j.Value is GloAssemblyColor) {
                                WriteColourCommandToPort((j.Value as GloAssemblyColor).TargetColor);
                                lastc = (j.Value as GloAssemblyColor).TargetColor;
                                last = j.Key;
                            } else if(j.Value is GloAssemblyRamp) {
                                var ramp = j.Value as GloAssemblyRamp;
                                int progress = 0;
                                // A ramp is sent as a series of interpolated colours at most 10
                                // centiseconds apart; a 25 centisecond ramp sends colours at 40%, 80%
                                // and 100% progress.
                                while(progress < ramp.Duration) {
                                    int ElapseTime = Math.Min(10, ramp.Duration - progress);
                                    Thread.Sleep(ElapseTime * 10);
                                    progress += ElapseTime;
                                    Color tmpc = InterpolateColor(lastc, ramp.TargetColor, (double)progress / ramp.Duration);
                                    WriteColourCommandToPort(tmpc);
                                }
                                lastc = ramp.TargetColor;
                                // The ramp's elapsed duration is added to its key so the pause
                                // before the next command excludes time already spent ramping.
                                last = j.Key + progress;
                            }
                        } else {
                            last = _startTime;
                        }
                    }
                }
            }
            catch(Exception e) {
                string messageBoxText = "Could not write properly to the COM port. (" + e.Message + ")";
                string caption = "IO error";
                MessageBoxButton button = MessageBoxButton.OK;
                MessageBoxImage icon = MessageBoxImage.Error;
                MessageBox.Show(messageBoxText, caption, button, icon);
            }
        }

        private Color InterpolateColor(Color ci, Color cf, double p) {
            if(p < 0.0) p = 0.0;
            if(1.0 < p) p = 1.0;
            // Each channel is computed in double and then truncated, so with p clamped to 0..1 the
            // result stays between the two endpoint values and fits in a byte.
            byte R = (byte)(ci.R + (cf.R - ci.R) * p);
            byte G = (byte)(ci.G + (cf.G - ci.G) * p);
            byte B = (byte)(ci.B + (cf.B - ci.B) * p);
            return Color.FromRgb(R, G, B);
        }

        byte[] buffer = new byte[100];

        private void WriteColourCommandToPort(Color c) {
            // The lock serialises writes from the simulation thread and from live colour updates
            // raised on the UI thread, so the four bytes of one command are never interleaved with
            // another.
            lock(buffer) {
                // instruction plus 3 x 8bit colours
                buffer[0] = (byte)'c';
                buffer[1] = c.R;
                buffer[2] = c.G;
                buffer[3] = c.B;
                _serialPort.Write(buffer, 0, 4);
            }
        }
        #endregion
        #region IO
        public int MaxTime {
            get {
                // This returns the largest key, which is the start time of the last marker, not
                // its end time; it is 0 when there are no markers.
                return markers.Count() != 0 ? markers.Last().Key : 0;
            }
        }
        #endregion

        private void StackPanel_SizeChanged(object sender, SizeChangedEventArgs e) {
            // The canvas gets the panel width less 190 pixels, which leaves room for the port
            // selector.
            markerCanvas.Width = e.NewSize.Width - 190;
        }

        internal void InsertTime(double p, int InsertTime) {
            // Time is inserted after the timestamp under the given position, clamped to zero, so
            // markers to the right shift by InsertTime.
            int tmp = Math.Max(0, timemap.PositionToTime(p));
            AddTimeAfter(tmp,InsertTime);
            UpdateTailLengths();
        }
    }
}
