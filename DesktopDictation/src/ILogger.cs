namespace DesktopDictation
{
    /// <summary>
    /// Where Logging.writeLine sends its lines.
    /// </summary>
    public interface ILogger
    {
        void writeLine(string line);
    }
}
