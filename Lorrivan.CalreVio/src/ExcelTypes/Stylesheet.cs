/*
 * Reads a "Stylesheet" element, loads the style library file named by its "location" attribute,
 * and keeps only the Styles groups whose names appear in its UseStyle children. Each Style element
 * inside those groups becomes a Style through Style.DetermineStyle. DetermineValues also stores
 * the result in Common.CurrentStylesheet, so it must run before code that reads that shared value.
 */
using Lorrivan.Core.AsposeExtensions.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CORE = Lorrivan.Core;

namespace Lorrivan.CalreVio.ExcelTypes
{
    class Stylesheet
    {
        public String Name { get; set; }        
        public List<Style> Styles { get; set; }

        internal static Stylesheet DetermineValues(System.Xml.Linq.XElement p)
        {
            try
            {
                if (p != null)
                {
                    Stylesheet stylesheet = new Stylesheet()
                    {
                        Name = CORE.Basic.GetStringValue(p.Attribute("name")),
                        Styles = DetermineStyles(p)
                    };
                    // Only a successful parse replaces the shared stylesheet; when an exception is
                    // caught, Common.CurrentStylesheet keeps its previous value.
                    Common.CurrentStylesheet = stylesheet;
                    return stylesheet;
                }
                
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                return null;
            }
            // A null element clears the shared stylesheet and returns an instance whose Styles is
            // null.
            Common.CurrentStylesheet = null;
            return new Stylesheet();
        }

        private static List<Style> DetermineStyles(System.Xml.Linq.XElement p)
        {            
            if (p != null)
            {
                // A location that does not exist gives an empty style list rather than an error.
                System.IO.FileInfo file = new System.IO.FileInfo(CORE.Basic.GetStringValue(p.Attribute("location")));
                List<Style> stylesLibrary = new List<Style>();
                if (file.Exists)
                {
                    List<String> stylesInUse = DetermineStylesToUse(p.Elements("UseStyle"));
                    // DTDs are skipped and no resolver is set, so the library file's external
                    // references are not loaded.
                    System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings
                    {
                        DtdProcessing = System.Xml.DtdProcessing.Ignore,
                        XmlResolver = null
                    };
                    System.Xml.Linq.XDocument doc;
                    using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(file.FullName, settings))
                    {
                        doc = System.Xml.Linq.XDocument.Load(reader);
                    }
                    // The library's root must be named Stylesheet; otherwise root is null, the
                    // next call throws, and DetermineValues returns null.
                    System.Xml.Linq.XElement root = doc.Element("Stylesheet");
                    // With a UseStyle of "report", only <Styles name="report"> groups are read.
                    // Styles follow the library's document order, not the UseStyle order, and a
                    // name listed twice does not duplicate styles.
                    stylesLibrary = ReadStylesheet(root.Elements("Styles")
                        .Where(x => stylesInUse.Contains(CORE.Basic.GetStringValue(x.Attribute("name")))).Elements("Style"));
                }                
                return stylesLibrary;
            }
            return null;
        }

        /// <summary>
        /// Collects the text of each UseStyle element, keeping duplicates and empty values.
        /// </summary>
        private static List<string> DetermineStylesToUse(IEnumerable<System.Xml.Linq.XElement> p)
        {
            List<string> results = new List<string>();
            foreach (System.Xml.Linq.XElement e in p)
            {
                results.Add(e.Value);
            }
            return results;
        }

        private static List<Style> ReadStylesheet(IEnumerable<System.Xml.Linq.XElement> styleTemplates)
        {
            List<Style> results= new List<Style>();
            foreach (System.Xml.Linq.XElement x in styleTemplates)
            {
                Style s = Style.DetermineStyle(x);
                results.Add(s);
            }
            return results;
        }
    }
}
