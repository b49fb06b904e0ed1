/*
 * Runs the window that collects the conversion inputs: the source workbook, the SCP output
 * directory, the stylesheet file, the output Excel file, the PDF, HTML and Excel 2007 flags, and a
 * license file. The fields are loaded from application settings at construction and written back
 * by SaveSettings on OK and on closing. OK trims and checks the paths, offers to create missing
 * directories, saves settings and runs Writer.Process. When the ExecuteSCPUponCompletion setting
 * is on, it then passes the output SCP file and optional license to Main.Execute. The browse
 * handlers only fill text boxes from file or folder dialogs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Microsoft.Win32;
using Lorrivan.Core;
using Lorrivan.DalnoVel;

namespace ScpXmlCreator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            try
            {
                // ReadStoredValues must follow InitializeComponent, since the text boxes and check
                // boxes it fills are created there.
                InitializeComponent();
                this.ReadStoredValues();
            }
            catch ( Exception ex )
            {
                throw ex;
            }
        }

        /// <summary>
        /// Loads the same eight settings that SaveSettings writes back, so the fields reopen with
        /// the values from the last save.
        /// </summary>
        private void ReadStoredValues()
        {
            this.tbExistingFile.Text = Properties.Settings.Default.ExcelFile;
            this.tbOutputScpDirectory.Text = Properties.Settings.Default.ScpDirectory;
            this.tbOutputStylesheetFile.Text = Properties.Settings.Default.StylesheetFile;
            this.tbOutputExcelFile.Text = Properties.Settings.Default.OutputExcelFile;
            this.cbPDF.IsChecked = Properties.Settings.Default.OutputPdf;
            this.cbHTML.IsChecked = Properties.Settings.Default.OutputHtml;
            this.cbExcel2007.IsChecked = Properties.Settings.Default.Excel2007Format;
            this.tbLicenseFile.Text = Properties.Settings.Default.LicenseFile;
        }

        private void bExistingFile_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
                ofd.Filter = "Excel Files (*.xls, *.xlsx)|*.xls;*.xlsx|All Files (*.*)|*.*";
                ofd.Multiselect = false;

                //Make sure we have a valid file we can send to the dialog
                FileInfo fi = FileOperations.GetValidFile( this.tbExistingFile.Text );
                if ( fi.Exists )
                {
                    ofd.InitialDirectory = fi.DirectoryName;
                }

                if ( ofd.ShowDialog() == true )
                {
                    this.tbExistingFile.Text = ofd.FileName;
                }
            }
            catch ( Exception ex )
            {
                System.Windows.MessageBox.Show( "Exception thrown: " + ex.ToString() );
            }
        }

        private void bOutputScpDirectory_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
                // The dialog starts at whatever path is typed; only OK replaces the text.
                fbd.SelectedPath = this.tbOutputScpDirectory.Text;
                DialogResult dr = fbd.ShowDialog();

                if ( dr == System.Windows.Forms.DialogResult.OK )
                    this.tbOutputScpDirectory.Text = fbd.SelectedPath;
            }
            catch ( Exception ex )
            {
                System.Windows.MessageBox.Show( "Exception thrown: " + ex.ToString() );
            }
        }

        private void bCancel_Click( object sender, RoutedEventArgs e )
        {
            // Closing the window raises Window_Closing, so Cancel still saves the current field
            // values.
            this.Close();
        }

        private void bOk_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            Common.Initialize();
    
            // Trimmed text is written back to the boxes, so the checks and the settings saved
            // later both use it.
            this.tbExistingFile.Text = this.tbExistingFile.Text.Trim();
            this.tbOutputExcelFile.Text = this.tbOutputExcelFile.Text.Trim();
            this.tbOutputScpDirectory.Text = this.tbOutputScpDirectory.Text.Trim();
            this.tbOutputStylesheetFile.Text = this.tbOutputStylesheetFile.Text.Trim();

            //Make sure input Excel file is valid and exists.
            if ( this.tbOutputExcelFile.Text == string.Empty )
            {
                System.Windows.MessageBox.Show( "Excel file must be specified." );
                return;
            }

            // The source workbook must exist on disk; otherwise a message is shown and nothing is
            // written.
            FileInfo fi = FileOperations.GetValidFile( this.tbExistingFile.Text );
            if ( !fi.Exists )
            {
                System.Windows.MessageBox.Show( "The Excel file does not exist." );
                return;
            }

            //Make sure SCP output directory exists, else create it
            if ( !Directory.Exists( this.tbOutputScpDirectory.Text ) )
            {
                // Answering No stops the run before any file is written; Yes creates the
                // directory, including missing parent folders.
                MessageBoxResult res = System.Windows.MessageBox.Show( "The SCP output directory does not exist. Would you like to create it?", "Create Directory", MessageBoxButton.YesNo );

                if ( res != MessageBoxResult.Yes )
                    return;

                Directory.CreateDirectory( this.tbOutputScpDirectory.Text );
            }

            //Make sure stylesheet file directory exists, else create it.
            fi = FileOperations.GetValidFile( this.tbOutputStylesheetFile.Text );
            // The stylesheet path is checked only through its directory; the file itself need not
            // exist yet.
            if ( !Directory.Exists( fi.DirectoryName ) )
            {
                MessageBoxResult res = System.Windows.MessageBox.Show( "The SCP stylesheet directory does not exist. Would you like to create it?", "Create Directory", MessageBoxButton.YesNo );

                if ( res != MessageBoxResult.Yes )
                    return;

                // Creates the stylesheet folder, parent folders included.
                fi.Directory.Create();
            }

            // Reached only after all checks pass and any needed directories exist.
            this.CreateScpFile();

            //Execute SCP if the settings indicate we want to.
            if ( Properties.Settings.Default.ExecuteSCPUponCompletion )
            {
                Main scp = new Main();

                List<string> procArgs = new List<string>();

                // The output SCP file is the first argument, with a trailing space; a license,
                // when given, follows as a quoted switch, e.g. lic.xml becomes /license="lic.xml".
                procArgs.Add( Common.OutputScpFile + " " );
                if ( this.tbLicenseFile.Text != string.Empty )
                    procArgs.Add( "/license=\"" + this.tbLicenseFile.Text + "\"" );

                // Execute receives the argument array built above and runs after CreateScpFile has
                // finished.
                scp.Execute( procArgs.ToArray() );
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Arrow;
        }

        /// <summary>
        /// Settings are saved before Writer is created, so the stored values match the fields at
        /// the moment the writer runs.
        /// </summary>
        private void CreateScpFile()
        {
            this.SaveSettings();

            Writer writer = new Writer();
            writer.Process();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.SaveSettings();
        }

        /// <summary>
        /// Save persists all eight values, which ReadStoredValues loads on the next start.
        /// </summary>
        private void SaveSettings()
        {
            Properties.Settings.Default.ExcelFile = this.tbExistingFile.Text;
            Properties.Settings.Default.ScpDirectory = this.tbOutputScpDirectory.Text;
            Properties.Settings.Default.StylesheetFile = this.tbOutputStylesheetFile.Text;
            Properties.Settings.Default.OutputExcelFile = this.tbOutputExcelFile.Text;
            Properties.Settings.Default.OutputPdf = this.cbPDF.IsChecked.Value;
            Properties.Settings.Default.OutputHtml = this.cbHTML.IsChecked.Value;
            Properties.Settings.Default.Excel2007Format = this.cbExcel2007.IsChecked.Value;
            Properties.Settings.Default.LicenseFile = this.tbLicenseFile.Text;
            Properties.Settings.Default.Save();
        }

        private void bOutputStylesheetFile_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                // The save dialog only picks a path; nothing is written here, and the text changes
                // only on OK.
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "Xml Files (*.xml)|*.xml|All Files (*.*)|*.*";

                //Make sure we have a valid file we can send to the dialog
                FileInfo fi = FileOperations.GetValidFile( this.tbOutputStylesheetFile.Text );
                if ( fi.Exists )
                {
                    sfd.InitialDirectory = fi.DirectoryName;
                }

                DialogResult dr = sfd.ShowDialog();

                if ( dr == System.Windows.Forms.DialogResult.OK )
                    this.tbOutputStylesheetFile.Text = sfd.FileName;
            }
            catch ( Exception ex )
            {
                System.Windows.MessageBox.Show( "Exception thrown: " + ex );
            }
        }

        private void bOutputExcelFile_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                // Same pattern as the stylesheet picker, filtered to .xls and .xlsx files.
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "Excel Files (*.xls;*.xlsx)|*.xls;*.xlsx|All Files (*.*)|*.*";

                //Make sure we have a valid file we can send to the dialog
                FileInfo fi = FileOperations.GetValidFile( this.tbOutputExcelFile.Text );
                if ( fi.Exists )
                {
                    sfd.InitialDirectory = fi.DirectoryName;
                }

                DialogResult dr = sfd.ShowDialog();

                if ( dr == System.Windows.Forms.DialogResult.OK )
                    this.tbOutputExcelFile.Text = sfd.FileName;
            }
            catch ( Exception ex )
            {
                System.Windows.MessageBox.Show( "Exception thrown: " + ex );
            }
        }

        private void menuAbout_Click(object sender, RoutedEventArgs e)
        {
            // The version shown is the executing assembly's version number.
            string version = Assembly.GetExecutingAssembly().GetName( false ).Version.ToString();
            Lorrivan.About dlg = new Lorrivan.About( "SCP XML Creator", version, "All users", "All clients", string.Empty );
            dlg.ShowDialog();
        }

        private void menuOptions_Click( object sender, RoutedEventArgs e )
        {
            // ShowDialog blocks until the options window closes.
            Options opts = new Options();
            opts.ShowDialog();
        }

        private void Window_Loaded( object sender, RoutedEventArgs e )
        {

        }

        private void Window_ContentRendered( object sender, EventArgs e )
        {
            // Shown after first render so the warning appears over the visible window. The stored
            // choice is applied first, as nothing else has set it at start.
            Common.SetDataRangeHandling( Properties.Settings.Default.DataRangeHandling );
            // Only the UserDefined choice shows the warning; other choices start with no message.
            if ( Common.DataHandling == DataHandling.UserDefined )
            {
                System.Windows.MessageBox.Show( "You have chosen to use user specified data ranges." + Environment.NewLine + Environment.NewLine +
                    "Make sure you have defined your data ranges in Excel before running this application.", "Data Range Warning", MessageBoxButton.OK, MessageBoxImage.Warning );
            }
        }

        private void menuHelp_Click( object sender, RoutedEventArgs e )
        {
            // The relative path resolves against the current working directory; if no file is
            // found there, the click does nothing.
            if ( System.IO.File.Exists( "Help\\SCP XML Creator.chm" ) )
                System.Diagnostics.Process.Start( "Help\\SCP XML Creator.chm" );
        }

        private void bLicenseFile_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                // On OK the chosen license path is used only when SCP is executed, where it
                // becomes the /license argument.
                Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
                ofd.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
                ofd.Multiselect = false;

                //Make sure we have a valid file we can send to the dialog
                FileInfo fi = FileOperations.GetValidFile( this.tbLicenseFile.Text );
                if ( fi.Exists )
                {
                    ofd.InitialDirectory = fi.DirectoryName;
                }

                if ( ofd.ShowDialog() == true )
                {
                    this.tbLicenseFile.Text = ofd.FileName;
                }
            }
            catch ( Exception ex )
            {
                System.Windows.MessageBox.Show( "Exception thrown: " + ex );
            }
        }

    }
}
