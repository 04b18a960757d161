/*
 * Builds the MI log spreadsheet for a run with NPOI. Every exception record from the database
 * becomes one row under a fixed seven-column header, and the result is written as an .xls workbook
 * to a dated file in the temp folder. The file path is kept in a static field that
 * CreateAdminExcelReport sets and Dispose reads. Dispose deletes the file, so the report has to be
 * used before any instance is disposed, and disposing any instance removes the most recently
 * created report.
 */
using Midebex.BI.CLBRT.DAL;
using Midebex.BI.CLBRT.Entities;
using Midebex.BI.CLBRT.Entities.Constants;
using Midebex.BI.CLBRT.Entities.DTO;
using Midebex.BI.CLBRT.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;


namespace Midebex.BI.CLBRT.BAL
{
    public class ExcelReportOperations : IDisposable
    {
        /// <summary>
        /// Returned as a one-row 2D array so it is indexed like the records, header[0, column]; its
        /// width must match totalColumns.
        /// </summary>
        private static string[,] getReportHeaderRow()
        {
            return new string[,]
                {
                    {
                        row_A1, row_B1, row_C1, row_D1,
                        row_E1, row_F1, row_G1
                    }
                };
        }

        /// <summary>
        /// Converts each record into a row of seven cells in header order, with column 0 a 1-based
        /// serial number; an empty result gives a zero-row array and a report with only the header.
        /// </summary>
        private static object[,] getReportRecords()
        {
            int index = 0;
            IList<ReportInformation> _lstReport = Midebex.BI.CLBRT.DAL.DBOperations.GetAllExceptions();
            object[,] lstReport = new object[_lstReport.Count, totalColumns];
            foreach (ReportInformation item in _lstReport)
            {
                lstReport[index, 0] = index + 1;
                lstReport[index, 1] = item.NotificationDate;
                lstReport[index, 2] = item.AgentName;
                lstReport[index, 3] = item.AgentMailAddress;
                lstReport[index, 4] = item.QuoteNumber;
                lstReport[index, 5] = item.IsSuccess;
                lstReport[index, 6] = item.ExceptionLogged;
                index++;
            }
            return lstReport;
        }

        private static void releaseObject(object obj)
        {
            if (obj != null)
            {
                Marshal.ReleaseComObject(obj);
                obj = null;
            }
        }

        /// <summary>
        /// Static so Dispose can find the file written by CreateAdminExcelReport; null until that
        /// method runs.
        /// </summary>
        private static string _reportFilePath;

        // Number of columns in the Report
        private const int totalColumns = 7;

        // The first column of the report
        private const string firstColumn = "A";

        // The last column of the report
        private const string lastColumn = "G";

        // ROW 1 - Column 1 as "Sr No"
        private const string row_A1 = "Sr No";

        // ROW 1 - Column 2 as "Notification Date/Time"
        private const string row_B1 = "Notification Date/Time";

        // ROW 1 - Column 3 as "Agent Name"
        private const string row_C1 = "Agent Name";

        // ROW 1 - Column 4 as "Email Address of Agent"
        private const string row_D1 = "Email Address of Agent";

        // ROW 1 - Column 5 as "List Of Quotation #"
        private const string row_E1 = "List Of Quotation #";

        // ROW 1 - Column F as "Success Message"
        private const string row_F1 = "Success Message";

        // ROW 1 - Column 7 as "Exception Logged"
        private const string row_G1 = "Exception Logged";

        /// <summary>
        /// Writes the MI log report (header row A1:G1, then one row per record) to today's file in
        /// the temp folder.
        /// </summary>
        public void CreateAdminExcelReport()
        {
            // The file name and date format come from ReportConstants; the path is kept for
            // Dispose.
            _reportFilePath = string.Format(ReportConstants.MILogFileFormat, Path.GetTempPath(), DateTime.Now.ToString(ReportConstants.MILogDateFormat));
            HSSFWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet(ReportConstants.MILogSheetName);
            ICellStyle dateStyle = workbook.CreateCellStyle();
            // Applied only to DateTime cells so they show as dates rather than raw numbers.
            dateStyle.DataFormat = workbook.CreateDataFormat().GetFormat("dd-MMM-yyyy HH:mm:ss");
            string[,] header = getReportHeaderRow();
            object[,] records = getReportRecords();
            IRow row = sheet.CreateRow(0);
            for (int column = 0; column < totalColumns; column++)
            {
                row.CreateCell(column).SetCellValue(header[0, column]);
            }
            // Record rows start at sheet row 1, under the header, so record 0 goes to row 1.
            for (int index = 0; index < records.GetLength(0); index++)
            {
                row = sheet.CreateRow(index + 1);
                for (int column = 0; column < totalColumns; column++)
                {
                    object value = records[index, column];
                    ICell cell = row.CreateCell(column);
                    // The cell type follows the runtime type of the value: int, DateTime and bool
                    // keep their native cell types, anything else is written as text, and null
                    // leaves the cell blank.
                    if (value is int)
                    {
                        cell.SetCellValue((int)value);
                    }
                    else if (value is DateTime)
                    {
                        cell.SetCellValue((DateTime)value);
                        cell.CellStyle = dateStyle;
                    }
                    else if (value is bool)
                    {
                        cell.SetCellValue((bool)value);
                    }
                    else if (value != null)
                    {
                        cell.SetCellValue(value.ToString());
                    }
                }
            }
            // FileMode.Create overwrites an earlier file for the same date.
            using (FileStream stream = new FileStream(_reportFilePath, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
        }

        /// <summary>
        /// Deletes the report named by the static path; File.Exists returns false for a null path,
        /// so disposing before any report was created does nothing.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (File.Exists(_reportFilePath))
                {
                    File.Delete(_reportFilePath);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
