/*
 * Timeline marker for a call to a named function from FunctionLibrary, drawn with a fixed purple
 * colour. It stores only the function's name, and every read of its data goes through __fundat.
 * That property looks the name up in the library, or returns a shared empty FunctionData until a
 * function is chosen. Its three menu commands all open the library picker. Assigning the chosen
 * function to Data relabels the marker and raises DurationUpdate with the change in length.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using EffectGenerator.GloAssembly;
using EffectGenerator.ArgWindows;
using EffectGenerator.Data;

namespace EffectGenerator
{
	/// <summary>
	/// Interaction logic for FunctionMarker.xaml
	/// </summary>

    public partial class FunctionMarker : UserControl, IGloCommandMarker
    {
        public static RoutedCommand SetFunctionCommand = new RoutedCommand();
        public static RoutedCommand EditFunctionCommand = new RoutedCommand();
        public static RoutedCommand EditFunctionCopyCommand = new RoutedCommand();

        /// <summary>
        /// functionSet stays false until Data is first assigned; while it is false, __fundat
        /// ignores functionName and returns emptyFunc.
        /// </summary>
        private bool functionSet = false;
        private string functionName = string.Empty;
        
        /// <summary>
        /// It is static, so one empty FunctionData is shared by every marker that has no function
        /// yet.
        /// </summary>
        private static FunctionData emptyFunc = new FunctionData();

		public FunctionMarker()
		{
			this.InitializeComponent();
            // Placeholder label, replaced with the function name by the Data setter.
            TextMarker.Text = "undefined";

            // All three commands run SetFunctionExecute. The bindings sit on the menu items
            // themselves, so each item handles its own command, and CanExecuteTrue keeps every
            // item enabled.
            CommandBinding callFuncCommandBinding = new CommandBinding(SetFunctionCommand, SetFunctionExecute, CanExecuteTrue);
            CommandBinding editFuncCommandBinding = new CommandBinding(EditFunctionCommand, SetFunctionExecute, CanExecuteTrue);
            CommandBinding editFuncCopyCommandBinding = new CommandBinding(EditFunctionCopyCommand, SetFunctionExecute, CanExecuteTrue);
            SetFunctionItem.CommandBindings.Add(callFuncCommandBinding);
            SetFunctionItem.Command = SetFunctionCommand;
            EditFunctionItem.CommandBindings.Add(editFuncCommandBinding);
            EditFunctionItem.Command = EditFunctionCommand;
            EditFunctionCopyItem.CommandBindings.Add(editFuncCopyCommandBinding);
            EditFunctionCopyItem.Command = EditFunctionCopyCommand;
		}

        #region Events

        public event ColorUpdateEventHandler LiveColourUpdate;
        public event ColorUpdateEventHandler EndColorUpdate;

        /// <summary>
        /// Raises EndColorUpdate with this marker as sender; it does nothing when there are no
        /// subscribers.
        /// </summary>
        public void OnEndColorUpdateEvent(System.Windows.Media.Color c)
        {
            if(EndColorUpdate != null)
            {
                EndColorUpdate(this, c);
            }
        }

        public event DurationUpdateEventHandler DurationUpdate;

        /// <summary>
        /// d is a change in duration, not a new total: the Data setter passes the new length minus
        /// the old one.
        /// </summary>
        public void OnDurationUpdate(int d)
        {
            if(DurationUpdate != null)
            {
                DurationUpdate(this, d);
            }
        }

        #endregion // Events

        #region InterfaceImplementations

        /// <summary>
        /// The result ignores t, so the marker reports purple at every time and at its end.
        /// </summary>
        public Color ColorAt(int t)
        {
            return Colors.Purple;
        }

        public Color EndColour
        {
            get
            {
                return Colors.Purple;
            }
        }

        #endregion // InterfaceImplementations

        private void CanExecuteTrue(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }


        private void SetFunctionExecute(object sender, ExecutedRoutedEventArgs e)
        {
            SelectFromLibrary selection = new SelectFromLibrary();
            // ShowDialog blocks until the picker closes. If nothing was chosen, SelectedFunction
            // is null and the marker stays as it was.
            selection.ShowDialog();

            if (selection.SelectedFunction != null)
            {
                this.Data = selection.SelectedFunction;
            }
        }

        /// <summary>
        /// Recomputed on every access. Once a function is set, it indexes
        /// FunctionLibrary.Instance.Library by the stored name, so it returns whatever the library
        /// holds under that name at that moment.
        /// </summary>
        private EffectGenerator.Data.FunctionData __fundat
        {
            get
            {
                if(this.functionSet)
                {
                    return FunctionLibrary.Instance.Library[functionName];
                }
                else
                {
                    return FunctionMarker.emptyFunc;
                }
            }
        }

        public int Duration
        {
            get 
            {
                // End of the last command in the list
                int len;
                // A null or empty command list counts as length 0 before the minimum below is
                // applied.
                if(__fundat.CommandList == null || __fundat.CommandList.Count() == 0)
                {
                    len = 0;
                }
                else
                {
                    // The length is the end time of the last entry in CommandList. For example, a
                    // last command with Timestamp 120 and Duration 30 gives 150.
                    len = __fundat.CommandList.Last().Timestamp + __fundat.CommandList.Last().Duration;
                }

                // Floor of 50: an empty function, or one ending at 20, still reports 50, while 150
                // stays 150.
                return Math.Max(len, 50);
            }
        }

        /// <summary>
        /// Returns the same FunctionData as Data, which is either the current library entry or the
        /// shared empty one.
        /// </summary>
        public GloCommandData GetCommandData()
        {
            return this.Data;
        }

        public FunctionData Data
        {
            get
            {
                return this.__fundat;
            }
            // value must be in FunctionLibrary under its FunctionName, where __fundat looks it up.
            set
            {
                // Duration is read before the switch, so hold measures the old function. For
                // example, old data without commands gives 50, and a new function ending at 150
                // then raises DurationUpdate(100).
                int hold = this.Duration;
                // The flag and the name are set before UpdateHeader and the second Duration read,
                // so both of them see the new function.
                this.functionSet = true;
                this.functionName = value.FunctionName;
                this.TextMarker.Text = value.FunctionName;
                UpdateHeader();
                OnDurationUpdate(this.Duration - hold);
            }
        }

        private void UpdateHeader()
        {
            // The header shows TimeStamp in seconds with up to two decimals, then the function
            // name. A zero TimeStamp prints nothing before the dash.
            this.Info.Header = string.Format("{0:#.##}", this.TimeStamp / (double)TimeLine.CENTISECONDS_PER_SECOND) + " - " + __fundat.FunctionName;
        }

        private int __time;
        public int TimeStamp
        {
            get
            {
                return this.__time;
            }

            set
            {
                this.__time = value;
                // Setting TimeStamp refreshes the header, so its time part stays current.
                UpdateHeader();
            }
        }

        /// <summary>
        /// Write-only: a highlighted marker gets a border of thickness 2, otherwise 1.
        /// </summary>
        public bool HighLight
        {
            set
            {
                if (value)
                {
                    this.edge.BorderThickness = new Thickness(2);
                }
                else
                {
                    this.edge.BorderThickness = new Thickness(1);
                }
            }
        }

        /// <summary>
        /// Returns a new, empty dictionary on every call; the function's commands are not listed
        /// here.
        /// </summary>
        public SortedDictionary<int, GloAssemblyCommand> GetCommandList()
        {
            SortedDictionary<int, GloAssemblyCommand> ret = new SortedDictionary<int, GloAssemblyCommand>();

            return ret;
        }

	}

}
