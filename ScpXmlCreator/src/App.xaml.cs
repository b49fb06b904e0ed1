using System.Windows;

namespace ScpXmlCreator
{
    public partial class App : Application
    {
    }
}
