/*
 * Collects a DalnoVel file path and optional Excel, PDF, HTML and license paths, restores them
 * from user settings on start and saves them when the window closes. OK checks that the DalnoVel
 * file exists, turns the boxes into switch-style arguments and hands them to Main.Execute. The
 * logFile field links that run to m_ScpExited: the same path is passed as /log and is read back
 * line by line into a Log window when ScpExited is raised. A separate button reads the output
 * paths from the Workbook element of the DalnoVel XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Win32;
using System.Xml;
using System.Xml.Linq;
using System.ComponentModel;
using Lorrivan.Core;
using Lorrivan.DalnoVel;
using SCPTester.Properties;

namespace SCPTester
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Built once per window from the temp directory and the base name of a fresh temp file,
        /// with ".log" appended. GetTempPath returns a path ending in a separator, so plain
        /// concatenation yields a valid path.
        /// </summary>
        readonly string logFile;

        public MainWindow()
        {
            try
            {
                this.InitializeComponent();

                logFile = System.IO.Path.GetTempPath() + FileOperations.GetFileNameWithoutExtension(new FileInfo(System.IO.Path.GetTempFileName())) + ".log";

                ReadStoredValues();
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        #region Events

        /// <summary>
        /// Reads the same five settings that Window_Closing writes, so a new path box needs a line
        /// in both methods.
        /// </summary>
        private void ReadStoredValues()
        {
            tbSCPFile.Text = Settings.Default.ScpFile;
            tbExcelFile.Text = Settings.Default.ExcelFile;
            tbPdfFile.Text = Settings.Default.PdfFile;
            tbHtmlFile.Text = Settings.Default.HtmlFile;
            tbLicenseFile.Text = Settings.Default.LicenseFile;
        }

        /// <summary>
        /// Runs on every close, including the Close calls made by Cancel and by OK's finally block,
        /// so whatever the boxes hold at that moment is persisted.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Settings.Default.ScpFile = tbSCPFile.Text;
            Settings.Default.ExcelFile = tbExcelFile.Text;
            Settings.Default.PdfFile = tbPdfFile.Text;
            Settings.Default.HtmlFile = tbHtmlFile.Text;
            Settings.Default.LicenseFile = tbLicenseFile.Text;

            Settings.Default.Save();
        }

        /// <summary>
        /// The five browse handlers follow one pattern. The dialog opens in the directory of the
        /// current path only when that file exists, and cancelling leaves the box unchanged.
        /// </summary>
        private void bSCPFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openDialog = new OpenFileDialog();

                // Each filter pair is a label and a pattern separated by "|", and every handler
                // offers All Files as a second choice.
                openDialog.Filter = "Xml Files (*.xml)|*.xml|All Files (*.*)|*.*";
                openDialog.Multiselect = false;
                FileInfo file = FileOperations.GetValidFile(this.tbSCPFile.Text);
                if (file.Exists)
                    openDialog.InitialDirectory = file.DirectoryName;

                if (openDialog.ShowDialog() == true)
                {
                    this.tbSCPFile.Text = openDialog.FileName;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Exception thrown: " + exc);
            }
        }

        private void bExcelFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openDialog = new OpenFileDialog();

                openDialog.Filter = "Excel Files (*.xls;*.xlsx)|*.xls;*.xlsx|All Files (*.*)|*.*";
                openDialog.Multiselect = false;
                FileInfo file = FileOperations.GetValidFile(this.tbExcelFile.Text);
                if (file.Exists)
                    openDialog.InitialDirectory = file.DirectoryName;

                if (openDialog.ShowDialog() == true)
                {
                    this.tbExcelFile.Text = openDialog.FileName;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Exception thrown: " + exc);
            }
        }

        private void bPdfFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openDialog = new OpenFileDialog();

                openDialog.Filter = "PDF Files (*.pdf)|*.pdf|All Files (*.*)|*.*";
                openDialog.Multiselect = false;
                FileInfo file = FileOperations.GetValidFile(this.tbPdfFile.Text);
                if (file.Exists)
                    openDialog.InitialDirectory = file.DirectoryName;

                if (openDialog.ShowDialog() == true)
                {
                    this.tbPdfFile.Text = openDialog.FileName;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Exception thrown: " + exc);
            }
        }

        private void bHtmlFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openDialog = new OpenFileDialog();

                openDialog.Filter = "HTML Files (*.html)|*.html|All Files (*.*)|*.*";
                openDialog.Multiselect = false;
                FileInfo file = FileOperations.GetValidFile(this.tbHtmlFile.Text);
                if (file.Exists)
                    openDialog.InitialDirectory = file.DirectoryName;

                if (openDialog.ShowDialog() == true)
                {
                    this.tbHtmlFile.Text = openDialog.FileName;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Exception thrown: " + exc);
            }
        }

        private void bLicenseFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openDialog = new OpenFileDialog();

                openDialog.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
                openDialog.Multiselect = false;
                FileInfo file = FileOperations.GetValidFile(this.tbLicenseFile.Text);
                if (file.Exists)
                    openDialog.InitialDirectory = file.DirectoryName;

                if (openDialog.ShowDialog() == true)
                {
                    this.tbLicenseFile.Text = openDialog.FileName;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Exception thrown: " + exc);
            }
        }

        private void bCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void bOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Wait;

                // The trimmed text is written back to the box, so RunDalnoVel quotes and
                // Window_Closing saves this same value.
                this.tbSCPFile.Text = this.tbSCPFile.Text.Trim();
                FileInfo file = FileOperations.GetValidFile(this.tbSCPFile.Text);
                if (!file.Exists)
                {
                    MessageBox.Show("The DalnoVel file does not exist.");
                    // Returning here still runs the finally block, so the user also sees
                    // "Processing completed." and the window closes.
                    return;
                }

                RunDalnoVel();

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
            finally
            {
                // Runs on success, on an exception and on the early return alike, and always
                // closes this window.
                MessageBox.Show("Processing completed.");
                this.Cursor = Cursors.Arrow;
                this.Close();
            }
        }

        #endregion


        /// <summary>
        /// For example, if the SCP box holds C:\a.xml and only the PDF box holds C:\o.pdf, the
        /// arguments are "C:\a.xml", /b, /pdf="C:\o.pdf" and /log="&lt;logFile&gt;".
        /// </summary>
        private void RunDalnoVel()
        {
            // /b - indicates that SCP program should run in batch mode.
            List<string> args = new List<string>();
            // The first argument has to be the DalnoVel file with FULL path
            args.Add("\"" + tbSCPFile.Text + "\"");
            args.Add("/b");
            // Only an exactly empty box is skipped. A box holding only spaces still produces a
            // switch, because only the SCP path is trimmed.
            if (this.tbExcelFile.Text != string.Empty)
                args.Add("/excel=\"" + this.tbExcelFile.Text + "\"");
            if (this.tbPdfFile.Text != string.Empty)
                args.Add("/pdf=\"" + this.tbPdfFile.Text + "\"");
            if (this.tbHtmlFile.Text != string.Empty)
                args.Add("/html=\"" + this.tbHtmlFile.Text + "\"");
            if (this.tbLicenseFile.Text != string.Empty)
                args.Add("/license=\"" + this.tbLicenseFile.Text + "\"");
            // Log file has to be specified since we will read the file to determine success
            args.Add("/log=\"" + logFile + "\"");

            Main m = new Main();

            // Subscribed before Execute, so an exit raised during that call still reaches
            // m_ScpExited.
            m.ScpExited += new Main.ScpExitedHandler(m_ScpExited);

            m.Execute(args.ToArray());

        }

        /// <summary>
        /// Opens a new log window and feeds it every line of the run log. The reader is closed
        /// once read, and a missing log file throws here.
        /// </summary>
        void m_ScpExited(object sender, EventArgs e)
        {
            // The window is filled completely before Show is called, so it appears with every line
            // already formatted.
            Log log = new Log();

            using (StreamReader sr = new StreamReader(logFile))
            {
                while (!sr.EndOfStream)
                {
                    log.LogMessage(sr.ReadLine());
                }
            }

            log.Show();
        }

        /// <summary>
        /// Requires the root element to be Actions with an Export/Workbook child. Element names are
        /// matched case-sensitively. On success all three output boxes are overwritten with
        /// Basic.GetStringValue's result for each attribute, with string.Empty as the fallback, and
        /// the license box is left as it is.
        /// </summary>
        private void bGetScpValues_Click(object sender, RoutedEventArgs e)
        {
            XDocument xmlDoc = GetScpFile();
            if (xmlDoc == null)
                return;

            XElement xml = xmlDoc.Element("Actions");
            if (xml == null)
            {
                MessageBox.Show("Invalid XML file.");
                return;
            }

            // Export is tested for null before Workbook is read, so a missing Export and a missing
            // Workbook both end in the same message instead of an exception.
            xml = xml.Element("Export");
            if (xml != null)
                xml = xml.Element("Workbook");
            if (xml == null)
            {
                MessageBox.Show("Invalid XML file.");
                return;
            }
            tbExcelFile.Text = Basic.GetStringValue(xml.Attribute("excelFile"), string.Empty);
            tbPdfFile.Text = Basic.GetStringValue(xml.Attribute("pdfFile"), string.Empty);
            tbHtmlFile.Text = Basic.GetStringValue(xml.Attribute("htmlFile"), string.Empty);
        }

        /// <summary>
        /// Returns null after telling the user when the file is missing or is not XML; callers
        /// must check for null. Unlike the OK path, this path is not trimmed.
        /// </summary>
        private XDocument GetScpFile()
        {
            FileInfo file = FileOperations.GetValidFile(tbSCPFile.Text);

            if (!file.Exists)
            {
                MessageBox.Show("Could not find SCP file.");
                return null;
            }

            XmlReaderSettings settings = new XmlReaderSettings();
            // With DTDs ignored and no resolver, loading does not process a DOCTYPE or fetch
            // anything the file refers to.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(file.FullName, settings))
            {
                // Only XmlException is caught here. Errors from opening the file in
                // XmlReader.Create, which sits outside the try block, go to the caller, and
                // bGetScpValues_Click has no handler for them.
                try
                {
                    return XDocument.Load(reader);
                }
                catch (XmlException)
                {
                    MessageBox.Show("Invalid XML file.");
                    return null;
                }
            }
        }




    }
}
