namespace ScpXmlCreator {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Xml.Linq;
    using Aspose.Cells;
    using ScpXmlCreator.ExcelTypes;
    using System.Diagnostics;
    using ScpXmlCreator.Languages;
    using Lorrivan.Core;
    using Lorrivan.CalreVio.ExcelTypes;
    using ScpXmlCreator.Properties;

    class Writer {
        FileInfo fi;
        XDocument xd;
        int fileCounter;

        public Writer() {


        }

        /// <summary>
        /// Styles are collected into a new list on every run so nothing carries over from an
        /// earlier file.
        /// </summary>
        internal void Process() {
            // Add in the style sheet file record.
            Common.StyleSheetFile = ScpXmlCreator.Properties.Settings.Default.StylesheetFile;
            // Create the handling to intercept styles on the fly.
            Common.Styles = new List<Lorrivan.CalreVio.ExcelTypes.Style>();
            if (File.Exists(ScpXmlCreator.Properties.Settings.Default.ExcelFile)) {
                try {
                    fi = new FileInfo(ScpXmlCreator.Properties.Settings.Default.ExcelFile);
                    Common.FileNameBase = FileOperations.GetFileNameWithoutExtension(fi);
                    Common.CurrentWorkbook.Open(ScpXmlCreator.Properties.Settings.Default.ExcelFile);
                    this.ConvertExcelToScp();
                    // Write out the resulting XDoc.
                    Common.OutputScpFile = Path.Combine(ScpXmlCreator.Properties.Settings.Default.ScpDirectory, Common.FileNameBase +
                        ".xml");
                    // Write out the XDoc.
                    // The full document is always written first; split files are written in
                    // addition to it. The writer is closed even when saving fails.
                    using (StreamWriter sw = new StreamWriter(Common.OutputScpFile))
                    {
                        this.xd.Save(sw);
                    }

                    if (ScpXmlCreator.Properties.Settings.Default.SplitXmlIntoHeaderFooterBody) {
                        this.SplitXDocument();
                    }

                    this.WriteCodeForLanguages(ScpXmlCreator.Properties.Settings.Default.ScpDirectory, FileOperations.GetFileNameWithoutExtension(this.fi));

                    MessageBox.Show("File(s) written successfully.");
                } catch (Exception ex) {
                    // Any failure during load, conversion or writing ends here, so later steps
                    // such as the split or SAS output are skipped.
                    MessageBox.Show("Unable to process the file. It may not be a valid Excel file." +
                        Environment.NewLine + " Reason: " + ex);
                }
            }
            else {
                MessageBox.Show("File not found: " + ScpXmlCreator.Properties.Settings.Default.ExcelFile);
            }
        }

        #region XDocument processing for required settings.
        private void SplitXDocument() {
            // Write out the header file for the XML.  Use a regex to fill up everything to the
            // </Stylesheet> portion.
            string documentText = this.xd.ToString();
            // Lazy match: the header is everything from the start up to and including the first
            // closing Stylesheet tag.
            Regex rx = new Regex(@"[\d\D]+?\/Stylesheet>");
            Match mt = rx.Match(documentText);
            this.WriteSplitFile(mt.ToString(), "_header");

            // Preprocess the HandleExportOfBody
            // Write out the body file for the XML.
            Regex finalExport = new Regex(@"(?<=<Export>)[\d\D]+(?=</Export>)");
            mt = finalExport.Match(documentText);
            this.HandleExportOfBody(mt.ToString());

            // Write out the footer file for the XML.
            rx = new Regex(@"\s+<\/Workbook>[\d\D]+");
            mt = rx.Match(documentText);
            this.WriteSplitFile(mt.ToString(), "_footer");


        }

        private void HandleExportOfBody(string value) {
            if (!ScpXmlCreator.Properties.Settings.Default.SplitGeneratedXmlByWorksheet) {
                // The body is what lies between the header (up to the Stylesheet) and the footer.
                this.WriteSplitFile(Regex.Match(value, @"(?<=/Stylesheet>)[\d\D]*?(?=\s+</Workbook>)").Value, "_body");
            }
            else {
                //Splitting out all of the stuff per worksheet.
                Regex wr = new Regex(@"<Workbook[\d\D]+?</Workbook>");
                Regex wsr = new Regex(@"<Worksheet[\d\D]+?</Worksheet>");
                // Captures the value of the name attribute.
                Regex wsName = new Regex("<Worksheet[^>]*?\\bname=\"([^\"]*)\"");
                // Make a match to the bulk body file after the body has been written out and placed.
                MatchCollection mc = wsr.Matches(wr.Match(value).Value);
                // Write out each worksheet as it's individual file.
                foreach (Match m in mc) {
                    // Find the worksheet name.
                    string wsN = wsName.Match(m.Value).Groups[1].Value;
                    this.WriteSplitFile(m.Value, "_ws_" + Strings.Compress(wsN));
                }
            }
        }

        private void WriteSplitFile(string value, string fileCore) {
            // With file identifiers on, each split file gets a four-digit sequence, e.g. counter 3
            // gives "_0003_header". The counter is never reset, so it keeps rising across runs of
            // this Writer.
            string suffix = (ScpXmlCreator.Properties.Settings.Default.AddFileIdentifier) ? "_" + fileCounter.ToString("0000") +
                fileCore : fileCore;
            string splitFile = Path.Combine(ScpXmlCreator.Properties.Settings.Default.ScpDirectory,
                FileOperations.GetFileNameWithoutExtension(this.fi) + suffix + ".xml");
            if (ScpXmlCreator.Properties.Settings.Default.AddFileIdentifier) {
                fileCounter++;
            }

            StreamWriter sw = new StreamWriter(splitFile);
            // Only leading and trailing line breaks are removed; spaces and tabs stay.
            sw.Write(value.Trim(new char[] { '\r', '\n' }));
            // Close the file.
            sw.Close();
        }

        void WriteCodeForLanguages(string dir, string file) {
            if (ScpXmlCreator.Properties.Settings.Default.SasLanguageGeneration) {
                SasCodeWriter scw = new SasCodeWriter();
                scw.Process(dir, file);
            }
        }

        private void ConvertExcelToScp() {
            // Set the foundation workbook values.
            Common.SetInitialWorkbookValues();
            sWorkbook swb = new sWorkbook();
            XElement xe = swb.Process(Common.CurrentWorkbook,ScpXmlCreator.Properties.Settings.Default.OutputExcelFile);
            this.CreateXmlStart(xe);
        }

        private void CreateXmlStart(XElement xe) {
            // The log path is relative, so it resolves against the engine's working directory.
            this.xd = new XDocument(new XElement("Actions",
                new XAttribute("log", @"Log\ZalneVio.log"),
                new XAttribute("appendLog", "false"),
                new XElement("Export", xe)));
        }
        #endregion XDocument processing for required settings.
    }
}
