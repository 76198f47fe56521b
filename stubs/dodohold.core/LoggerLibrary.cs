// Stand-in for the maker's dodohold.core framework: collects lines and appends them to logs/<folder>/<name>_<date>.log.
using System.Text;

namespace dodohold.core;

public class LoggerLibrary(string folder, string name)
{
    private static readonly object _lockObj = new();
    private readonly StringBuilder _text = new($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}]{Environment.NewLine}");

    public LoggerLibrary Info(params object?[] items)
    {
        _text.AppendLine(string.Join(" | ", items));
        return this;
    }

    public void Save()
    {
        var dir = Path.Combine(AppContext.BaseDirectory, "logs", folder);
        Directory.CreateDirectory(dir);
        lock (_lockObj)
            File.AppendAllText(Path.Combine(dir, $"{name}_{DateTime.Now:yyyyMMdd}.log"), _text.AppendLine().ToString());
    }
}
