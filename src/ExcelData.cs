using System.Collections.Generic;

namespace IL
{
    /// <summary>
    /// One exported workbook: sheets, each a list of rows, each a list of cell strings.
    /// </summary>
    public class ExcelData
    {
        public List<List<List<string>>> Data;
    }
}
