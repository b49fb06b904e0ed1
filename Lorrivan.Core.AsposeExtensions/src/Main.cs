/*
 * Loads the Aspose.Cells licence file once, when this class is first used.
 */
using Aspose.Cells;

namespace Lorrivan.Core.AsposeExtensions
{
    public static class Main
    {
        static Main()
        {
            License l = new License();
            l.SetLicense("Aspose.Cells.lic");
        }

    }
}
