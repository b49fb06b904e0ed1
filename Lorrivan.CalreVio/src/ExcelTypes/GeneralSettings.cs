/*
 * Reads worksheet-wide settings, namely a freeze pane and auto-fit flags, from a settings element.
 * Each part is null when its child element is absent.
 */
using System;
using System.Reflection;
using System.Xml.Linq;

using Lorrivan.Core.AsposeExtensions.Excel;

namespace Lorrivan.CalreVio.ExcelTypes
{
    internal class GeneralSettings
    {
        public FreezePane FreezePane { get; set; }
        public AutoFit AutoFit { get; set; }

        internal static GeneralSettings DetermineValues(XElement p)
        {
            try
            {
                // Null input gives null, but a parsing failure gives an empty GeneralSettings
                // whose parts are both null.
                if (p == null)
                    return null;

                GeneralSettings gs = new GeneralSettings()
                {
                    FreezePane = DetermineFreezePane(p),
                    AutoFit=DetermineAutoFit(p.Element("AutoFit"))
                };

                return gs;
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
                return new GeneralSettings();
            }
        }

        private static AutoFit DetermineAutoFit(XElement p)
        {
            if (p == null)
                return null;

            // Both flags default to false when their attribute is absent.
            return new AutoFit() { Rows = Lorrivan.Core.Basic.GetBoolValue(p.Attribute("rows"), false), Columns = Lorrivan.Core.Basic.GetBoolValue(p.Attribute("columns"), false) };
        }

        private static FreezePane DetermineFreezePane(XElement x)
        {
            if (x == null)
                return null;

            // The child element is FreezePanes, plural, and its absence means no freeze pane.
            XElement r = x.Element("FreezePanes");
            if (r == null)
                return null;

            FreezePane fp = new FreezePane()
            {
                NumberOfVisibleRows = Lorrivan.Core.Integers.GetIntValue(r.Attribute("numberOfVisibleRows")),
                NumberOfVisibleColumns = Lorrivan.Core.Integers.GetIntValue(r.Attribute("numberOfVisibleColumns"))
            };

            fp.RC = Lorrivan.Core.Basic.GetStringValue(r.Attribute("rc")).GetCellLocation();
            return fp;
        }
    }
}
