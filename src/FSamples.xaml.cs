/*
 * Opens the samples window, owned by the given window so it stays above it.
 */
using System.Windows;

namespace AccessDBDesigner
{
    /// <summary>
    /// Interaktionslogik für FSamples.xaml
    /// </summary>
    public partial class FSamples : Window
    {
        public FSamples(Window owner)
        {
            InitializeComponent();
            Owner = owner;
        }
    }
}
