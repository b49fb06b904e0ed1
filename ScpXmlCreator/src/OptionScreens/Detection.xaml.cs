/*
 * Option page for detection settings. It fills its controls from Settings.Default and keeps
 * Common's data-range and row/column handling in step with the combo boxes as they change. It
 * writes all four values back on unload only when the hosting Options window, held in Tag, has
 * SaveSettings set.
 */
namespace ScpXmlCreator.OptionScreens {
    using System.Windows;
    using System.Windows.Controls;
    using ScpXmlCreator.Properties;

    /// <summary>
    /// Interaction logic for Detection.xaml
    /// </summary>
    public partial class Detection : UserControl {
        public Detection() {
            this.InitializeComponent();
            this.LoadValues();
            // Pushes the loaded data-range choice to Common at once, so Common matches the stored
            // setting before the user changes anything.
            Common.SetDataRangeHandling(this.cbDataRangeHandling.Text);
        }

        private void LoadValues() {
            this.cbRowColumnSizeHandling.Text = Settings.Default.RowColumnSizeHandling;
            this.cbCharCheck.IsChecked = Settings.Default.CharChecking;
            this.cbDataRangeHandling.Text = Settings.Default.DataRangeHandling;
            this.tbDataLabel.Text = Settings.Default.DataLabel;
        }

        private void Grid_Unloaded(object sender, RoutedEventArgs e) {
            // Tag must be the Options window, or the cast fails. Cancel leaves SaveSettings false,
            // so nothing is stored here.
            if (((Options)this.Tag).SaveSettings) {
                Settings.Default.RowColumnSizeHandling = this.cbRowColumnSizeHandling.Text;
                Settings.Default.CharChecking = this.cbCharCheck.IsChecked.Value;
                Settings.Default.DataRangeHandling = this.cbDataRangeHandling.Text;
                Settings.Default.DataLabel = this.tbDataLabel.Text;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// The label box is shown only for "Create system data ranges"; the string must match the
        /// ComboBoxItem content exactly. The selected item is read, as Text still holds the
        /// previous choice during SelectionChanged.
        /// </summary>
        private void cbDataRangeHandling_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            string choice = ((ComboBoxItem)this.cbDataRangeHandling.SelectedItem).Content.ToString();
            if (choice == "Create system data ranges") {
                this.tbDataLabel.Visibility = Visibility.Visible;
                this.lblDataLabel.Visibility = Visibility.Visible;
            }
            else {
                this.tbDataLabel.Visibility = Visibility.Hidden;
                this.lblDataLabel.Visibility = Visibility.Hidden;
            }
            Common.SetDataRangeHandling(choice);
        }

        private void cbRowColumnSizeHandling_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Unlike the other values, this one is stored in Settings.Default on selection rather
            // than on unload. It is stored before SetRowColumnHandling is called, which takes no
            // argument.
            Settings.Default.RowColumnSizeHandling = ((ComboBoxItem)this.cbRowColumnSizeHandling.SelectedItem).Content.ToString();
            Common.SetRowColumnHandling();
        }
    }
}
