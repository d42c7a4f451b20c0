/*
 * Builds .xls workbooks in memory with NPOI behind an object-typed interface. Callers get the
 * workbook list, add a workbook with one active sheet, fetch that sheet, fill a block of cells,
 * then save and close. Each handle passed in is an NPOI object cast back on use, so any other
 * object causes an InvalidCastException. Dispose closes the workbooks still in the list.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
#endregion

namespace USBtoI2C
{
    #region class ExcelWrapper
    // Writes Excel 97-2003 workbooks (.xls) with NPOI; no Excel instance is needed
    public class ExcelWrapper : IDisposable
    {
        private List<IWorkbook> m_workbooks = new List<IWorkbook>();

        public bool IsExcelActive()
        {
            // Always true, because no external application has to be running.
            return true;
        }

        public object GetWorkBooks()
        {
            return m_workbooks;
        }

        /// <summary>
        /// Expects the list returned by GetWorkBooks. The new workbook has one sheet, Sheet1, which
        /// is made active.
        /// </summary>
        public object AddWorkBook(object workbooks)
        {
            IWorkbook book = new HSSFWorkbook();
            book.CreateSheet("Sheet1");
            book.SetActiveSheet(0);
            ((List<IWorkbook>)workbooks).Add(book);
            return book;
        }

        public object GetActiveSheet(object workbook)
        {
            IWorkbook book = (IWorkbook)workbook;
            return book.GetSheetAt(book.ActiveSheetIndex);
        }

        // Fills the cells from A1 on: numbers and strings that read as numbers (as Excel takes a value set
        // through automation) as numbers, other strings as text, null cells left empty
        public void SetRange(object sheet, int rows, int cols, object[,] values)
        {
            ISheet s = (ISheet)sheet;
            // The loops run over rows by cols, so values must be at least that large. Existing
            // rows and cells are reused, so refilling a range overwrites it in place.
            for (int r = 0; r < rows; r++)
            {
                IRow row = s.GetRow(r) ?? s.CreateRow(r);
                for (int c = 0; c < cols; c++)
                {
                    object value = values[r, c];
                    if (value == null)
                        continue;
                    ICell cell = row.GetCell(c) ?? row.CreateCell(c);
                    double number;
                    if (!(value is string))
                        cell.SetCellValue(Convert.ToDouble(value));
                    else if (double.TryParse((string)value, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                        cell.SetCellValue(number);
                    else
                        cell.SetCellValue((string)value);
                }
            }
        }

        public void SaveAs(object workbook, string fileName)
        {
            // FileMode.Create overwrites an existing file.
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                ((IWorkbook)workbook).Write(fs);
            }
        }

        public void Close(object workbook)
        {
            ((IWorkbook)workbook).Close();
            m_workbooks.Remove((IWorkbook)workbook);
        }

        public void CloseWithOutSave(object workbook)
        {
            Close(workbook);
        }

        public void Dispose()
        {
            foreach (IWorkbook book in m_workbooks)
                book.Close();
            m_workbooks.Clear();
        }
    }
    #endregion
}
