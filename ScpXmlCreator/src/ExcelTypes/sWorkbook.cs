using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Aspose.Cells;
using Lorrivan.Core;

namespace ScpXmlCreator.ExcelTypes
{
    /// <summary>
    /// Builds the Workbook element of the SCP file and, as side effects, writes the stylesheet XML
    /// and the styles workbook next to it.
    /// </summary>
    class sWorkbook
    {
        XElement xe;

        internal XElement Process( Workbook wb, string outExcelFile )
        {
            // Null results from the Add helpers are dropped by XElement, so the PDF and HTML
            // attributes appear only when those outputs are switched on.
            this.xe = new XElement( "Workbook",
                this.AddExcelFile( outExcelFile ),
                new XAttribute( "excelExtension", Properties.Settings.Default.Excel2007Format ? "xlsx" : "xls" ),
                this.AddPdfFile( outExcelFile ),
                this.AddHtmlFile( outExcelFile ),
                this.AddStylesheetLink(),
                this.AddPrintSettings() );

            //Create stylesheet document. Each worksheet will have a child element added for Style nodes for that worksheet.
            XDocument xdStyleSheet = StartStyleSheet();

            sStylesheet ss = new sStylesheet();
            
            //Initialize CellStyle list for this workbook. Will include all the various styles assigned to this workbook in all the 
            //worksheets under key SCP_Workbook.
            Common.CellStyles = new List<CellStyle>();

            //Cycle thru each worksheet and create SCP representation. 
            //Don't create SCP charts since no such element at present from 3rd party.
            //Don't create SCP Point of Focus. Reason: not sure how to define an acceptable methodology since so many options for POF at present.
            foreach ( Worksheet ws in wb.Worksheets )
            {
                //Define the various styles in this worksheet and save in stylesheet for later creation.
                ss.DetermineWorksheetStyles( ws );

                //Create worksheet representation
                sWorksheet swWorksheet = new sWorksheet();
                this.xe.Add( Common.AddComment( "New Worksheet: " + ws.Name ) );
                // The worksheet styles must be determined before the worksheet is processed,
                // because Process looks them up in ss.
                this.xe.Add( swWorksheet.Process( ws, ss ) );

                // Runs after the worksheet is processed, so it sees the styles that worksheet
                // added.
                Common.WriteStylesForWorksheet( ws.Name );
            }

            // Built only after every worksheet has been visited, so the stylesheet covers styles
            // from all sheets.
            XElement xeStyles = ss.CreateStylesheetFile();
            xdStyleSheet.Element( "Stylesheet" ).Element( "Styles" ).Add( xeStyles.Elements( "Style" ) );
            
            xdStyleSheet.Save( Common.StyleSheetFile );

            // Example: C:\out\report.xml gives C:\out\report, then C:\out\report_SCP_styles.xlsx.
            string styleBase = Path.Combine( Path.GetDirectoryName( Common.StyleSheetFile ), Path.GetFileNameWithoutExtension( Common.StyleSheetFile ) );

            // The extension follows the same setting as the excelExtension attribute, so both
            // outputs agree.
            if ( Properties.Settings.Default.Excel2007Format )
            {
                Common.StylesWorkbook.Save( styleBase + "_SCP_styles.xlsx" );
            }
            else
            {
                Common.StylesWorkbook.Save( styleBase + "_SCP_styles.xls" );
            }
                        
            return this.xe;
        }

        /// <summary>
        /// Returns object so the result can be passed straight into the XElement constructor.
        /// </summary>
        private object AddExcelFile( string outExcelFile )
        {
            FileInfo fi = new FileInfo( outExcelFile );
            
            //Strip out extension (Excel client will add correct extension).
            string excelFile = Path.Combine( fi.DirectoryName, FileOperations.GetFileNameWithoutExtension( fi ) );
            return new XAttribute( "excelFile", excelFile );
        }

        private object AddHtmlFile( string outExcelFile )
        {
            // Returning null leaves the attribute out of the element entirely.
            if ( !Properties.Settings.Default.OutputHtml )
                return null;

            FileInfo fi = new FileInfo( outExcelFile );

            //Strip out extension (Excel client will add correct extension).
            string htmlFile = Path.Combine( fi.DirectoryName, FileOperations.GetFileNameWithoutExtension( fi ) );
            return new XAttribute( "htmlFile", htmlFile );
        }

        private object AddPdfFile( string outExcelFile )
        {
            if (!Properties.Settings.Default.OutputPdf)
                return null;

            FileInfo fi = new FileInfo( outExcelFile );

            //Strip out extension (Excel client will add correct extension).
            string pdfFile = Path.Combine( fi.DirectoryName, FileOperations.GetFileNameWithoutExtension( fi ) );
            return new XAttribute( "pdfFile", pdfFile );
        }

        private XElement AddStylesheetLink()
        {
            XElement xe = new XElement( "Stylesheet",
                                new XAttribute( "location", Common.StyleSheetFile ),
                                new XElement( "UseStyle", "SCP_Default" ) );

            return xe;
        }

        private XDocument StartStyleSheet()
        {
            XDocument xd = new XDocument();
            xd.Add( new XElement( "Stylesheet",
                    new XElement( "Styles", new XAttribute( "name", "SCP_Default" ) ) ) );

            return xd;
        }

        /// <summary>
        /// sPrintSettings.Process currently returns null, so no workbook-level print element is
        /// written.
        /// </summary>
        private XElement AddPrintSettings()
        {
            return new sPrintSettings().Process();
        }
        
    }
}
