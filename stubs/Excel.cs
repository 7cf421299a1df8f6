// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel), which is Windows-only and is
// not rebuilt here: it holds only the members MainWindow calls, takes the values it is given and
// shows nothing.
namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Workbooks Workbooks = new Workbooks();
        public Range Cells = new Range();
        public Range ActiveCell = new Range();
        public bool Visible;
    }

    public class Workbooks
    {
        public Workbook Add(object template)
        {
            return new Workbook();
        }
    }

    public class Workbook
    {
        public object ActiveSheet = new Worksheet();
    }

    public class Worksheet
    {
        public Range Range = new Range();
    }

    public class Font
    {
        public object Size;
        public object Bold;
    }

    public class Range
    {
        public object Value2;
        public Font Font = new Font();
        public Range Offset { get { return this; } }
        public Range Resize { get { return this; } }
        public Range this[string address] { get { return this; } }
        public dynamic this[int row, int column] { get { return this; } set { Value2 = value; } }
        public void Select() { }
    }
}
