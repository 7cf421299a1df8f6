using System;
using System.IO;
using System.Text;

namespace AccessDBDesigner
{
    /// <summary>
    /// Writes cells into a binary Excel .xls (BIFF) file: a BOF record, a LABEL or NUMBER record
    /// per cell and an EOF record. Text is written in the Windows-1252 code page.
    /// </summary>
    public class Export2EXCEL
    {
        private String filename;
        private BinaryWriter writer = null;
        private Encoding encoding = Encoding.GetEncoding(1252);

        public Export2EXCEL(String filename)
        {
            this.filename = filename;
        }

        public void openFile()
        {
            writer = new BinaryWriter(new FileStream(filename, FileMode.Create));
            // BOF of a worksheet: id, length, BIFF version, type 0x10 (worksheet), build, year
            writeShorts(0x0809, 8, 0x0500, 0x10, 0, 0);
        }

        public void Write(int column, int row, String value)
        {
            byte[] text = encoding.GetBytes(value);
            // LABEL: id, length, row, column, format (XF) index, text length, text
            writeShorts(0x0204, 8 + text.Length, row, column, 0, text.Length);
            writer.Write(text);
        }

        public void Write(int column, int row, Int32 value)
        {
            Write(column, row, (Double)value);
        }

        public void Write(int column, int row, Double value)
        {
            // NUMBER: id, length, row, column, format (XF) index, IEEE double
            writeShorts(0x0203, 14, row, column, 0);
            writer.Write(value);
        }

        public void closeFile()
        {
            // EOF
            writeShorts(0x000A, 0);
            writer.Close();
        }

        private void writeShorts(params int[] values)
        {
            foreach (int v in values) writer.Write((UInt16)v);
        }
    }
}
