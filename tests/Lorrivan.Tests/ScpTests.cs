/*
 * Drives Main.Execute with command-line style arguments and checks the console output, the static
 * Common settings and the log files. Execute swaps Console.Out for a StringWriter during the call
 * and restores it in finally. It asserts ScpExited fired exactly once, running onExit inside that
 * handler so a test can read the log at that moment. Dispose resets the overrides and
 * BackgroundProcessing, which Main sets, after each test.
 */
using System;
using System.IO;
using Lorrivan.CalreVio;
using Lorrivan.DalnoVel;
using Xunit;

namespace Lorrivan.Tests
{
    public class ScpTests : IDisposable
    {
        public void Dispose()
        {
            Common.ExcelOverride = Common.PdfOverride = Common.HtmlOverride = null;
            Common.BackgroundProcessing = false;
        }

        private static string Execute(params string[] args)
        {
            return Execute(() => { }, args);
        }

        private static string Execute(Action onExit, params string[] args)
        {
            var console = new StringWriter();
            TextWriter before = Console.Out;
            Console.SetOut(console);
            int exited = 0;
            try
            {
                var m = new Main();
                m.ScpExited += new Main.ScpExitedHandler((s, e) => { exited++; onExit(); });
                m.Execute(args);
            }
            finally
            {
                Console.SetOut(before);
            }
            Assert.Equal(1, exited);
            return console.ToString();
        }

        [Fact]
        public void TesterArgumentsSetOverridesAndLogTheLicenceLine()
        {
            string dir = Engine.NewDir();
            string definition = Path.Combine(dir, "def.xml");
            File.WriteAllText(definition, "<Actions><Export><Workbook excelFile=\"" + dir + "/Book\" /></Export></Actions>");
            string log = Path.Combine(dir, "logs", "run.log");

            string atExit = null;
            // Every switch value is quoted, and the assertions show the quotes are stripped. With
            // /b nothing at all reaches the console.
            string console = Execute(() => atExit = File.ReadAllText(log), "\"" + definition + "\"", "/b", "/excel=\"" + dir + "/x\"", "/pdf=\"" + dir + "/p\"",
                "/html=\"" + dir + "/h\"", "/license=\"" + dir + "/license.xml\"", "/log=\"" + log + "\"");

            Assert.Equal("", console);
            Assert.Equal(new[] { dir + "/x", dir + "/p", dir + "/h" }, new[] { Common.ExcelOverride, Common.PdfOverride, Common.HtmlOverride });
            Assert.True(Common.BackgroundProcessing);
            string text = atExit;
            Assert.Contains("NEW LOG", text);
            // The licence file does not exist, so processing drops to Basic, and the run still
            // logs an ERROR afterwards.
            Assert.Contains("The license file " + dir + "/license.xml could not be verified. Processing continues as DalnoVel Basic.", text);
            Assert.Contains("ERROR in Execute", text);
        }

        [Fact]
        public void CreatorArgumentsUseTheDefinitionsLog()
        {
            string dir = Engine.NewDir();
            string definition = Path.Combine(dir, "def.xml");
            File.WriteAllText(definition, "<Actions log=\"" + dir + "/named/run.log\" appendLog=\"true\"><Export /></Actions>");
            Directory.CreateDirectory(Path.Combine(dir, "named"));
            File.WriteAllText(Path.Combine(dir, "named", "run.log"), "earlier run" + Environment.NewLine);

            // Without /log, the definition's log attribute is used, and appendLog keeps the
            // earlier content. The trailing space after the path is tolerated, and without /b the
            // exception text reaches the console.
            string console = Execute(definition + " ", "/license=\"" + dir + "/l.xml\"");

            Assert.False(Common.BackgroundProcessing);
            Assert.Null(Common.ExcelOverride);
            string text = File.ReadAllText(Path.Combine(dir, "named", "run.log"));
            Assert.StartsWith("earlier run", text);
            Assert.Contains("could not be verified", text);
            Assert.Contains("Exception", console);
        }

        [Fact]
        public void AnEmptyLogSwitchLeavesOnlyTheDefinitionsLogNamed()
        {
            string before = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Engine.NewDir();
            try
            {
                File.WriteAllText("def.xml", "<Actions log=\"def.log\"><Export /></Actions>");
                // An empty /log= falls back to the definition's def.log, which the console message
                // then names.
                Assert.Equal("Errors were found while processing. They were logged to def.log." + Environment.NewLine, Execute("def.xml", "/log="));
                Assert.StartsWith("ZalneVio failed on initialization.", File.ReadAllText("def.log"));
            }
            finally
            {
                Environment.CurrentDirectory = before;
            }
        }

        [Fact]
        public void MissingDefinitionIsToldUnlessBatch()
        {
            string missing = Path.Combine(Engine.NewDir(), "none.xml");
            // A missing definition is reported on the console, but /b silences the report.
            Assert.Contains("The DalnoVel file could not be opened: " + missing, Execute(missing));
            Assert.Equal("", Execute(missing, "/b"));
        }

        [Fact]
        public void RunDemoSampleGivesExcelPdfAndHtml()
        {
            // Walks up from the test binaries until a folder holding RunDemo appears.
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "RunDemo")))
            {
                root = Path.GetDirectoryName(root);
            }
            string sample = File.ReadAllText(Path.Combine(root, "RunDemo", "Samples", "Complete", "Sample.xml"));
            string dir = Engine.NewDir();
            // Redirects the sample's Samples\Output\ prefix into the fresh directory.
            string log = Engine.Run(sample.Replace("Samples\\Output\\", "{dir}/"), dir);
            Assert.DoesNotContain("ERROR", log);

            Aspose.Cells.Workbook wb = Engine.Open(Path.Combine(dir, "Sample.xls"));
            Assert.Equal(new[] { "Sales", "Notes" }, new[] { wb.Worksheets[0].Name, wb.Worksheets[1].Name });
            Assert.Equal("=SUM(B2:B3)", wb.Worksheets[0].Cells[3, 1].Formula);
            Assert.Contains("<td>200</td>", File.ReadAllText(Path.Combine(dir, "Sample.html")));
            // Looks for the title as a PDF text-show (Tj) operand in the raw file text.
            Assert.Contains("(Units sold by region) Tj", File.ReadAllText(Path.Combine(dir, "Sample.pdf")));
        }
    }
}
