// Stand-in for Aspose.Cells (not served here): the workbook, its sheets, named ranges and style
// list, and the licence check. Files are read and written through NPOI (see NpoiFile.cs); PDF and
// HTML come from the plain writers in Export.cs. Written from the callers in this repository.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Aspose.Cells
{
    public enum FileFormatType { Pdf, Html }

    public class WorkbookSettings
    {
        public bool Date1904 { get; set; }
    }

    public class StyleCollection
    {
        private readonly List<Style> styles = new List<Style>();

        /// <summary>Adds a new default style and gives its index.</summary>
        public int Add()
        {
            styles.Add(new Style());
            return styles.Count - 1;
        }

        public Style this[int index]
        {
            get { return styles[index]; }
        }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly List<Worksheet> sheets = new List<Worksheet>();
        private readonly Workbook workbook;

        internal WorksheetCollection(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count
        {
            get { return sheets.Count; }
        }

        public Worksheet this[int index]
        {
            get { return sheets[index]; }
        }

        /// <summary>The sheet of that name, or null.</summary>
        public Worksheet this[string name]
        {
            get { return sheets.FirstOrDefault(s => s.Name == name); }
        }

        public Worksheet Add(string name)
        {
            var ws = new Worksheet(workbook, name);
            sheets.Add(ws);
            return ws;
        }

        public void RemoveAt(string name)
        {
            sheets.Remove(this[name]);
            workbook.Names.RemoveAll(r => r.Worksheet.Name == name);
        }

        public void Clear()
        {
            sheets.Clear();
            workbook.Names.Clear();
        }

        /// <summary>The named ranges of the workbook, or null when it has none.</summary>
        public Range[] GetNamedRanges()
        {
            return workbook.Names.Count == 0 ? null : workbook.Names.ToArray();
        }

        public IEnumerator<Worksheet> GetEnumerator()
        {
            return sheets.ToList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>An in-memory workbook; a new one holds the sheet "Sheet1".</summary>
    public class Workbook
    {
        internal readonly List<Range> Names = new List<Range>();

        public Workbook()
        {
            Settings = new WorkbookSettings();
            Styles = new StyleCollection();
            Worksheets = new WorksheetCollection(this);
            Worksheets.Add("Sheet1");
        }

        public WorksheetCollection Worksheets { get; private set; }
        public WorkbookSettings Settings { get; private set; }
        public StyleCollection Styles { get; private set; }

        /// <summary>Replaces the content with the .xls or .xlsx file given.</summary>
        public void Open(string file)
        {
            Worksheets.Clear();
            NpoiFile.Read(this, file);
        }

        /// <summary>Writes .xlsx when the name ends so, else .xls.</summary>
        public void Save(string file)
        {
            NpoiFile.Write(this, file);
        }

        public void Save(string file, FileFormatType type)
        {
            if (type == FileFormatType.Pdf)
            {
                Export.WritePdf(this, file);
            }
            else
            {
                Export.WriteHtml(this, file);
            }
        }

        /// <summary>Evaluates every formula, so a formula cell's Value then holds its result.</summary>
        public void CalculateFormula(bool ignoreError)
        {
            NpoiFile.Calculate(this);
        }
    }

    /// <summary>The licence check: no licence can be verified here, so it always refuses.</summary>
    public class License
    {
        public void SetLicense(string file)
        {
            throw new InvalidOperationException("The Aspose.Cells licence could not be verified: " + file);
        }

        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("The Aspose.Cells licence could not be verified.");
        }
    }
}
