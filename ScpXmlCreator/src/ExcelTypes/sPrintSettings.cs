/*
 * Turns a worksheet's page setup into a PrintSettings element: optional fit-to-page values, six
 * margins, orientation, an R1C1 print area, title rows and columns, a named paper size and any
 * page breaks. ProcessWorksheet puts a comment and that element under a Values wrapper and returns
 * just the wrapper's nodes, while the parameterless Process yields null.
 */
using System.Xml.Linq;

using Aspose.Cells;

namespace ScpXmlCreator.ExcelTypes
{
    class sPrintSettings
    {
        
        /// <summary>
        /// A null result adds nothing when passed as XElement content, so a Workbook element built
        /// with this call gets no print settings from it.
        /// </summary>
        internal XElement Process()
        {
            return null;
        }

        internal object ProcessWorksheet( Worksheet ws )
        {
            XDocument xd = new XDocument();
            XElement xe = new XElement( "Values" );
            xe.Add( Common.AddComment( "Print Settings" ) );
            
            XElement xePrintSettings = new XElement( "PrintSettings" );

            // Fit is written when either count is set; for example 1 page wide and 0 tall gives
            // pagesTall 0, pagesWide 1 and the current zoom.
            if ( ws.PageSetup.FitToPagesTall != 0 ||
                ws.PageSetup.FitToPagesWide != 0 )
            {
                xePrintSettings.Add( new XElement( "Fit",
                    new XAttribute( "pagesTall", ws.PageSetup.FitToPagesTall ),
                    new XAttribute( "pagesWide", ws.PageSetup.FitToPagesWide ),
                    new XAttribute( "zoom", ws.PageSetup.Zoom ) ) );
            }

            // All six margins are written in inches, the unit the definition's Margins hold.
            xePrintSettings.Add( new XElement( "Margins",
                new XElement( "Right", ws.PageSetup.RightMarginInch ),
                    new XElement( "Top", ws.PageSetup.TopMarginInch ),
                    new XElement( "Bottom", ws.PageSetup.BottomMarginInch ),
                    new XElement( "Left", ws.PageSetup.LeftMarginInch ),
                    new XElement( "Header", ws.PageSetup.HeaderMarginInch ),
                    new XElement( "Footer", ws.PageSetup.FooterMarginInch ) ) );

            // The enum value is written as the text of its name.
            xePrintSettings.Add( new XElement( "Orientation", ws.PageSetup.Orientation ) );

            //PrintArea is stored in A1 format. Need to convert to R1C1 for SCP.
            if ( !string.IsNullOrEmpty( ws.PageSetup.PrintArea ) )
            {
                // Row 0 and column 0 are passed as the base cell for the R1C1 conversion.
                xePrintSettings.Add( new XElement( "PrintArea", CellsHelper.ConvertA1FormulaToR1C1( ws.PageSetup.PrintArea, 0, 0 ) ) );
            }

            if ( !string.IsNullOrEmpty( ws.PageSetup.PrintTitleRows ) )
            {
                // Title rows and columns are written as stored, without the R1C1 conversion used
                // for the print area.
                xePrintSettings.Add( new XElement( "TitleRows", ws.PageSetup.PrintTitleRows ) );
            }

            if ( !string.IsNullOrEmpty( ws.PageSetup.PrintTitleColumns ) )
            {
                xePrintSettings.Add( new XElement( "TitleColumns", ws.PageSetup.PrintTitleColumns ) );
            }

            // Only a paper size other than the enum's zero value is written; GetPaperSize then
            // maps it to one of four names.
            if ( ws.PageSetup.PaperSize != default( PaperSizeType ) )
            {
                xePrintSettings.Add( new XElement( "PaperSize", GetPaperSize( ws ) ) );
            }

            // Breaks is always added, as an empty element when the sheet has no page breaks.
            xePrintSettings.Add( GetPageBreaks( ws ) );

            xe.Add( xePrintSettings );
            xd.Add( xe );

            var nodes = xd.Elements( "Values" ).Nodes();

            return nodes;
        }

        /// <summary>
        /// Horizontal breaks come first, each with its row, then vertical ones, each with its
        /// column, in the order the collections yield them.
        /// </summary>
        private object GetPageBreaks( Worksheet ws )
        {
            XElement xe = new XElement( "Breaks" );
            
            foreach ( HPageBreak hpb in ws.HPageBreaks )
            {
                xe.Add( new XElement( "Horizontal", new XAttribute( "row", hpb.Row ) ) );
            }

            foreach ( VPageBreak vpb in ws.VPageBreaks )
            {
                xe.Add( new XElement( "Vertical", new XAttribute( "column", vpb.Column ) ) );
            }

            return xe;
        }

        private string GetPaperSize( Worksheet ws )
        {
            //See Aspose.Cells definitions in PaperSizeType. We are only supporting A3, A4, Legal, Letter at this time.
            //Defaulting to Letter if unsupported is found.
            switch ( ws.PageSetup.PaperSize )
            {
                case PaperSizeType.PaperA3:
                    return "A3";
                case PaperSizeType.PaperA4:
                    return "A4";
                case PaperSizeType.PaperLegal:
                    return "Legal";
                default:
                    return "Letter";
            }
        }
    }
}
