/*
 * Opens the program info window above its owner, showing the running assembly's version number,
 * and closes it when the close button is clicked.
 */
using System.Reflection;
using System.Windows;

namespace AccessDBDesigner
{
    /// <summary>
    /// Interaktionslogik für FProgInfo.xaml
    /// </summary>
    public partial class FProgInfo : Window
    {
        public FProgInfo(Window owner)
        {
            InitializeComponent();
            Owner = owner;
            tVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        private void bnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
