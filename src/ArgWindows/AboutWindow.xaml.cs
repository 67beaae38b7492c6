/*
 * A window whose only code-behind action is to close itself when its button is clicked. Its
 * content comes from the XAML that InitializeComponent loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace EffectGenerator.ArgWindows
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
