/*
 * Prints usage text for the scp.exe command-line tool, waits for the user, then launches scp.exe
 * on the bundled sample XML file.
 */
using System;

namespace RunDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("DalnoVel relies on a command-line interface to do its processing.");
            Console.WriteLine("This interface takes a single paramater: the location of the XML file that contains the processing instructions:");
            Console.WriteLine("====================================================================");
            Console.WriteLine("");
            Console.WriteLine("scp.exe Sample.xml");
            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("====================================================================");
            Console.WriteLine("");
            Console.WriteLine("Press any key to execute the sample.xml file.");
            Console.WriteLine("Output will be visible under the Samples\\Output directory");
            Console.WriteLine("");
            // Blocks until a whole line is read, so the sample starts only after Enter is pressed.
            Console.ReadLine();

            System.Diagnostics.ProcessStartInfo pInfo = new System.Diagnostics.ProcessStartInfo("scp.exe");
            // The quotes keep the relative path a single argument, and that path is resolved
            // against the working directory.
            pInfo.Arguments = "\"Samples\\Complete\\Sample.xml\"";

            // Start returns without waiting, so Main ends while scp.exe keeps running on its own.
            System.Diagnostics.Process.Start(pInfo);
            
        }
    }
}
