/*
 * Modal dialog for editing a comment string: setting Comment fills the text box, the Set button
 * copies the box back into Comment and closes, and Cancel closes without copying, so Comment keeps
 * its last set value.
 */
using System.Windows;
using System.Windows.Controls;

namespace EffectGenerator.ArgWindows
{
    /// <summary>
    /// Interaction logic for CommentArgsWindow.xaml
    /// </summary>
    public partial class CommentArgsWindow : Window
    {
        string __comment;

        public CommentArgsWindow()
        {
            InitializeComponent();
        }

        public string Comment
        {
            get { return __comment; }
            set { 
                __comment = value;
                textBox1.Text = value;
            }
        }

        private void setButton_Click(object sender, RoutedEventArgs e)
        {
            __comment = textBox1.Text;
            this.Close();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
