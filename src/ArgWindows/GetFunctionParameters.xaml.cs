/*
 * Dialog that displays a command count and a duration and asks for a function name. ValuesOk
 * becomes true only when OK is pressed with a non-empty name, which separates a confirmed name
 * from a cancelled dialog.
 */
using System.Windows;
using System.Windows.Controls;

namespace EffectGenerator.ArgWindows
{
	/// <summary>
	/// Interaction logic for GetFunctionParameters.xaml
	/// </summary>
	public partial class GetFunctionParameters : Window
	{
        public bool ValuesOk = false;

		public GetFunctionParameters()
		{
			this.InitializeComponent();
		}

        public int NumberOfCommands
        {
            set
            {
                this.numCommands.Text = value.ToString();
            }
        }

        public int Duration
        {
            set
            {
                // The duration is divided by TimeLine.CENTISECONDS_PER_SECOND and shown with up to
                // two decimals; a zero result prints as an empty string, because # digits omit
                // zero.
                this.DurationText.Text = string.Format("{0:#.##}", value / (double)TimeLine.CENTISECONDS_PER_SECOND);
            }
        }

        public string FunctionName
        {
            get { return this.functionName.Text; }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // With an empty name OK does nothing, and the dialog stays open.
            if (this.functionName.Text != string.Empty)
            {
                this.ValuesOk = true;
                Close();
            }
        }
	}
}
