using System;
using System.IO;
using System.Xml.Linq;
using Lorrivan.CalreVio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lorrivan.Tests
{
    /// <summary>
    /// Runs what Core.Process runs once its licence check has passed.
    /// </summary>
    internal static class Engine
    {
        internal static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "lorrivan-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Exports the definition ({dir} stands for the folder) and gives the log text.</summary>
        internal static string Run(string definition, string dir, LicenseType license = LicenseType.Basic)
        {
            string logFile = Path.Combine(dir, "run.log");
            var core = new CalreVio.Core();
            Common.NoLog = false;
            core.InitializeLog(new StreamWriter(logFile));
            XDocument doc = XDocument.Parse(definition.Replace("{dir}", dir));
            Common.Initialize(license, doc);
            new ExcelExport(license, doc);
            core.FinalizeProcess();
            return File.ReadAllText(logFile);
        }

        /// <summary>Runs the check under the named culture, then puts the thread's culture back.</summary>
        internal static void UnderCulture(string name, Action check)
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(name);
            try
            {
                check();
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        internal static Aspose.Cells.Workbook Open(string file)
        {
            var wb = new Aspose.Cells.Workbook();
            wb.Open(file);
            return wb;
        }
    }
}
