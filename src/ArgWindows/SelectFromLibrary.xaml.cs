/*
 * Lets the user pick one function from the shared FunctionLibrary. The constructor fills a combo
 * box with one item per library entry, showing the entry's name and storing its FunctionData in
 * the item's Tag. Each selection change copies that Tag into a field, and SelectedFunction returns
 * it after the window closes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using EffectGenerator.Data ;

namespace EffectGenerator.ArgWindows
{
    /// <summary>
    /// Interaction logic for SelectFromLibrary.xaml
    /// </summary>
    public partial class SelectFromLibrary : Window
    {
        /// <summary>
        /// Null until the user picks an item in the combo box; after that it holds the last item
        /// picked.
        /// </summary>
        FunctionData __selected = null ;

        public SelectFromLibrary()
        {
            InitializeComponent();

            Dictionary<string, FunctionData> lib = FunctionLibrary.Instance.Library;

            // If Library is null, the combo box is left empty.
            if (lib!= null)
            {
                // build combobox from the function library.

                foreach (KeyValuePair<string, FunctionData> kvp in lib)
                {
                    ComboBoxItem i = new ComboBoxItem();
                    
                    i.Tag = kvp.Value;
                    i.Content = kvp.Key;
                    functionCombo.Items.Add(i);
                }

            }
        }

        public FunctionData SelectedFunction
        {
            get { return __selected; }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void functionCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddedItems[0] is the newly selected ComboBoxItem. Its Tag is the FunctionData placed
            // there when the list was built.
            ComboBoxItem s = (ComboBoxItem) e.AddedItems[0] ;
            FunctionData f = (FunctionData)s.Tag;

            __selected = f;
        }
    }

    
}
