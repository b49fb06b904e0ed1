/*
 * Parses image elements, each a target cell and a file path, and places each file as a picture
 * anchored at its cell in Common.CurrentWorksheet. A file that does not exist is logged and
 * skipped. No picture is added while the current worksheet or its picture collection is null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Lorrivan.Core; //Used for the GetStringValue
using Lorrivan.Core.AsposeExtensions.Excel;
using StringExtensions = Lorrivan.Core.AsposeExtensions.Excel.StringExtensions;

namespace Lorrivan.CalreVio.ExcelTypes
{
    internal class Image
    {
        public CellLocation RC { get; set; }

        public string ImageFile { get; set; }


        internal static Image[] DetermineValues(IEnumerable<System.Xml.Linq.XElement> p)
        {
            try
            {
                if (p != null)
                {
                    var result = p.Select(s => new Image
                    {
                        RC = StringExtensions.GetCellLocation(s.Attribute("rc").GetStringValue()),
                        ImageFile = s.Attribute("imageFile").GetStringValue()

                    }).ToArray();

                    return result;
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
                // A parse failure returns null, unlike the empty array for null input; AddImages
                // skips a null Images list.
                return null;
            }

            return new Image[0];
        }

        internal static void AddImages(Worksheet ws)
        {
            if (ws.Images != null)
            {
                foreach (var ri in ws.Images)
                {
                    if (Common.CurrentWorksheet != null && Common.CurrentWorksheet.Pictures != null)
                    {
                        if (File.Exists(ri.ImageFile))
                        {
                            // Pictures.Add returns the new picture's index, which is used to set
                            // its placement.
                            int picNo = Common.CurrentWorksheet.Pictures.Add(ri.RC.Row, ri.RC.Column, ri.ImageFile);
                            // MoveAndSize makes the picture move and resize with the cells beneath
                            // it.
                            Common.CurrentWorksheet.Pictures[picNo].Placement = Aspose.Cells.Drawing.PlacementType.MoveAndSize;
                        }
                        else
                        {
                            Logging.WriteLogMessage("Unable to find the image file: " + ri.ImageFile);
                        }
                    }
                }
            }
        }
    }
}
