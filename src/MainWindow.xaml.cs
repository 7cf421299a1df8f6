/*
 * A ribbon window that drives an Access database through the Dbs object returned by
 * Dbs.getDbsInstance. The user creates or opens an .mdb file, browses its tables and fields in two
 * list boxes, and writes SQL in tInput. Opening a database clears both lists and refills the table
 * list through setTables, and picking a table fills the field list through showFields, which is
 * guarded by the start flag. Start splits the input at semicolons and sends statements that change
 * the database to changeDBS and all others to selectDBS, then reloads the table list after any
 * change. The export handlers all read dtResult: tab-separated text to the clipboard, a live Excel
 * workbook over COM in blocks of ten rows, or an .xls file written by Export2EXCEL and then opened
 * in Excel.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using Microsoft.Office.Interop.Excel;
using System.Diagnostics;
using System.Data;
using System.Reflection;
using System.Windows.Controls.Ribbon;
using System.Linq;
using System.Text;


namespace AccessDBDesigner
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// True while setTables refills listBox1. Clearing and adding items raises
        /// SelectionChanged, and showFields and the double-click handlers do nothing while this is
        /// set. It starts true, so no fields are looked up before the first table list exists.
        /// </summary>
        private Boolean start = true;
        /// <summary>
        /// Table names from the last getTables call; setTables filters them into listBox1.
        /// </summary>
        List<String> dtDataBase;
        Dbs dbs = null;
        /// <summary>
        /// Holds the last SELECT result, or null before the first one and after a failed one; the
        /// three export handlers then do nothing.
        /// </summary>
        DataTable dtResult = null;

        public MainWindow()
        {
            InitializeComponent();
            //Datenbank verwalten
            dbs = Dbs.getDbsInstance();
        }

        /// <summary>
        /// Makes the result grid view-only, with sorting and column resizing still allowed, and
        /// routes the NewDBFile and OpenDBFile commands to their handlers.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            datagrid.IsReadOnly = true;
            datagrid.CanUserAddRows = false;
            datagrid.CanUserDeleteRows = false;
            datagrid.CanUserResizeColumns = true;
            datagrid.CanUserSortColumns = true;
            this.CommandBindings.Add(new CommandBinding(MyCommands.NewDBFile, NewDBFileExecuted));
            this.CommandBindings.Add(new CommandBinding(MyCommands.OpenDBFile, OpenDBFileExecuted));
        }
        /// <summary>
        /// Creates the database at the chosen path through createDatabase, then opens it the same
        /// way as an existing file. Cancelling the dialog leaves the current database open.
        /// </summary>
        private void NewDBFileExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            string filename = "";
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "Datenbankdateien (*.mdb)|*.mdb|Alle Dateien (*.*)|*.*";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.DefaultExt = ".mdb";
            saveFileDialog1.InitialDirectory = Environment.CurrentDirectory;
            saveFileDialog1.RestoreDirectory = true;
            if (saveFileDialog1.ShowDialog() == true)
            {
                filename = saveFileDialog1.FileName;
                dbs.createDatabase(filename);
                openDataBase(filename);
            }
        }
        private void OpenDBFileExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "Datenbankdateien (*.mdb)|*.mdb|Alle Dateien|*.*";
            openFileDialog1.DefaultExt = ".mdb";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.InitialDirectory = Environment.CurrentDirectory;
            if (openFileDialog1.ShowDialog() == true)
            {
                openDataBase(openFileDialog1.FileName);
            }
        }

        /// <summary>
        /// Closes the previous database before setDbs, so only one file is in use at a time. Both
        /// lists are emptied here because setTables leaves listBox2 unchanged, and the two start
        /// buttons are enabled once a file is set.
        /// </summary>
        private void openDataBase(String filename)
        {
            dbs.close();
            dbs.setDbs(filename);
            this.Title = filename;
            listBox1.Items.Clear();
            listBox2.Items.Clear();
            setTables("");
            bnStart.IsEnabled = true;
            bnStart2.IsEnabled = true;
        }

        /// <summary>
        /// The filter must already be lower-case, and a table matches by prefix only: "cu" keeps
        /// "Customers" and "CUSTOM" but not "OldCustomers". An empty filter keeps every table.
        /// </summary>
        private void setTables(string filter)
        {
            start = true;
            listBox1.Items.Clear();
            //Tabellen
            dtDataBase = dbs.getTables();
            foreach (String q in dtDataBase)
            {
                if (filter.Length > 0)
                {
                    if (q.ToLower().StartsWith(filter)) listBox1.Items.Add(q);
                }
                else listBox1.Items.Add(q);
            }
            // This runs while start is still true, so the automatic first selection does not load
            // any fields.
            if (listBox1.Items.Count > 0) listBox1.SelectedIndex = 0;
            start = false;
        }

        private void listBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            showFields();
        }
        private void listBox1_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// Runs before the click changes the selection, so it reloads the fields of the item
        /// selected so far; SelectionChanged then loads the fields of the clicked item.
        /// </summary>
        private void listBox1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            showFields();
        }
        /// <summary>
        /// Replaces listBox2 with the field list that GetFields returns for the selected table. It
        /// does nothing while setTables is running or when no table is selected.
        /// </summary>
        private void showFields()
        {
            int index = listBox1.SelectedIndex;
            if (!start && index >= 0)
            {
                String selectedTable = (String)listBox1.SelectedItem;
                List<String> fields = dbs.GetFields(selectedTable);
                listBox2.Items.Clear();
                foreach (String q in fields)
                {
                    listBox2.Items.Add(q);
                }
            }
        }
        private void tFilterListeTabelle_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every keystroke reads the table list again from the database through setTables.
            setTables(tFilterListeTabelle.Text.Trim().ToLower());
        }
        /// <summary>
        /// With Shift held, the whole input is replaced by a query, so "Orders" gives "SELECT *
        /// FROM Orders". Otherwise " Orders" is pasted at the caret through the system clipboard,
        /// which overwrites whatever the clipboard held.
        /// </summary>
        private void listBox1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            showFields();
            int index = listBox1.SelectedIndex;
            if (!start && index >= 0)
            {
                String sel = (String)listBox1.SelectedItem;
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                    tInput.Text = "SELECT * FROM " + sel.Trim();
                }
                else
                {
                    System.Windows.Clipboard.SetText(" " + sel.Trim());
                    tInput.Paste();
                    tInput.Focus();
                }
            }
        }
        private void listBox2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            int index = listBox2.SelectedIndex;
            if (!start && index >= 0)
            {
                String sel = (String)listBox2.SelectedItem;
                // A field entry may carry extra text in parentheses. Cutting one character before
                // '(' drops the separator, so "Name (Text)" has '(' at 5 and gives "Name". An
                // entry that starts with '(' is pasted whole.
                int index2 = sel.IndexOf('(');
                if (index== -1)
                {
                    System.Windows.Clipboard.SetText(" " + sel.Trim());
                }
                else
                {
                    if (index2 > 0) System.Windows.Clipboard.SetText(" " + sel.Substring(0, index2-1).Trim());
                    else System.Windows.Clipboard.SetText(" " + sel.Trim());
                }
                // The text goes through the clipboard like the table double-click, so the user's
                // clipboard contents are replaced.
                tInput.Paste();
                tInput.Focus();
            }
        }

        private void OpenSQLText()
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "Textdateien (*.txt)|*.txt|Alle Dateien (*.*)|*.*";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.DefaultExt = ".txt";
            openFileDialog1.InitialDirectory = Environment.CurrentDirectory;
            openFileDialog1.Multiselect = false;
            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() == true)
            {
                // Replaces the whole input with the file's text rather than inserting at the
                // caret.
                tInput.Text = System.IO.File.ReadAllText(openFileDialog1.FileName);
            }
        }
        private void SaveSQLText()
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "Textdateien (*.txt)|*.txt|Alle Dateien (*.*)|*.*";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.DefaultExt = ".txt";
            saveFileDialog1.InitialDirectory = Environment.CurrentDirectory;
            saveFileDialog1.RestoreDirectory = true;
            if (saveFileDialog1.ShowDialog() == true)
            {
                System.IO.File.WriteAllText(saveFileDialog1.FileName, tInput.Text);
            }
        }

        private void mnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Runs every statement in tInput in order and times the whole batch. For example, "create
        /// table t (a int); select * from t;" splits into three pieces. The empty last piece is
        /// skipped, the first goes to changeDBS, and the second goes to selectDBS.
        /// </summary>
        private void Start()
        {
            DateTime time1 = DateTime.Now;
            string s = tInput.Text.Trim();
            if (s.Equals(""))
                return;

            // The split is plain text, so a semicolon inside a quoted literal also ends a
            // statement.
            string [] com = s.Split(';');
            Boolean changeList = false;
            foreach (String s1 in com)
            {
                if (!s1.Trim().Equals(""))
                {
                    // A statement counts as changing the database if it begins with one of these
                    // words, so "select created from t" is still selected. Only the last SELECT's
                    // result stays in the grid.
                    if (s1.Trim().ToLower().StartsWith("create") ||
                        s1.Trim().ToLower().StartsWith("alter") ||
                        s1.Trim().ToLower().StartsWith("drop") ||
                        s1.Trim().ToLower().StartsWith("insert") ||
                        s1.Trim().ToLower().StartsWith("update") ||
                        s1.Trim().ToLower().StartsWith("delete"))
                    {
                        dbs.changeDBS(s1);
                        changeList = true;
                    }
                    else
                    {
                        // dtResult is overwritten even with null. In that case the grid and the
                        // row counts still show the previous result, while the exports do nothing.
                        dtResult = dbs.selectDBS(s1);
                        if (dtResult != null)
                        {
                            tCount1.Text = dtResult.Rows.Count.ToString() + " ";
                            tCount2.Text = dtResult.Rows.Count.ToString() + " ";
                            datagrid.ItemsSource = dtResult.DefaultView;
                        }
                    }
                }
            }
            DateTime time2 = DateTime.Now;
            TimeSpan ts = time2 - time1;
            tTime1.Text = ts.ToString();
            tTime2.Text = ts.ToString();
            if (changeList)
            {
                listBox2.Items.Clear();
                // Emptying a non-empty filter raises TextChanged, which already refills the list.
                // The following setTables covers the case where the filter was empty to begin
                // with.
                tFilterListeTabelle.Text = "";
                this.setTables("");
            }
            // Switches the ribbon to its third tab once the batch finishes.
            Ribbon.SelectedIndex = 2;
        }

        /// <summary>
        /// Unchecks all nine font-size boxes and checks the sender, so exactly one size appears
        /// selected. The sender must be a RibbonCheckBox.
        /// </summary>
        private void clearFontMenues(Object sender)
        {
            bnFont8.IsChecked = false;
            bnFont10.IsChecked = false;
            bnFont12.IsChecked = false;
            bnFont14.IsChecked = false;
            bnFont16.IsChecked = false;
            bnFont18.IsChecked = false;
            bnFont20.IsChecked = false;
            bnFont24.IsChecked = false;
            bnFont28.IsChecked = false;
            RibbonCheckBox rb = (RibbonCheckBox)sender;
            rb.IsChecked = true;
        }

        private void bnFont_Click(object sender, RoutedEventArgs e)
        {
            RibbonCheckBox bn = (RibbonCheckBox)sender;
            clearFontMenues(sender);
            // Each font check box keeps its point size in Tag, so a Tag of "14" gives 14.
            setFontsize(Convert.ToInt32(bn.Tag));

        }

        /// <summary>
        /// Applies one size to the editor, both lists and the grid together.
        /// </summary>
        private void setFontsize(int size)
        {
            tInput.FontSize = size;
            listBox1.FontSize = size;
            listBox2.FontSize = size;
            datagrid.FontSize = size;
        }

        private void bnOpenSQLText_Click(object sender, RoutedEventArgs e)
        {
            OpenSQLText();
        }
        private void bnSaveSQLText_Click(object sender, RoutedEventArgs e)
        {
            SaveSQLText();
        }
        private void bnCut_Click(object sender, RoutedEventArgs e)
        {
            tInput.Cut();
        }
        private void bnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            tInput.SelectAll();
        }
        private void bnCopy_Click(object sender, RoutedEventArgs e)
        {
            tInput.Copy();
        }
        private void bnPaste_Click(object sender, RoutedEventArgs e)
        {
            tInput.Paste();
        }
        private void bnUndo_Click(object sender, RoutedEventArgs e)
        {
            tInput.Undo();
        }
        private void bnRedo_Click(object sender, RoutedEventArgs e)
        {
            tInput.Redo();
        }
        private void bnStart_Click(object sender, RoutedEventArgs e)
        {
            Start();
        }
        /// <summary>
        /// Writes a header line of column names and then one line per row. Values are separated by
        /// tabs with no trailing tab. Columns id and name with the row (1, "A") give "id\tname",
        /// newline, "1\tA", newline. A database null prints as empty text.
        /// </summary>
        private void bnExportClipboard_Click(object sender, RoutedEventArgs e)
        {
            if (dtResult == null) return;
            StringBuilder sb = new StringBuilder();
            DataColumnCollection dc = dtResult.Columns;

            for (int i = 0; i < dc.Count; i++)
            {
                if (i < dc.Count - 1)
                {
                    sb.Append(dc[i].ColumnName);
                    sb.Append("\t");
                }
                else sb.Append(dc[i].ColumnName);
            }
            sb.AppendLine();

            foreach (DataRow row in dtResult.Rows)
            {
                object[] array = row.ItemArray;
                for (int i = 0; i < array.Length; i++)
                {
                    object o = array[i];
                    if (i < array.Length - 1)
                    {
                        sb.Append(o.ToString());
                        sb.Append("\t");
                    }
                    else sb.Append(o.ToString());

                }
                sb.AppendLine();
            }
            Clipboard.SetText(sb.ToString());
            System.Windows.MessageBox.Show("Die Ergebnisse sind in der Zwischenablage gespeichert", "Hinweis", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Writes the result into a new workbook over COM. Row 1 holds the column captions, each
        /// selected in turn so ActiveCell can make it bold at size 12. Data rows are buffered in a
        /// 10-by-columns array and written as one block from A2 down.
        /// </summary>
        private void bnExportComExcel_Click(object sender, RoutedEventArgs e)
        {
            if (dtResult == null) return;
            Microsoft.Office.Interop.Excel.Application excel;
            Microsoft.Office.Interop.Excel.Workbook excelworkBook;
            excel = new Microsoft.Office.Interop.Excel.Application();
            excelworkBook = excel.Workbooks.Add(Type.Missing);
            DataColumnCollection dc = dtResult.Columns;
            int r = dc.Count;
            for (int i = 0; i < r; i++)
            {
                excel.Cells[1, i + 1] = dc[i].Caption;
                excel.Cells[1, i + 1].Select();
                excel.ActiveCell.Font.Size = 12;
                excel.ActiveCell.Font.Bold = true;
            }
            string title = Title;
            Worksheet excelSheet = (Worksheet)excelworkBook.ActiveSheet;
            int rows = 10;
            Object[,] data = new Object[rows, r];
            int row = 1;
            int countFields = 0;
            int countRows = 0;
            int countSaved = 0;
            foreach (DataRow dr in dtResult.Rows)
            {
                row++;
                // Progress in the window title only moves per block, because countRows grows by
                // ten after each write. With 23 rows it shows "0 / 23" and then "10 / 23"; the
                // original title is restored at the end.
                Title = countRows + "  /  " + dtResult.Rows.Count;
                Object[] array = dr.ItemArray;
                for (int i = 0; i < array.Length; i++)
                {
                    data[countFields, i] = array[i];
                }
                countFields++;
                countSaved++;
                if (countFields == rows)
                {
                    excelSheet.Range["A2"].Offset[countRows, 0].Resize[rows, r].Value2 = data;
                    countFields = 0;
                    countSaved = 0;
                    countRows += rows;
                }
            }
            if (countFields > 0)
            {
                // The last partial block resizes to the rows it holds. With 23 rows, blocks land
                // at A2 and A12, and the final 3 rows go to A22. The leftover rows of the buffer
                // fall outside the three-row range and are not written.
                excelSheet.Range["A2"].Offset[countRows, 0].Resize[countSaved, r].Value2 = data;
            }
            // Excel becomes visible only after every row is written.
            excel.Visible = true;
            Title = title;
        }
        /// <summary>
        /// Writes the result to an .xls file through Export2EXCEL, with no header row. Data starts
        /// at row 1, and Write receives the column index first and then the row number.
        /// </summary>
        private void bnExportExcel_Click(object sender, RoutedEventArgs e)
        {
            if (dtResult == null) return;
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "Excel-Datei (*.xls)|*.xls|All files (*.*)|*.*";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.DefaultExt = ".xls";
            saveFileDialog1.InitialDirectory = Environment.CurrentDirectory;
            if (saveFileDialog1.ShowDialog() == true)
            {
                String filename = saveFileDialog1.FileName;
                Export2EXCEL exp = new Export2EXCEL(filename);
                exp.openFile();
                int count = 0;
                foreach (DataRow dr in dtResult.Rows)
                {
                    count++;
                    Object[] array = dr.ItemArray;
                    for (int i = 0; i < array.Length; i++)
                    {
                        // Strings, Int32 and Double values keep their type. Dates are written as
                        // text in day.month.year form, and decimals and booleans are written as
                        // text. Everything else goes through Convert.ToString, which turns a
                        // database null into empty text.
                        if (array[i] is String) exp.Write(i, count, (String)array[i]);
                        else if (array[i] is Int32) exp.Write(i, count, (Int32)array[i]);
                        else if (array[i] is Double) exp.Write(i, count, (Double)array[i]);
                        else if (array[i] is DateTime)
                        {
                            exp.Write(i, count, ((DateTime)array[i]).ToString("dd.MM.yyyy"));
                        }
                        else if (array[i] is decimal)
                        {
                            exp.Write(i, count, ((decimal)array[i]).ToString());
                        }
                        else if (array[i] is Boolean)
                        {
                            exp.Write(i, count, ((Boolean)array[i]).ToString());
                        }
                        else
                        {
                            exp.Write(i, count, Convert.ToString(array[i]));
                        }
                    }
                }
                // The file is closed before Excel is started, and the path is quoted so a path
                // with spaces stays one argument.
                exp.closeFile();
                Process myProcess = new Process();
                myProcess.StartInfo.FileName = "excel.exe";
                myProcess.StartInfo.Arguments = "\"" + filename + "\"";
                myProcess.Start();
            }
        }

        private void RibbonWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // This tests whether F5 is held down right now, not whether F5 is the key of this
            // event.
            if (Keyboard.IsKeyDown(Key.F5))
            {
                e.Handled = true;
                Start();
            }

            // Ctrl with Shift opens the database dialog whatever the third key is. It returns
            // before the Ctrl shortcuts below, so Ctrl+Shift+S does not save the SQL text.
            if (
            e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) ||
            e.KeyboardDevice.IsKeyDown(Key.RightCtrl) )
            {
                // Bedingung Strg
                if (
                    e.KeyboardDevice.IsKeyDown(Key.LeftShift) ||
                    e.KeyboardDevice.IsKeyDown(Key.RightShift))
                {
                    OpenDBFileExecuted(null, null);
                    // Bedingung Strg + Shift
                    e.Handled = true;
                    return;
                }
            }

            // These shortcuts always act on tInput, whichever control has focus. The handlers
            // ignore their arguments, so null is passed.
            if (
            e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) ||
            e.KeyboardDevice.IsKeyDown(Key.RightCtrl) )
            {
                // Bedingung Strg
                switch (e.Key)
                {
                    case Key.Y:
                        bnRedo_Click(null, null);
                        e.Handled = true;
                        break;
                    case Key.Z:
                        bnUndo_Click(null, null);
                        e.Handled = true;
                        break;
                    // Ctrl+A is left unhandled, so the focused control also receives it.
                    case Key.A:
                        bnSelectAll_Click(null, null);
                        break;
                    case Key.X:
                        bnCut_Click(null, null);
                        e.Handled = true;
                        break;
                    case Key.C:
                        bnCopy_Click(null, null);
                        e.Handled = true;
                        break;
                    case Key.V:
                        bnPaste_Click(null, null);
                        e.Handled = true;
                        break;
                    case Key.O:
                        OpenSQLText();
                        e.Handled = true;
                        break;
                    case Key.S:
                        SaveSQLText();
                        e.Handled = true;
                        break;
                    case Key.T:
                        break;
                    case Key.B:
                        break;
                    case Key.U:
                        break;
                    case Key.W:
                        break;
                }
            }
        }
        /// <summary>
        /// Shows the program information window modally, with this window passed in.
        /// </summary>
        private void bnProgInfo_Click(object sender, RoutedEventArgs e)
        {
            FProgInfo w = new FProgInfo(this);
            w.ShowDialog();
        }

        /// <summary>
        /// Opens the samples window without blocking, so the main window stays usable while it is
        /// shown.
        /// </summary>
        private void bnSamples_Click(object sender, RoutedEventArgs e)
        {
            FSamples w = new FSamples(this);
            w.Show();
        }
    }
}
