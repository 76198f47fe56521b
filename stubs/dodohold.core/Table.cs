// Stand-in for the maker's dodohold.core framework: a table of the MariaDB database, on Dapper and MySqlConnector.
using System.Reflection;
using Dapper;
using MySqlConnector;

namespace dodohold.core.DBContext;

public class Table(string name)
{
    private readonly Dictionary<string, object?> _values = [];
    private string _where = "1=1";
    private object? _param;

    private static MySqlConnection Connect() => new(AppSettings.Get("ConnectionStrings:Default"));

    public Table Where(string where, object? param = null)
    {
        _where = where;
        _param = param;
        return this;
    }

    public Table Add(string column, object? value)
    {
        _values[column] = value;
        return this;
    }

    public IEnumerable<T> Select<T>(string? columns = null)
    {
        using var conn = Connect();
        return conn.Query<T>($"SELECT {columns ?? "*"} FROM `{name}` WHERE {_where}", _param).ToList();
    }

    public int Update()
    {
        var param = new DynamicParameters(_param);
        foreach (var (column, value) in _values) param.Add("set_" + column, value);
        var set = string.Join(",", _values.Keys.Select(c => $"`{c}`=@set_{c}"));
        using var conn = Connect();
        return conn.Execute($"UPDATE `{name}` SET {set} WHERE {_where}", param);
    }

    public int Insert(object row)
    {
        var columns = row.GetType().GetProperties()
            .Where(p => p.GetCustomAttribute<IgnoreInsertAttribute>() == null && p.GetCustomAttribute<KeyAttribute>() == null)
            .Select(p => p.Name).ToList();
        using var conn = Connect();
        return conn.Execute($"INSERT INTO `{name}` ({string.Join(",", columns.Select(c => $"`{c}`"))}) " +
                            $"VALUES ({string.Join(",", columns.Select(c => "@" + c))})", row);
    }
}
