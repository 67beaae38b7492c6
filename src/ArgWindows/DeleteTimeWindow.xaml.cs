/*
 * A dialog that asks for a number of centiseconds. Set copies InsertLen's value into
 * CentiSecondsToDelete and closes, while Cancel closes and leaves it at 0.
 */
using System.Windows;
using System.Windows.Controls;

namespace EffectGenerator.ArgWindows
{
    public partial class DeleteTimeWindow : Window
    {
        /// <summary>
        /// Stays 0 unless the Set button was used, so callers can read it after the window closes.
        /// </summary>
        public int CentiSecondsToDelete = 0;
        public DeleteTimeWindow()
        {
            InitializeComponent();
        }

        private void setButton_Click(object sender, RoutedEventArgs e)
        {
            CentiSecondsToDelete = InsertLen.NumValue;
            this.Close();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
