/*
 * A dialog that asks for a length of time to insert. It exposes that length, in centiseconds,
 * through a public field that the caller reads after the window closes.
 */
using System.Windows;
using System.Windows.Controls;

namespace EffectGenerator.ArgWindows
{
    /// <summary>
    /// Interaction logic for InsertTimeWindow.xaml
    /// </summary>
    public partial class InsertTimeWindow : Window
    {
        /// <summary>
        /// This stays 0 when the window is cancelled or closed without pressing Set, so in those
        /// cases the caller reads 0.
        /// </summary>
        public int CentiSecondsToInsert = 0;

        public InsertTimeWindow()
        {
            InitializeComponent();
        }

        private void setButton_Click(object sender, RoutedEventArgs e)
        {
            CentiSecondsToInsert = InsertLen.NumValue;
            Close();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

       
    }
}
