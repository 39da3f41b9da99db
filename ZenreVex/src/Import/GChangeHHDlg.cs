namespace ZenreVex.Import
{
    /// <summary>
    /// The state of the export of hand histories into iPoker archive files: hands are written
    /// only while an export is on.
    /// </summary>
    public static class GChangeHHDlg
    {
        public static bool IsExporting { get; set; }
    }
}
