/*
 * Runs one DalnoVel job from its command line: it resets the shared Common switches, reads the
 * switches that follow the definition path, and loads the definition XML. It then opens a log
 * named by /log or by the definition's Actions element, and passes the parsed document to
 * Core.Process. Output goes to the console through Tell unless /b is given. However the run ends,
 * the finally block runs FinalizeProcess and then raises ScpExited.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Lorrivan.CalreVio;
using Lorrivan.Core;

namespace Lorrivan.DalnoVel
{
    /// <summary>
    /// The DalnoVel command line: the definition file first, then the switches /b (batch mode,
    /// nothing written to the console), /excel=, /pdf=, /html= (output overrides), /license= and
    /// /log=. Values may come wrapped in double quotes.
    /// </summary>
    public class Main
    {
        public delegate void ScpExitedHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised once at the end of every run.
        /// </summary>
        public event ScpExitedHandler ScpExited;

        /// <summary>
        /// args[0] must exist. With no arguments, the index throws before any switch is read, the
        /// finally block still runs, and the exception leaves Execute.
        /// </summary>
        public void Execute(string[] args)
        {
            CalreVio.Core core = new CalreVio.Core();

            try
            {
                string xmlFile = Unquote(args[0]);
                string licenseFile = null;
                string logFile = null;
                // Common is static, so every switch is reset here. Without this, a second Execute
                // in the same process would keep the previous run's batch mode and overrides.
                Common.BackgroundProcessing = false;
                Common.ExcelOverride = null;
                Common.PdfOverride = null;
                Common.HtmlOverride = null;

                for (int i = 1; i < args.Length; i++)
                {
                    // The name is the text before the first '=', lower-cased, and the value is the
                    // rest, unquoted: /Excel="out.xls" gives /excel and out.xls. A switch without
                    // '=' gets a null value, unknown names are skipped, and a repeated switch
                    // keeps its last value.
                    string arg = args[i].Trim();
                    string value = arg.Contains("=") ? Unquote(arg.Substring(arg.IndexOf('=') + 1)) : null;
                    string name = arg.Contains("=") ? arg.Substring(0, arg.IndexOf('=')).ToLower() : arg.ToLower();

                    switch (name)
                    {
                        case "/b":
                            Common.BackgroundProcessing = true;
                            break;
                        case "/excel":
                            Common.ExcelOverride = value;
                            break;
                        case "/pdf":
                            Common.PdfOverride = value;
                            break;
                        case "/html":
                            Common.HtmlOverride = value;
                            break;
                        case "/license":
                            licenseFile = value;
                            break;
                        case "/log":
                            logFile = value;
                            break;
                    }
                }

                XDocument definition = null;
                try
                {
                    // DTDs are ignored and no resolver is set, so reading the definition fetches no other file.
                    XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, CloseInput = true };
                    using (XmlReader reader = XmlReader.Create(new FileStream(xmlFile, FileMode.Open, FileAccess.Read), settings))
                    {
                        definition = XDocument.Load(reader);
                    }
                }
                catch (XmlException)
                {
                    // An unreadable definition is reported by Core.Process, into the log it names.
                }
                catch (Exception ex)
                {
                    // Any other failure, such as a missing file, ends the run here, and the
                    // finally block still finalizes and raises ScpExited.
                    Tell("The DalnoVel file could not be opened: " + xmlFile + " (" + ex.Message + ")");
                    return;
                }

                // After an XmlException the definition is null, so no log name comes from it.
                // XDocument.Element finds Actions only when it is the root element.
                XElement actions = definition == null ? null : definition.Element("Actions");
                string definitionLog = actions == null ? null : actions.Attribute("log").GetStringValue();
                // A /log switch wins over the definition's log attribute.
                logFile = logFile ?? definitionLog;

                Common.NoLog = string.IsNullOrEmpty(logFile);
                if (!Common.NoLog)
                {
                    // Backslashes become the platform separator, and the log's folder is created
                    // before the writer opens. appendLog, false when absent, chooses appending
                    // over overwriting.
                    FileInfo log = new FileInfo(logFile.Replace('\\', Path.DirectorySeparatorChar));
                    log.Directory.Create();
                    bool append = actions != null && actions.Attribute("appendLog").GetBoolValue(false);
                    core.InitializeLog(new StreamWriter(log.FullName, append));
                }

                // The license file is never read: naming one only adds this message, and Process
                // always receives LicenseType.Basic.
                if (!string.IsNullOrEmpty(licenseFile))
                {
                    Logging.WriteLogMessage("The license file " + licenseFile + " could not be verified. Processing continues as DalnoVel Basic.");
                }

                core.BridevioCellError += delegate
                {
                    // A failure before the export is logged by Core.Process to the log the definition names.
                    Tell("Errors were found while processing. They were logged to " + string.Join(" or ", new[] { logFile, definitionLog }.Where(l => !string.IsNullOrEmpty(l)).Distinct()) + ".");
                };

                try
                {
                    core.Process(xmlFile, LicenseType.Basic, definition);
                }
                catch (Exception ex)
                {
                    // Exceptions from Process are logged and shown but not rethrown, so Execute
                    // returns normally.
                    Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
                    Tell(ex.ToString());
                }
            }
            finally
            {
                core.FinalizeProcess();
                if (ScpExited != null)
                {
                    ScpExited(this, EventArgs.Empty);
                }
            }
        }

        private static string Unquote(string value)
        {
            // Spaces are trimmed first, then every leading and trailing quote, so "a b" gives a b,
            // while " a " keeps the spaces that were inside the quotes.
            return value.Trim().Trim('"');
        }

        private static void Tell(string message)
        {
            if (!Common.BackgroundProcessing)
            {
                Console.WriteLine(message);
            }
        }
    }
}
