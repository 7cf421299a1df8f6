using System.Windows;

namespace AccessDBDesigner
{
    public partial class App : Application
    {
    }
}
