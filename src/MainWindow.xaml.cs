/*
 * Edits one track of timed colour, block colour, ramp, strobe, comment and function markers
 * through menu handlers. The track context menu records where it opened, and its items add
 * markers, insert or delete time, or play from that point. The file menu saves and reopens the
 * track as an XML list of command data and exports it as assembly text with delays filling the
 * gaps. A selection, built by clicking markers, can be deleted or turned into a named function in
 * the shared FunctionLibrary. The selection list is emptied whenever the track is cleared, so it
 * never refers to markers that have left the track.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;
using Microsoft.Win32;
using EffectGenerator.ArgWindows;
using EffectGenerator.Data;
using EffectGenerator.GloAssembly;

namespace EffectGenerator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The markers clicked into the selection, in the order they were clicked.
        /// </summary>
        private List<IGloCommandMarker> __selected = new List<IGloCommandMarker>();

        /// <summary>
        /// Where the track's context menu was opened, on the marker canvas.
        /// </summary>
        private double __menuX = 0;

        public MainWindow()
        {
            InitializeComponent();
            // The track shares the TimeLine singleton that the zoom items rescale and that
            // PlayFromHereItem_Click uses to turn a canvas position into a time.
            clubTrack.SetTimeReference(TimeLine.Instance());
            clubTrack.HighlightUpdated += new SingleClubOverlay.HighlightUpdatedEventHandler(clubTrack_HighlightUpdated);
        }

        void clubTrack_HighlightUpdated(SingleClubOverlay bar, IGloCommandMarker m)
        {
            // A second click on a marker takes it out of the selection again.
            bool select = !__selected.Remove(m);
            // Remove returns true only when the marker was already selected, so clicks toggle it:
            // clicking A, then B, then A again leaves the list as [B] with A unhighlighted.
            if (select)
            {
                __selected.Add(m);
            }
            m.HighLight = select;
        }

        #region Track context menu
        private void clubTrack_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // This handler runs before any menu item is clicked, so every item handler below reads
            // the X that was recorded when this menu opened, measured on markerCanvas.
            __menuX = Mouse.GetPosition(clubTrack.markerCanvas).X;
        }

        private void AddColourItem_Click(object sender, RoutedEventArgs e)
        {
            clubTrack.AddMarker<SingleColorMarker>(__menuX);
        }

        private void AddBlockColourItem_Click(object sender, RoutedEventArgs e)
        {
            clubTrack.AddMarker<BlockColourMarker>(__menuX);
        }

        private void AddRampItem_Click(object sender, RoutedEventArgs e)
        {
            clubTrack.AddMarker<RampMarker>(__menuX);
        }

        private void AddStrobeItem_Click(object sender, RoutedEventArgs e)
        {
            clubTrack.AddMarker<StrobeMarker>(__menuX);
        }

        private void AddCommentItem_Click(object sender, RoutedEventArgs e)
        {
            clubTrack.AddMarker<CommentMarker>(__menuX);
        }

        private void AddFunctionItem_Click(object sender, RoutedEventArgs e)
        {
            clubTrack.AddMarker<FunctionMarker>(__menuX);
        }

        private void InsertTimeItem_Click(object sender, RoutedEventArgs e)
        {
            InsertTimeWindow win = new InsertTimeWindow();
            win.ShowDialog();
            // Only a non-zero amount reaches the track.
            if (win.CentiSecondsToInsert != 0)
            {
                clubTrack.InsertTime(__menuX, win.CentiSecondsToInsert);
            }
        }

        private void DeleteTimeItem_Click(object sender, RoutedEventArgs e)
        {
            DeleteTimeWindow win = new DeleteTimeWindow();
            win.ShowDialog();
            if (win.CentiSecondsToDelete != 0)
            {
                // Deleting time reuses InsertTime with the amount negated, so deleting 50
                // centiseconds calls InsertTime(x, -50).
                clubTrack.InsertTime(__menuX, -win.CentiSecondsToDelete);
            }
        }

        private void PlayFromHereItem_Click(object sender, RoutedEventArgs e)
        {
            clubTrack.RunSimulation(TimeLine.Instance().PositionToTime(__menuX));
        }
        #endregion

        #region File menu
        private void NewItem_Click(object sender, RoutedEventArgs e)
        {
            clubTrack.Clear();
            // The selection is emptied together with the track.
            __selected.Clear();
        }

        /// <summary>
        /// One entry per marker, in time order, each a copy of its data at the marker's time.
        /// </summary>
        private void SaveItem_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Sequence (*.xml)|*.xml";
            if (dlg.ShowDialog(this) == true)
            {
                List<GloCommandData> list = new List<GloCommandData>();
                foreach (TailedMarker m in clubTrack.MarkerData.Values)
                {
                    GloCommandData d = m.GetCommandData().Clone();
                    // The marker's TimeStamp is written into the entry, and OpenItem_Click later
                    // passes it back to AddMarker.
                    d.Timestamp = m.TimeStamp;
                    list.Add(d);
                }
                using (StreamWriter w = new StreamWriter(dlg.FileName))
                {
                    new XmlSerializer(typeof(List<GloCommandData>)).Serialize(w, list);
                }
            }
        }

        /// <summary>
        /// The entries come in time order, so no marker added here shunts another.
        /// </summary>
        private void OpenItem_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Sequence (*.xml)|*.xml";
            if (dlg.ShowDialog(this) != true)
            {
                return;
            }
            List<GloCommandData> list;
            // If reading or parsing fails, the message is shown and the method returns before
            // Clear, so the current track is left untouched.
            try
            {
                using (StreamReader r = new StreamReader(dlg.FileName))
                {
                    list = (List<GloCommandData>)new XmlSerializer(typeof(List<GloCommandData>)).Deserialize(r);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            clubTrack.Clear();
            __selected.Clear();
            // An entry whose type matches none of the branches below is skipped and gets no
            // marker.
            foreach (GloCommandData d in list)
            {
                if (d is ColourCommand)
                {
                    clubTrack.AddMarker<SingleColorMarker>(d.Timestamp).ColorValue = (d as ColourCommand).Color;
                }
                else if (d is BlockColourData)
                {
                    BlockColourMarker block = clubTrack.AddMarker<BlockColourMarker>(d.Timestamp);
                    block.ColorValue = (d as BlockColourData).Color;
                    block.Duration = d.Duration;
                }
                else if (d is RampCommandData)
                {
                    clubTrack.AddMarker<RampMarker>(d.Timestamp).Parameters = d as RampCommandData;
                }
                else if (d is SlideStrobeCommandData)
                {
                    clubTrack.AddMarker<StrobeMarker>(d.Timestamp).SlideStrobeParams = d as SlideStrobeCommandData;
                }
                else if (d is CommentData)
                {
                    clubTrack.AddMarker<CommentMarker>(d.Timestamp).Data = d as CommentData;
                }
                else if (d is FunctionData)
                {
                    // The function is registered in the library before its marker is placed on the
                    // track.
                    FunctionLibrary.Instance.AddFunction(d as FunctionData);
                    clubTrack.AddMarker<FunctionMarker>(d.Timestamp).Data = d as FunctionData;
                }
            }
        }

        /// <summary>
        /// Every marker's commands merged in time order, a later marker's replacing an earlier
        /// one's at the same time, each preceded by a delay for the gap since the last one ended.
        /// </summary>
        private void ExportItem_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Assembly text (*.txt)|*.txt";
            if (dlg.ShowDialog(this) != true)
            {
                return;
            }
            // The dictionary is keyed by time and enumerates in ascending key order, and assigning
            // by key lets a later marker's command replace one already stored at the same time.
            SortedDictionary<int, GloAssemblyCommand> commands = new SortedDictionary<int, GloAssemblyCommand>();
            foreach (TailedMarker m in clubTrack.MarkerData.Values)
            {
                foreach (KeyValuePair<int, GloAssemblyCommand> c in m.CoreMarker.GetCommandList())
                {
                    commands[c.Key] = c.Value;
                }
            }
            List<string> lines = new List<string>();
            // Traced example: a ramp at 0 lasting 100 followed by a command at 150 produces ramp,
            // a delay at 100 lasting 50, then the command. If the second command were at 80
            // instead, no delay is written, because 80 is not past 100, and last becomes 80.
            int last = 0;
            foreach (KeyValuePair<int, GloAssemblyCommand> c in commands)
            {
                if (c.Key > last)
                {
                    GloAssemblyDelay delay = new GloAssemblyDelay();
                    delay.TimeStamp = last;
                    delay.Duration = c.Key - last;
                    lines.Add(delay.ToText());
                }
                lines.Add(c.Value.ToText());
                // A ramp's own duration is time already passed, as in the club playback.
                last = c.Key + (c.Value is GloAssemblyRamp ? (c.Value as GloAssemblyRamp).Duration : 0);
            }
            File.WriteAllLines(dlg.FileName, lines);
        }
        #endregion

        #region Edit menu
        private void DeleteSelectedItem_Click(object sender, RoutedEventArgs e)
        {
            // The track receives the list of selected markers, and the list is then emptied.
            clubTrack.DeleteHighLight(__selected);
            __selected.Clear();
        }

        /// <summary>
        /// The selected markers' data in time order, timed from the earliest of them.
        /// </summary>
        private void MakeFunctionItem_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, no dialog is shown and no function is made.
            if (__selected.Count == 0)
            {
                return;
            }
            // Sorting by TimeStamp makes the result independent of click order, and ordered[0] is
            // the earliest marker.
            List<IGloCommandMarker> ordered = __selected.OrderBy(m => m.TimeStamp).ToList();
            List<GloCommandData> commands = new List<GloCommandData>();
            foreach (IGloCommandMarker m in ordered)
            {
                // The marker's TimeStamp, since a function marker's data is the library's entry.
                GloCommandData d = m.GetCommandData().Clone();
                // Markers at 300 and 120 give entries at 180 and 0.
                d.Timestamp = m.TimeStamp - ordered[0].TimeStamp;
                commands.Add(d);
            }
            FunctionData func = new FunctionData();
            func.CommandList = commands;

            GetFunctionParameters win = new GetFunctionParameters();
            win.NumberOfCommands = commands.Count;
            // Duration is read from func only after CommandList has been assigned.
            win.Duration = func.Duration;
            win.ShowDialog();
            // If the dialog does not report valid values, the function is discarded and the
            // library is left unchanged.
            if (win.ValuesOk)
            {
                func.FunctionName = win.FunctionName;
                FunctionLibrary.Instance.AddFunction(func);
            }
        }

        private void OverwriteItem_Click(object sender, RoutedEventArgs e)
        {
            // When the item is checked, the track overwrites empty time; when it is unchecked, the
            // track keeps empty time.
            clubTrack.Mode = overwriteItem.IsChecked
                ? SingleClubOverlay.EditMode.OverwriteEmptyTime
                : SingleClubOverlay.EditMode.KeepEmptyTime;
        }
        #endregion

        #region View, Club and Help menus
        private void ZoomInItem_Click(object sender, RoutedEventArgs e)
        {
            // Each zoom-in doubles the shared scale, so three zoom-ins give eight times the
            // starting scale.
            TimeLine.Instance().Scale *= 2;
        }

        private void ZoomOutItem_Click(object sender, RoutedEventArgs e)
        {
            // Halving the scale undoes one zoom-in exactly.
            TimeLine.Instance().Scale /= 2;
        }

        private void PlayItem_Click(object sender, RoutedEventArgs e)
        {
            // This starts the simulation without a start time, unlike PlayFromHereItem_Click,
            // which starts at the time under the point where the menu opened.
            clubTrack.RunSimulation();
        }

        private void AboutItem_Click(object sender, RoutedEventArgs e)
        {
            new AboutWindow().ShowDialog();
        }
        #endregion
    }
}
