/*
 * Option page for code-generation and output-splitting settings. Five checkboxes and two text
 * boxes are filled from Settings.Default on construction and written back together when the page
 * unloads, provided the hosting Options window says to save.
 */
namespace ScpXmlCreator.OptionScreens {
    using System.Windows;
    using System.Windows.Controls;
    using ScpXmlCreator.Properties;

    /// <summary>
    /// Interaction logic for Languages.xaml
    /// </summary>
    public partial class Languages : UserControl {
        public Languages() {
            this.InitializeComponent();
            LoadValues();
        }

        /// <summary>
        /// Control and setting names differ in places; for example,
        /// cbSubstituteMacroTagForDirectory is backed by ReplaceDirectoryTag. Grid_Unloaded must
        /// write back to the same pairs.
        /// </summary>
        private void LoadValues() {
            this.cbSasLanguageGeneration.IsChecked = Settings.Default.SasLanguageGeneration;
            this.cbSplitXmlIntoHeaderFooterBody.IsChecked = Settings.Default.SplitXmlIntoHeaderFooterBody;
            this.cbAddFileIdentifier.IsChecked = Settings.Default.AddFileIdentifier;
            this.cbSplitGeneratedXmlByWorksheet.IsChecked = Settings.Default.SplitGeneratedXmlByWorksheet;
            this.cbSubstituteMacroTagForDirectory.IsChecked = Settings.Default.ReplaceDirectoryTag;
            this.tbMacroTag.Text = Settings.Default.MacroTagForDirectory;
            this.tbStringToReplaceWithMacro.Text = Settings.Default.ReplacementStringForMacroTag;
        }

        private void Grid_Unloaded(object sender, RoutedEventArgs e) {
            // Unloaded fires when Options swaps pages or closes; all seven values are stored and
            // Save persists them in one call.
            if (((Options)this.Tag).SaveSettings) {
                Settings.Default.SasLanguageGeneration = this.cbSasLanguageGeneration.IsChecked.Value;
                Settings.Default.SplitXmlIntoHeaderFooterBody = this.cbSplitXmlIntoHeaderFooterBody.IsChecked.Value;
                Settings.Default.AddFileIdentifier = this.cbAddFileIdentifier.IsChecked.Value;
                Settings.Default.SplitGeneratedXmlByWorksheet = this.cbSplitGeneratedXmlByWorksheet.IsChecked.Value;
                Settings.Default.ReplaceDirectoryTag = this.cbSubstituteMacroTagForDirectory.IsChecked.Value;
                Settings.Default.MacroTagForDirectory = this.tbMacroTag.Text;
                Settings.Default.ReplacementStringForMacroTag = this.tbStringToReplaceWithMacro.Text;
                Settings.Default.Save();
            }
        }
    }
}
