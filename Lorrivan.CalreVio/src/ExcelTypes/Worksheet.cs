/*
 * Parses "Worksheet" elements into sheet models, delegating cells, fills, ranges, columns, images,
 * rows, charts, print settings and general settings to each type's DetermineValues. AdjustSettings
 * later applies print settings, autofit, freeze panes and tab colour. It works on
 * Common.CurrentWorksheet, not on a sheet looked up by ws.Name, so the caller must point that at
 * the matching Aspose sheet first. Without a Premium license only the first three sheets are kept.
 */
using Lorrivan.Core.AsposeExtensions.Excel;
using Lorrivan.CalreVio.ExcelTypes.Charts;
using System;
using System.Collections.Generic;
using System.Linq;
using CORE = Lorrivan.Core;
using System.Drawing;

namespace Lorrivan.CalreVio.ExcelTypes
{
    class Worksheet : IWritable
    {
        public string Name { get; set; }
        public Boolean ExcludePdf { get; set; }
        public Boolean ExcludeHtml { get; set; }
        public Color TabColor { get; set; }        
        public GeneralSettings General { get; set; }
        public Cell[] Cells { get; set; }
        public ExcelTypes.Char[] Chars { get; set;}
        public ExcelTypes.ColFill[] ColFills { get; set; }
        public ExcelTypes.RowFill[] RowFills { get; set; }
        public ExcelTypes.Range[] Ranges { get; set;}
        public ExcelTypes.Column[] Columns { get; set; }
        public ExcelTypes.Image[] Images { get; set; }
        public ExcelTypes.Row[] Rows { get; set; }
        public Charts.Chart[] Charts {get; set;}
        public ExcelTypes.PrintSettings PrintSettings {get; set;}
        public Style Style { get; set; }        

        /// <summary>
        /// Any exception while parsing returns an empty list, dropping every sheet rather than only
        /// the faulty one.
        /// </summary>
        internal static List<Worksheet> DetermineWorksheets(System.Xml.Linq.XElement p)
        {
            try
            {
                if (p == null)
                {
                    return new List<Worksheet>();
                }
                List<Worksheet> workSheetsData = p.Elements("Worksheet").Select(q =>
                    new Worksheet()
                    {
                        Name = (String)q.Attribute("name"),
                        ExcludePdf = CORE.Basic.GetBoolValue(q.Attribute("noPdf"), false),
                        ExcludeHtml = CORE.Basic.GetBoolValue(q.Attribute("noHtml"), false),
                        TabColor = CORE.Basic.GetColorFromHtml(q.Attribute("tabColor"), Color.Empty),
                        Style = Common.DetermineStyle(q),
                        Cells = GetCells(q),
                        Chars = ExcelTypes.Char.DetermineValues(q.Elements("Char")),
                        ColFills = ExcelTypes.ColFill.DetermineValues(q.Elements("ColFill")),
                        RowFills = ExcelTypes.RowFill.DetermineValues(q.Elements("RowFill")),
                        Ranges = ExcelTypes.Range.DetermineValues(q.Elements("Range")),
                        Columns = ExcelTypes.Column.DetermineValues(q.Elements("Column")),
                        Images = ExcelTypes.Image.DetermineValues(q.Elements("Image")),
                        Rows = ExcelTypes.Row.DetermineValues(q.Elements("Row")),
                        Charts = ExcelTypes.Charts.Chart.DetermineValues(q.Elements("Chart")),
                        PrintSettings = ExcelTypes.PrintSettings.DetermineValues(q.Element("PrintSettings")),
                        General = GeneralSettings.DetermineValues(q.Element("General"))
                    }
                    ).ToList();
                // All sheets are parsed before the cap, and then the first three in document order
                // are kept; with five sheets, the fourth and fifth are dropped.
                if (Common.LicenseType != LicenseType.Premium && workSheetsData.Count() > 3)
                {
                    Logging.WriteLogMessage("Only 3 worksheets supported in DalnoVel Basic.");
                    workSheetsData = workSheetsData.Take(3).ToList();
                }
                return workSheetsData;
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                return new List<Worksheet>();
            }
        }

        /// <summary>
        /// Both "Cell" and "C" elements describe cells. Concat puts every Cell element before every
        /// C element, so &lt;C/&gt;&lt;Cell/&gt; is handed on as Cell first.
        /// </summary>
        private static Cell[] GetCells(System.Xml.Linq.XElement q)
        {            
            var cellElements = q.Elements("Cell");
            var altElements = q.Elements("C");

            Cell[] cells = Cell.DetermineValues(cellElements.Concat(altElements)).ToArray();
            return cells;
        }

        internal static void AdjustSettings(Worksheet ws)
        {
            // Print settings are applied first and even when General is null.
            PrintSettings.AdjustSettings(ws);
            if (ws.General != null)
            {
                if (ws.General.AutoFit != null)
                {
                    // Rows are autofitted before columns.
                    if (ws.General.AutoFit.Rows) Common.CurrentWorksheet.AutoFitRows();
                    if (ws.General.AutoFit.Columns) Common.CurrentWorksheet.AutoFitColumns();
                }
                if (ws.General != null && ws.General.FreezePane != null)
                {
                    Common.CurrentWorksheet.FreezePanes(
                        ws.General.FreezePane.RC.Row,
                        ws.General.FreezePane.RC.Column,
                        ws.General.FreezePane.NumberOfVisibleRows,
                        ws.General.FreezePane.NumberOfVisibleColumns);
                }
            }
            // Color equality also compares how a colour was built, so only the Color.Empty
            // fallback is skipped; a colour with the same ARGB made another way is still assigned.
            if (ws.TabColor != Color.Empty)
            {
                Common.CurrentWorksheet.TabColor = ws.TabColor;
            }
        }       
    }
}
