// Stand-in for WPF's MessageBox in the net10.0 test build, where WPF does not run: it shows nothing
// and keeps the last text, so a test can see that an error was reported.
using System;

namespace System.Windows
{
    public static class MessageBox
    {
        public static String LastText;

        public static void Show(String messageBoxText, String caption)
        {
            LastText = messageBoxText;
        }
    }
}
