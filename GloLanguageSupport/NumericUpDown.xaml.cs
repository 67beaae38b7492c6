using System;
using System.Windows;
using System.Windows.Controls;

namespace GloLanguageSupport
{
    /// <summary>
    /// Interaction logic for NumericUpDown.xaml: a whole number, never below 0.
    /// </summary>
    public partial class NumericUpDown : UserControl
    {
        private int __numValue = 0;

        public NumericUpDown()
        {
            InitializeComponent();
        }

        public int NumValue
        {
            get { return __numValue; }
            set
            {
                __numValue = Math.Max(0, value);
                valueText.Text = __numValue.ToString();
            }
        }

        /// <summary>
        /// Text that is not a whole number leaves NumValue as it was.
        /// </summary>
        private void valueText_TextChanged(object sender, TextChangedEventArgs e)
        {
            int v;
            if (int.TryParse(valueText.Text, out v))
            {
                __numValue = Math.Max(0, v);
            }
        }

        private void upButton_Click(object sender, RoutedEventArgs e)
        {
            NumValue = NumValue + 1;
        }

        private void downButton_Click(object sender, RoutedEventArgs e)
        {
            NumValue = NumValue - 1;
        }
    }
}
