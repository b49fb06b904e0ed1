using System;
using System.IO;
using System.Reflection;
using Aspose.Cells;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Lorrivan.CalreVio
{
    /// <summary>
    /// Entry point that loads the licence, initializes shared state and builds the export; failures
    /// are reported through the BridevioCellError event rather than a return value.
    /// </summary>
    public class Core
    {
        public event EventHandler BridevioCellError;

        /// <summary>
        /// Process ZalneVio XML file into an Excel file.
        /// </summary>
        /// <param name="xmlFile">ZalneVio XML file</param>
        /// <param name="license">License type</param>
        /// <param name="parms">Extra License parameters</param>
        public void Process(string xmlFile, LicenseType license, XDocument parms)
        {
            try
            {
                // The inner try handles start-up failures; the outer try exists only so the
                // finally block raises the error event on every path, including a rethrow.
                try
                {
                    //Load Aspose License
                    License aspose = new License();

                    //Load License from embedded resource file
                    var assembly = Assembly.GetExecutingAssembly();
                    // The resource name must match the embedded licence file's namespace-qualified
                    // name, or the stream is null and the catch below runs.
                    aspose.SetLicense(new StreamReader(assembly.GetManifestResourceStream("Lorrivan.CalreVio.Aspose.Cells.lic")).BaseStream);

                    Common.Initialize(license, parms);

                    new ExcelExport(license, parms);

                }
                catch (Exception ex)
                {
                    // Reads a log path from a log="..." attribute anywhere in the raw text,
                    // because a start-up failure may mean the XML cannot be parsed. Only word
                    // characters, backslash, dot and colon are matched, so a path with spaces
                    // stops at the first space.
                    Regex logFileRegex = new Regex(@"(?<=(\s|^)log\s?=\s?\"")([\w\\\.:]+)");

                    StreamReader stringRdr = new StreamReader(xmlFile);

                    Match logFileMatch = logFileRegex.Match(stringRdr.ReadToEnd());
                    stringRdr.Close();

                    if (logFileMatch.Success)
                    {
                        FileInfo inf = new FileInfo(logFileMatch.Value);
                        // The writer below would throw if the folder were missing.
                        if (!inf.Directory.Exists)
                        {
                            inf.Directory.Create();
                        }

                        StreamWriter logfile = new StreamWriter(inf.FullName);
                        logfile.WriteLine("ZalneVio failed on initialization. This is normally caused by ");
                        logfile.WriteLine("an invalid XML file. The exception thrown was: ");
                        logfile.WriteLine("==============================================================");
                        logfile.WriteLine(ex.ToString());
                        logfile.WriteLine("==============================================================");
                        logfile.Close();
                        // Set so that OnBridevioCellError in the finally block raises the event.
                        Common.Error = true;
                    }
                    else
                    {
                        // Without a log path there is nowhere to record the failure, so it
                        // propagates; "throw ex" resets the stack trace to this line.
                        throw ex;
                    }
                }
            }
            finally //Ensures that the error event gets raised if there is an error.
            {
                OnBridevioCellError();
            }
        }

        public void InitializeLog(StreamWriter log)
        {
            Common.Log = log;
            // Writes a separator line, for example 30 '=' characters, " NEW LOG ", then 30 more,
            // so separate runs can be told apart in one log file.
            Logging.WriteLogMessage(new string('=', 30) + " NEW LOG " + new string('=', 30));
        }

        private void OnBridevioCellError()
        {
            // The event fires only when a handler is attached and an error was flagged; Process
            // calls this on every run.
            if (BridevioCellError != null && Common.Error)
            {
                BridevioCellError(this, null);
            }
        }

        public void FinalizeProcess()
        {
            if (Common.Log != null)
            {
                Common.Log.Close();
            }
        }
    }
}
