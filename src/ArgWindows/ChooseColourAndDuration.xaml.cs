/*
 * Dialog for editing a block's colour and duration. While the user changes the colour picker, each
 * colour it passes through is forwarded through ColorUpdated for a live preview. Setting
 * Parameters loads a BlockColourData into the controls. Pressing OK copies the picker colour and
 * the duration back into the held data and closes the dialog; Cancel closes it and leaves that
 * data as it was.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GloLanguageSupport;
using EffectGenerator.Data;

namespace EffectGenerator.ArgWindows
{
	/// <summary>
	/// Interaction logic for ChooseColourAndDuration.xaml
	/// </summary>
	public partial class ChooseColourAndDuration : Window
	{

        public ChooseColourAndDuration()
		{
			this.InitializeComponent();
            // Every colour change, not only the final one, is handed to OnColorUpdated and then on
            // to any listeners.
            this.colorPick.SelectedColorChanging += new SelectedColorChangingHandler(colorPick_SelectedColorChanging);
		}

        void colorPick_SelectedColorChanging(object sender, SelectedColorEventArgs e)
        {
            this.OnColorUpdated(e.SelectedColor);
        }

        private BlockColourData __data = new BlockColourData();

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            this.__data.Color = this.colorPick.SelectedColor;
            this.__data.Duration = this.durationNum.NumValue;
            this.Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #region event

        public event ILiveColourUpdateEventHandler ColorUpdated;
        private void OnColorUpdated(Color c)
        {
            // With no subscribers the colour change is simply dropped.
            if (ColorUpdated != null)
            {
                ColorUpdated(c);
            }
        }

        #endregion // event

        public BlockColourData Parameters
        {
            get
            {
                return this.__data;
            }

            set
            {
                // The held data is replaced before its values are pushed into the controls, so a
                // later OK writes into this new value.
                this.__data = value;
                this.colorPick.SelectedColor = this.__data.Color;
                this.durationNum.NumValue = this.__data.Duration;
            }
        }
	}
}
