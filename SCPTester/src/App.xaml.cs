using System.Windows;

namespace SCPTester
{
    public partial class App : Application
    {
    }
}
