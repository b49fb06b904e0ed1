/*
 * Option page with one checkbox, loaded from Settings.Default and saved back on unload.
 */
namespace ScpXmlCreator.OptionScreens {
    using System.Windows;
    using System.Windows.Controls;
    using ScpXmlCreator.Properties;

    /// <summary>
    /// Interaction logic for General.xaml
    /// </summary>
    public partial class General : UserControl {
        public General() {
            InitializeComponent();
            LoadValues();
        }

        private void LoadValues() {
            cbExecuteSCP.IsChecked = Settings.Default.ExecuteSCPUponCompletion;
        }

        private void Grid_Unloaded(object sender, RoutedEventArgs e) {
            // Saves only when the Options window in Tag has SaveSettings true, which bOk_Click
            // sets.
            if (((Options)Tag).SaveSettings) {
                Settings.Default.ExecuteSCPUponCompletion = cbExecuteSCP.IsChecked.Value;
                Settings.Default.Save();
            }
        }
    }
}
