namespace Midebex.BI.CLBRT.Entities.Constants
{
    /// <summary>
    /// The MI log report: file name (temp folder, day as ddMMMyyyy) and sheet name.
    /// </summary>
    public static class ReportConstants
    {
        public const string MILogFileFormat = "{0}MI_Log_{1}.xls";
        public const string MILogDateFormat = "ddMMMyyyy";
        public const string MILogSheetName = "MI Log";
    }
}
