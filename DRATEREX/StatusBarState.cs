namespace DRATEREX
{
    /// <summary>
    /// MainWindow.UpdateStatusBar colours the status bar by it: blue, orange, red.
    /// </summary>
    public enum StatusBarState
    {
        OK,
        Warning,
        Error
    }
}
