// Stand-in for the SQL Server database: a fresh SQLite database built from db/*.sql on every start.
// The pages' T-SQL runs with the fewest rewrites (isnull, top N, + beside a string literal, getdate()).
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

public class Database
{
    public class Table
    {
        public string[] Names;
        public string[] Declared;
        public List<object[]> Rows = new List<object[]>();
    }

    public class Outcome
    {
        public List<Table> Tables = new List<Table>();
        public int Affected = -1;
    }

    readonly SqliteConnection connection;

    public Database(string folder)
    {
        // Each start opens an empty in-memory SQLite database filled only from the db folder's
        // scripts, so every write is lost when the connection closes, unlike SQL Server, which
        // keeps its data on disk.
        connection = new SqliteConnection("Data Source=:memory:");
        connection.Open();
        foreach (var file in Directory.GetFiles(folder, "*.sql").OrderBy(f => f, StringComparer.Ordinal))
        {
            using var command = connection.CreateCommand();
            command.CommandText = File.ReadAllText(file);
            command.ExecuteNonQuery();
        }
    }

    public Outcome Execute(string sql, IDictionary<string, object> parameters)
    {
        return Run(Rewrite(sql), parameters);
    }

    /// <summary>Runs SQLite SQL with named parameters (@name): every result set, and the rows changed.</summary>
    public Outcome Run(string sql, IDictionary<string, object> parameters)
    {
        lock (connection)
        {
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            foreach (var p in parameters)
                if (Regex.IsMatch(sql, Regex.Escape(p.Key.StartsWith("@") ? p.Key : "@" + p.Key) + @"\b", RegexOptions.IgnoreCase))
                    command.Parameters.AddWithValue(p.Key.StartsWith("@") ? p.Key : "@" + p.Key, Store(p.Value));
            var outcome = new Outcome();
            using var reader = command.ExecuteReader();
            do
            {
                if (reader.FieldCount == 0) continue;
                var table = new Table { Names = new string[reader.FieldCount], Declared = new string[reader.FieldCount] };
                for (int i = 0; i < reader.FieldCount; i++) table.Names[i] = reader.GetName(i);
                while (reader.Read())
                {
                    if (table.Rows.Count == 0)
                        for (int i = 0; i < reader.FieldCount; i++) table.Declared[i] = reader.GetDataTypeName(i);
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    table.Rows.Add(row);
                }
                outcome.Tables.Add(table);
            } while (reader.NextResult());
            outcome.Affected = reader.RecordsAffected;
            return outcome;
        }
    }

    public List<object[]> Rows(string sql, IDictionary<string, object> parameters)
    {
        var tables = Run(sql, parameters).Tables;
        return tables.Count == 0 ? new List<object[]>() : tables[0].Rows;
    }

    /// <summary>A stored procedure: a method of Procedures with its name.</summary>
    public Outcome Call(string name, IDictionary<string, object> parameters)
    {
        // The name matches a public static method of Procedures regardless of case; an unknown
        // name throws a plain Exception with SQL Server's message text, whereas SQL Server itself
        // raises a SqlException.
        var method = typeof(Procedures).GetMethod(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)
            ?? throw new Exception("Could not find stored procedure '" + name + "'.");
        lock (connection)
            return (Outcome)method.Invoke(null, new object[] { this, parameters });
    }

    public static object Store(object value)
    {
        // Decimals are stored as SQLite doubles, so a value with more digits than a double holds
        // comes back rounded, unlike a SQL Server decimal column, which keeps every digit of its
        // declared precision.
        if (value is decimal) return (double)(decimal)value;
        if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff");
        if (value is bool) return (bool)value ? 1L : 0L;
        return value ?? DBNull.Value;
    }

    // --- T-SQL to SQLite ---
    public static string Rewrite(string sql)
    {
        // Only the T-SQL forms handled below are rewritten; any other T-SQL syntax reaches SQLite
        // as written and either fails or runs by SQLite's rules, not SQL Server's.
        var literals = new List<string>();
        var masked = Regex.Replace(sql, "N?'(?:[^']|'')*'", m => { literals.Add(m.Value.TrimStart('N')); return "\u0001" + (literals.Count - 1) + "\u0002"; });
        masked = Regex.Replace(masked, @"\bisnull\s*\(", "ifnull(", RegexOptions.IgnoreCase);
        masked = Regex.Replace(masked, @"\bgetdate\s*\(\s*\)", "strftime('%Y-%m-%d %H:%M:%f','now','localtime')", RegexOptions.IgnoreCase);
        masked = Regex.Replace(masked, @"\[?dbo\]?\.", "", RegexOptions.IgnoreCase);
        masked = Regex.Replace(masked, @"\+\s*(?=\u0001)|(?<=\u0002)\s*\+", "||");
        Match top;
        while ((top = Regex.Match(masked, @"\btop\s*\(?\s*(\d+)\s*\)?\s+", RegexOptions.IgnoreCase)).Success)
        {
            masked = masked.Remove(top.Index, top.Length);
            int depth = 0, at = top.Index;
            for (; at < masked.Length; at++)
            {
                if (masked[at] == '(') depth++;
                else if (masked[at] == ')' && depth-- == 0) break;
                else if (masked[at] == ';' && depth == 0) break;
            }
            masked = masked.Insert(at, " limit " + top.Groups[1].Value + " ");
        }
        return Regex.Replace(masked, "\u0001(\\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]);
    }

    // --- column kinds for TDS: i integer, f float, m decimal, d datetime, s text ---
    public static char Kind(Table table, int column, out int scale)
    {
        scale = 0;
        // The kind comes from SQLite's declared type name or else from the values themselves, so a
        // column with no rows or only nulls is reported as text, whereas SQL Server reports each
        // column's own type.
        string declared = (table.Declared[column] ?? "").ToUpperInvariant();
        var values = table.Rows.Select(r => r[column]).Where(v => v != null && v != DBNull.Value).ToList();
        if (declared.Contains("DATE") || declared.Contains("TIME")) return 'd';
        if (declared.Contains("DEC") || declared.Contains("NUMERIC") || declared.Contains("MONEY"))
        {
            var m = Regex.Match(declared, @",\s*(\d+)");
            scale = m.Success ? int.Parse(m.Groups[1].Value) : 2;
            if (values.All(v => v is long || v is double || decimal.TryParse(System.Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out _)))
                return 'm';
        }
        if (values.Count > 0 && values.All(v => v is long)) return 'i';
        if (values.Count > 0 && values.All(v => v is long || v is double)) return 'f';
        return 's';
    }

    public static object Convert(char kind, object value)
    {
        if (value == null || value == DBNull.Value) return null;
        switch (kind)
        {
            case 'i': return System.Convert.ToInt64(value);
            case 'f': return System.Convert.ToDouble(value);
            case 'm': return decimal.Parse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture);
            case 'd':
                DateTime date;
                return DateTime.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : null;
            default:
                return value is byte[] ? Encoding.UTF8.GetString((byte[])value) : System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
