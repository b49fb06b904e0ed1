/*
 * Settings dialog in which a tree view picks the option page that fills the panel, each page built
 * fresh with this window in its Tag. OK and Cancel set SaveSettings and close. The pages read that
 * flag in their Unloaded handlers to decide whether to store their values.
 */
namespace ScpXmlCreator {
    using System.Windows;
    using System.Windows.Controls;
    using ScpXmlCreator.Properties;

    /// <summary>
    /// Interaction logic for Options.xaml
    /// </summary>
    public partial class Options : Window {
        public Options() {
            InitializeComponent();

            ((TreeViewItem)this.tvMain.Items[0]).IsSelected = true;
        }
        public bool SaveSettings { get; set; }

        private void TreeViewItem_Selected(object sender, RoutedEventArgs e) {
            TreeViewItem tvi = (TreeViewItem)this.tvMain.SelectedItem;
            tvi.Focus();
            // Headers are matched as exact strings; any other header leaves the current page in
            // place.
            switch (tvi.Header.ToString()) {
                case "General":
                    LoadGeneralScreen();
                    break;
                case "Detection":
                    LoadDetectionScreen();
                    break;
                case "Languages":
                    LoadLanguageScreen();
                    break;
            }
        }

        private void LoadDetectionScreen() {
            OptionScreens.Detection dSettings = new OptionScreens.Detection();
            dSettings.Tag = this;
            // Clearing unloads the previous page. SaveSettings stays false until OK is pressed, so
            // switching pages does not save that page's values.
            dpOptionScreen.Children.Clear();
            dpOptionScreen.Children.Add(dSettings);
            dpButtons.Visibility = Visibility.Visible;
        }

        private void LoadGeneralScreen() {
            OptionScreens.General gSettings = new OptionScreens.General();
            gSettings.Tag = this;
            dpOptionScreen.Children.Clear();
            dpOptionScreen.Children.Add(gSettings);
            dpButtons.Visibility = Visibility.Visible;
        }

        private void LoadLanguageScreen() {
            OptionScreens.Languages lSettings = new OptionScreens.Languages();
            lSettings.Tag = this;
            dpOptionScreen.Children.Clear();
            dpOptionScreen.Children.Add(lSettings);
            dpButtons.Visibility = Visibility.Visible;
        }

        private void bCancel_Click(object sender, RoutedEventArgs e) {
            // The flag is set before Close because closing unloads the shown page, whose handler
            // reads it.
            this.SaveSettings = false;
            this.Close();
        }

        private void bOk_Click(object sender, RoutedEventArgs e) {
            this.SaveSettings = true;
            this.Close();
        }
    }
}
