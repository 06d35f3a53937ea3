// Stand-in for Microsoft SQL Server, part of stubs/SqlServer: runs T-SQL batches on one SQLite
// database. ScriptDom parses each batch; the procedural statements (variables, IF, WHILE, EXEC,
// procedures, transactions, GRANT) are interpreted here and the rest is rewritten for SQLite.
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

/// <summary>A client connection's state.</summary>
public class Session
{
    public readonly int Spid;
    public string UserName = "sa";
    public string Database = "iMIS";
    public int TranCount;
    public long RowCount;
    public readonly HashSet<string> TempTables = new(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<int, (string Declarations, string Statement)> Prepared = new();

    public Session(int spid) => Spid = spid;

    public string TempName(string name)
    {
        // Each #name becomes name_ plus the session id in SQLite's temp schema and lasts until
        // Disconnect, while SQL Server drops a local temp table made inside a procedure when that
        // procedure ends.
        var temp = name + "_" + Spid;
        TempTables.Add(temp);
        return temp;
    }
}

/// <summary>The variables of one scope: a batch, a procedure call or dynamic SQL.</summary>
public class Scope
{
    public readonly Dictionary<string, object> Values = new(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<string, string> Types = new(StringComparer.OrdinalIgnoreCase);
    public bool Returned;
    public int ReturnValue;
    public bool InProcedure;

    public void Declare(string name, string type, object value)
    {
        Types[name] = type;
        Values[name] = ConvertTo(type, value);
    }

    public void Set(string name, object value)
    {
        if (!Types.TryGetValue(name, out var type)) throw new SqlError($"Must declare the scalar variable \"{name}\".", 137);
        Values[name] = ConvertTo(type, value);
    }

    private static object ConvertTo(string type, object value) => type == null ? value : SqlServerStandIn.Values.Convert_(type, value);
}

public partial class Engine
{
    /// <summary>
    /// A fixed string, where a real server reports the build it runs.
    /// </summary>
    public const string Version = "Microsoft SQL Server 2019 (RTM) - 15.0.2000.5 (X64) Standard Edition (stand-in on SQLite)";

    private readonly SqliteConnection _db;
    private readonly object _lock = new();
    /// <summary>
    /// One count shared by all sessions, because SQLite has one transaction per connection: BEGIN
    /// runs only at zero and COMMIT only when the count falls back to zero, whereas SQL Server
    /// gives each session its own transaction.
    /// </summary>
    private int _tranCount;
    private int _nextHandle = 1;
    [ThreadStatic] private static Session _current;

    public Engine(string path)
    {
        var isNew = !File.Exists(path) || new FileInfo(path).Length == 0;
        _db = new SqliteConnection($"Data Source={path}");
        _db.Open();
        Functions.Register(_db, () => _current);
        if (isNew)
        {
            SqliteRaw(Catalog.Schema);
            var seed = Path.Combine(AppContext.BaseDirectory, "imis.sql");
            if (File.Exists(seed))
            {
                var session = new Session(0);
                ExecuteBatch(session, File.ReadAllText(seed), null, new TdsWriter(), false);
            }
        }
    }

    #region Requests

    public void ExecuteBatch(Session session, string text, Scope scope, TdsWriter w, bool inRpc)
    {
        // Every request from every session runs under this one lock, one at a time, while SQL
        // Server runs sessions side by side.
        lock (_lock)
        {
            _current = session;
            try
            {
                Run(session, text, scope ?? new Scope(), w, inRpc);
                if (!inRpc) w.Done(0xFD, 0, 0);
            }
            catch (SqlError e)
            {
                Trace(e, text);
                w.Error(e);
                w.Done(inRpc ? 0xFE : 0xFD, 0x0002, 0);
            }
            catch (SqliteException e)
            {
                Trace(e, text);
                // A SQLite failure is sent as 50000 plus SQLite's code, not as the number SQL
                // Server would raise for the same failure.
                w.Error(new SqlError(e.Message, 50000 + e.SqliteErrorCode));
                w.Done(inRpc ? 0xFE : 0xFD, 0x0002, 0);
            }
        }
    }

    public void ExecuteRpc(Session session, string procedure, List<(string Name, object Value, string Type)> parameters, TdsWriter w)
    {
        lock (_lock)
        {
            _current = session;
            try
            {
                var returnValue = 0;
                switch (procedure.ToLowerInvariant())
                {
                    case "sp_executesql":
                        RunWithParameters(session, Text(parameters, 0), parameters.Count > 1 ? Text(parameters, 1) : null, parameters.Skip(2), w);
                        break;
                    case "sp_prepexec":
                    case "sp_prepare":
                    {
                        var handle = _nextHandle++;
                        var declarations = Text(parameters, 1);
                        var statement = Text(parameters, 2);
                        session.Prepared[handle] = (declarations, statement);
                        w.ReturnValue(0, parameters[0].Name, handle);
                        if (procedure.Equals("sp_prepexec", StringComparison.OrdinalIgnoreCase))
                            RunWithParameters(session, statement, declarations, parameters.Skip(3), w);
                        break;
                    }
                    case "sp_execute":
                    {
                        var handle = (int)Convert.ToInt64(parameters[0].Value);
                        if (!session.Prepared.TryGetValue(handle, out var prepared)) throw new SqlError($"Could not find prepared statement with handle {handle}.", 8179);
                        RunWithParameters(session, prepared.Statement, prepared.Declarations, parameters.Skip(1), w);
                        break;
                    }
                    case "sp_unprepare":
                        session.Prepared.Remove((int)Convert.ToInt64(parameters[0].Value));
                        break;
                    default:
                        var scope = new Scope();
                        // Only the return status goes back to the client, so parameters passed for
                        // OUTPUT get no final value, as they would from SQL Server.
                        returnValue = CallProcedure(session, procedure, parameters.Select(p => ((string)(string.IsNullOrEmpty(p.Name) ? null : p.Name), p.Value)).ToList(), scope, w);
                        break;
                }
                w.ReturnStatus(returnValue);
                w.Done(0xFE, 0, 0);
            }
            catch (SqlError e)
            {
                Trace(e, procedure + " " + string.Join(", ", parameters.Select(p => p.Value)));
                w.Error(e);
                w.Done(0xFE, 0x0002, 0);
            }
            catch (SqliteException e)
            {
                Trace(e, procedure + " " + string.Join(", ", parameters.Select(p => p.Value)));
                w.Error(new SqlError(e.Message, 50000 + e.SqliteErrorCode));
                w.Done(0xFE, 0x0002, 0);
            }
        }
    }

    /// <summary>Errors go to standard error, with the request that caused them.</summary>
    private static void Trace(Exception e, string request) => Console.Error.WriteLine($"error: {e.Message}\n  in: {request}");

    private static string Text(List<(string Name, object Value, string Type)> parameters, int index) =>
        Values.ToText(parameters[index].Value);

    private void RunWithParameters(Session session, string statement, string declarations, IEnumerable<(string Name, object Value, string Type)> values, TdsWriter w)
    {
        var scope = new Scope();
        var declared = ParseDeclarations(declarations);
        var position = 0;
        foreach (var (name, value, _) in values)
        {
            var target = !string.IsNullOrEmpty(name) ? name : position < declared.Count ? declared[position].Name : null;
            position++;
            if (target == null) continue;
            var type = declared.FirstOrDefault(d => d.Name.Equals(target, StringComparison.OrdinalIgnoreCase)).Type;
            scope.Declare(target, type, value);
        }
        foreach (var (name, type) in declared)
            if (!scope.Values.ContainsKey(name)) scope.Declare(name, type, null);
        Run(session, statement, scope, w, true);
    }

    /// <summary>"@a int, @b varchar(10) OUTPUT" as names and types.</summary>
    private static List<(string Name, string Type)> ParseDeclarations(string declarations)
    {
        var result = new List<(string, string)>();
        if (string.IsNullOrWhiteSpace(declarations)) return result;
        var depth = 0;
        var start = 0;
        for (var i = 0; i <= declarations.Length; i++)
        {
            if (i < declarations.Length && declarations[i] == '(') depth++;
            else if (i < declarations.Length && declarations[i] == ')') depth--;
            else if (i == declarations.Length || declarations[i] == ',' && depth == 0)
            {
                var part = declarations[start..i].Trim();
                start = i + 1;
                if (part.Length == 0) continue;
                var space = part.IndexOfAny(new[] { ' ', '\t', '\r', '\n' });
                var name = space < 0 ? part : part[..space];
                var type = space < 0 ? null : part[space..].Trim();
                if (type != null && type.EndsWith("OUTPUT", StringComparison.OrdinalIgnoreCase)) type = type[..^6].Trim();
                if (type != null && type.EndsWith(" OUT", StringComparison.OrdinalIgnoreCase)) type = type[..^4].Trim();
                result.Add((name, type));
            }
        }
        return result;
    }

    public void Disconnect(Session session)
    {
        lock (_lock)
        {
            if (session.TranCount > 0) RollbackAll();
            foreach (var temp in session.TempTables) Sqlite($"DROP TABLE IF EXISTS temp.{Rewriter.Quote(temp)}");
            session.TempTables.Clear();
            session.Prepared.Clear();
        }
    }

    #endregion

    #region Transactions

    public void BeginTransaction(Session session)
    {
        lock (_lock)
        {
            if (_tranCount == 0) Sqlite("BEGIN");
            _tranCount++;
            session.TranCount++;
        }
    }

    public void Commit(Session session)
    {
        lock (_lock)
        {
            if (session.TranCount == 0) throw new SqlError("The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.", 3902);
            session.TranCount--;
            _tranCount--;
            if (_tranCount == 0) Sqlite("COMMIT");
        }
    }

    public void Rollback(Session session)
    {
        lock (_lock)
        {
            if (session.TranCount == 0) throw new SqlError("The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.", 3903);
            session.TranCount = 0;
            RollbackAll();
        }
    }

    /// <summary>SQLite has one transaction: a rollback undoes every session's open work.</summary>
    private void RollbackAll()
    {
        if (_tranCount > 0) Sqlite("ROLLBACK");
        _tranCount = 0;
    }

    #endregion

    #region SQLite

    public int Sqlite(string sql, Scope scope = null)
    {
        using var command = Command(sql, scope);
        return command.ExecuteNonQuery();
    }

    public void SqliteRaw(string sql)
    {
        using var command = _db.CreateCommand();
        command.CommandText = sql;
        command.ExecuteNonQuery();
    }

    private bool _refreshing;

    private static readonly bool Debug = Environment.GetEnvironmentVariable("STANDIN_DEBUG") != null;

    private SqliteCommand Command(string sql, Scope scope)
    {
        if (Debug) Console.Error.WriteLine("sqlite: " + sql);
        if (!_refreshing && (sql.Contains("syscolumns", StringComparison.OrdinalIgnoreCase) || sql.Contains("INFORMATION_SCHEMA_COLUMNS", StringComparison.OrdinalIgnoreCase)))
        {
            _refreshing = true;
            try { Catalog.Refresh(this); }
            finally { _refreshing = false; }
        }
        var command = _db.CreateCommand();
        command.CommandText = sql;
        if (scope != null)
            foreach (var (name, value) in scope.Values)
                if (sql.Contains(name, StringComparison.OrdinalIgnoreCase))
                    command.Parameters.AddWithValue(name, value ?? DBNull.Value);
        return command;
    }

    /// <summary>Runs a query and reads every row, with each column's SQL Server type.</summary>
    public ResultSet Query(string sql, Scope scope)
    {
        using var command = Command(sql, scope);
        using var reader = command.ExecuteReader();
        var result = new ResultSet();
        var declared = new string[reader.FieldCount];
        var first = true;
        while (reader.Read())
        {
            if (first)
            {
                for (var i = 0; i < reader.FieldCount; i++) declared[i] = reader.GetDataTypeName(i);
                first = false;
            }
            var row = new object[reader.FieldCount];
            for (var i = 0; i < row.Length; i++) row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
            result.Rows.Add(row);
        }
        if (first)
            for (var i = 0; i < reader.FieldCount; i++) declared[i] = reader.GetDataTypeName(i);
        for (var i = 0; i < reader.FieldCount; i++)
        {
            var d = declared[i];
            var type = d is null or "" or "INTEGER" or "REAL" or "TEXT" or "BLOB"
                ? Values.FromValues(result.Rows.Select(r => r[i]))
                : Values.FromDeclared(d);
            // SQLite reports a declared type without its precision and scale: a decimal takes the
            // scale its values need.
            if (type.Kind == SqlKind.Decimal && !d.Contains('('))
                type = new SqlType(SqlKind.Decimal, 38, result.Rows.Select(r => r[i]).Where(v => !Values.IsNull(v))
                    .Select(v => (decimal.GetBits(Values.ToDecimal(v))[3] >> 16) & 0xFF).DefaultIfEmpty(0).Max());
            result.Columns.Add(new Column(reader.GetName(i), type));
        }
        return result;
    }

    /// <summary>The value of one T-SQL expression.</summary>
    public object Evaluate(Rewriter rewriter, ScalarExpression expression, Scope scope)
    {
        var rs = Query("SELECT " + rewriter.Emit(expression), scope);
        return rs.Rows.Count > 0 ? rs.Rows[0][0] : null;
    }

    public bool Test(Rewriter rewriter, BooleanExpression predicate, Scope scope)
    {
        var rs = Query($"SELECT CASE WHEN {rewriter.Emit(predicate)} THEN 1 ELSE 0 END", scope);
        return rs.Rows.Count > 0 && Convert.ToInt64(rs.Rows[0][0]) == 1;
    }

    #endregion
}
