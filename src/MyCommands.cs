using System.Windows.Input;

namespace AccessDBDesigner
{
    /// <summary>
    /// Commands of the ribbon's Neu and Öffnen buttons; MainWindow binds them in Window_Loaded.
    /// </summary>
    public static class MyCommands
    {
        public static readonly RoutedUICommand NewDBFile = new RoutedUICommand("Neu", "NewDBFile", typeof(MyCommands));
        public static readonly RoutedUICommand OpenDBFile = new RoutedUICommand("Öffnen", "OpenDBFile", typeof(MyCommands));
    }
}
