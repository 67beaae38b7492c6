/*
 * Timeline marker for a comment: it holds a CommentData whose text is shown in TextMarker and
 * whose timestamp drives the menu header. Its menu item opens CommentArgsWindow, and the edited
 * text is written back into that data. As a command marker it has a fixed duration of 1, reports
 * purple and produces no assembly commands, so a comment changes only the display.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using EffectGenerator.ArgWindows;


namespace EffectGenerator
{
    /// <summary>
    /// Interaction logic for CommentMarker.xaml
    /// </summary>
    public partial class CommentMarker : UserControl, IGloCommandMarker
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

        public Color ColorAt(int t)
        {
            // Comments have no colour of their own; every time returns purple, matching EndColour.
            return Colors.Purple;
        }

        public Color EndColour
        {
            get { return Colors.Purple;}
        }

        public static RoutedCommand SetCommentCommand = new RoutedCommand();
       
        private void SetCommentCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void SetCommentExecute(object sender, ExecutedRoutedEventArgs e)
        {
            CommentArgsWindow argwin = new CommentArgsWindow();
        
            // The dialog starts from the current text, and because Cancel leaves Comment as set
            // here, cancelling writes the old text back unchanged.
            argwin.Comment = __comm.Text;
            argwin.ShowDialog();

            __comm.Text = argwin.Comment;
            TextMarker.Text = __comm.Text;


        
        }
        #region IGloCommandMarker Members

        public int Duration
        {
            get { return 1; }
        }

        #endregion
        Data.CommentData __comm = new Data.CommentData();
        public CommentMarker()
        {
            InitializeComponent();
            __comm.Text = "Comment";
            TextMarker.Text = __comm.Text;

            CommandBinding binding = new CommandBinding(
                SetCommentCommand,
                new ExecutedRoutedEventHandler(SetCommentExecute),
                new CanExecuteRoutedEventHandler(SetCommentCanExecute));

            // The binding sits on the menu item itself, so the item finds these handlers when it
            // raises the command.
            SetParamsItem.CommandBindings.Add(binding);
            SetParamsItem.Command = SetCommentCommand;
        }



        #region IGloCommandMarker Members

        public Data.GloCommandData GetCommandData()
        {
            return Data;
        }

        #endregion

        public Data.CommentData Data
        {
            get { return  __comm; }
            set
            {
                // Replacing the data refreshes the label but not the header; the header changes
                // only through the TimeStamp setter.
                __comm = value;
                TextMarker.Text = value.Text;
            }
        }

        private void UpdateHeader()
        {
            // Timestamp is divided by the centisecond constant to get seconds; the "#.##" format
            // drops trailing zeros and the leading zero, so 0.5 reads ".5 - comment" and 0 reads "
            // - comment".
            Info.Header = string.Format("{0:#.##}", __comm.Timestamp / (double)TimeLine.CENTISECONDS_PER_SECOND) + " - comment";
        }

        public int TimeStamp
        {
            get
            {
                return __comm.Timestamp;
            }
            set
            {
                __comm.Timestamp = value;
                UpdateHeader();
            }
        }
        #region IGloCommandMarker Members


        public bool HighLight
        {
            set
            {
                edge.BorderThickness = new Thickness((value) ? 2 : 1);
            }
        }


        /// <summary>
        /// A comment emits no assembly commands, so the returned dictionary is always empty.
        /// </summary>
        public SortedDictionary<int, GloAssembly.GloAssemblyCommand> GetCommandList()
        {
            SortedDictionary<int, GloAssembly.GloAssemblyCommand> comms = new SortedDictionary<int, GloAssembly.GloAssemblyCommand>();
            return comms;
        }

        #endregion
    }
}
