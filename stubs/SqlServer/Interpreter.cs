// Stand-in for Microsoft SQL Server, part of stubs/SqlServer: the procedural part of T-SQL.
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

public partial class Engine
{
    private static TSqlScript Parse(string text)
    {
        var parser = new TSql160Parser(false);
        var script = (TSqlScript)parser.Parse(new StringReader(text), out var errors);
        if (errors.Count > 0)
            throw new SqlError($"Incorrect syntax near line {errors[0].Line}: {errors[0].Message}", 102);
        return script;
    }

    private void Run(Session session, string text, Scope scope, TdsWriter w, bool inRpc)
    {
        foreach (var batch in Parse(text).Batches)
        {
            Execute(session, batch.Statements, scope, w, inRpc);
            if (scope.Returned) break;
        }
    }

    private void Execute(Session session, IList<TSqlStatement> statements, Scope scope, TdsWriter w, bool inRpc)
    {
        foreach (var statement in statements)
        {
            if (scope.Returned) return;
            Execute(session, statement, scope, w, inRpc);
        }
    }

    private int DoneToken(Scope scope, bool inRpc) => inRpc || scope.InProcedure ? 0xFF : 0xFD;

    private void Execute(Session session, TSqlStatement statement, Scope scope, TdsWriter w, bool inRpc)
    {
        var rewriter = new Rewriter(statement, session);
        switch (statement)
        {
            case DeclareVariableStatement declare:
                foreach (var d in declare.Declarations)
                    scope.Declare(d.VariableName.Value, TypeName(d.DataType), d.Value != null ? Evaluate(rewriter, d.Value, scope) : null);
                return;
            case SetVariableStatement set:
                scope.Set(set.Variable.Name, Evaluate(rewriter, set.Expression, scope));
                return;
            case IfStatement ifStatement:
                if (Test(rewriter, ifStatement.Predicate, scope)) Execute(session, ifStatement.ThenStatement, scope, w, inRpc);
                else if (ifStatement.ElseStatement != null) Execute(session, ifStatement.ElseStatement, scope, w, inRpc);
                return;
            case WhileStatement loop:
                // The loop stops after a million passes even while its condition still holds,
                // which SQL Server does not do.
                for (var i = 0; i < 1_000_000 && !scope.Returned && Test(rewriter, loop.Predicate, scope); i++)
                    Execute(session, loop.Statement, scope, w, inRpc);
                return;
            case BeginEndBlockStatement block:
                Execute(session, block.StatementList.Statements, scope, w, inRpc);
                return;
            case ReturnStatement ret:
                scope.ReturnValue = ret.Expression != null ? (int)Convert.ToInt64(Evaluate(rewriter, ret.Expression, scope) ?? 0L) : 0;
                scope.Returned = true;
                return;
            // PRINT sends no message, SET options and isolation levels change nothing, and USE
            // keeps the session's database, where SQL Server would send the message, apply the
            // setting or switch database.
            case PrintStatement:
            case PredicateSetStatement:
            case SetTransactionIsolationLevelStatement:
            case UseStatement:
                return;
            case BeginTransactionStatement:
                BeginTransaction(session);
                return;
            case CommitTransactionStatement:
                Commit(session);
                return;
            case RollbackTransactionStatement:
                Rollback(session);
                return;
            case ExecuteStatement exec:
                Exec(session, rewriter, exec, scope, w, inRpc);
                return;
            case CreateProcedureStatement create:
                CreateProcedure(create);
                return;
            case DropProcedureStatement drop:
                foreach (var name in drop.Objects) DropObject(name.BaseIdentifier.Value, "P", drop.IsIfExists);
                return;
            case CreateTableStatement create:
                CreateTable(session, rewriter, create, scope);
                return;
            case DropTableStatement drop:
                foreach (var name in drop.Objects)
                {
                    var table = name.BaseIdentifier.Value;
                    if (table.StartsWith('#'))
                    {
                        var temp = session.TempName(table);
                        if (!drop.IsIfExists && !TempExists(temp))
                            throw new SqlError($"Cannot drop the table '{table}', because it does not exist or you do not have permission.", 3701);
                        Sqlite($"DROP TABLE IF EXISTS temp.{Rewriter.Quote(temp)}");
                    }
                    else DropObject(table, "U", drop.IsIfExists);
                }
                return;
            case GrantStatement grant:
                Grant(grant);
                return;
            case SelectStatement select:
                Select(session, rewriter, select, scope, w, inRpc);
                return;
            case UpdateStatement update:
                foreach (var (variable, expression) in rewriter.UpdateVariables(update.UpdateSpecification))
                {
                    var rs = Query($"SELECT {expression} {rewriter.UpdateSource(update.UpdateSpecification)}", scope);
                    if (rs.Rows.Count > 0) scope.Set(variable, rs.Rows[^1][0]);
                }
                Modify(session, rewriter, statement, scope, w, inRpc);
                return;
            case InsertStatement:
            case DeleteStatement:
                Modify(session, rewriter, statement, scope, w, inRpc);
                return;
            default:
                throw new SqlError($"The stand-in does not run {statement.GetType().Name}.", 50000);
        }
    }

    private bool TempExists(string temp) =>
        Query($"SELECT count(*) FROM sqlite_temp_master WHERE name = {Rewriter.Literal(temp)}", null).Rows[0][0] is long n && n > 0;

    private static string TypeName(DataTypeReference type) => type == null ? null : SourceText(type);

    /// <summary>A parsed fragment's text as it was written.</summary>
    public static string SourceText(TSqlFragment fragment)
    {
        var sb = new StringBuilder();
        for (var i = fragment.FirstTokenIndex; i <= fragment.LastTokenIndex; i++) sb.Append(fragment.ScriptTokenStream[i].Text);
        return sb.ToString();
    }

    private void Modify(Session session, Rewriter rewriter, TSqlStatement statement, Scope scope, TdsWriter w, bool inRpc)
    {
        var count = Sqlite(rewriter.Statement(statement), scope);
        session.RowCount = count;
        // The client counts rows only for a DONE that names an INSERT, DELETE or UPDATE.
        w.Done(DoneToken(scope, inRpc), 0x0011, count, statement switch { InsertStatement => 0xC3, DeleteStatement => 0xC4, _ => 0xC5 });
    }

    private void Select(Session session, Rewriter rewriter, SelectStatement select, Scope scope, TdsWriter w, bool inRpc)
    {
        var sql = rewriter.Statement(select);
        if (select.Into != null)
        {
            var name = select.Into.BaseIdentifier.Value;
            // An existing #table of the same name is dropped first, whereas SQL Server's SELECT
            // INTO fails with error 2714 when the table already exists.
            if (name.StartsWith('#')) Sqlite($"DROP TABLE IF EXISTS temp.{Rewriter.Quote(session.TempName(name))}");
            var count = Sqlite(sql, scope);
            CompareWithoutCase(name.StartsWith('#') ? "temp" : "main", name.StartsWith('#') ? session.TempName(name) : name);
            if (!name.StartsWith('#')) Sqlite($"INSERT INTO __objects(name, type) VALUES ({Rewriter.Literal(name)}, 'U')");
            w.Done(DoneToken(scope, inRpc), 0x0011, count);
            return;
        }
        var rs = Query(sql, scope);
        session.RowCount = rs.Rows.Count;
        if (rewriter.AssignedVariables.Count > 0)
        {
            if (rs.Rows.Count > 0)
                for (var i = 0; i < rewriter.AssignedVariables.Count; i++) scope.Set(rewriter.AssignedVariables[i], rs.Rows[^1][i]);
            return;
        }
        w.Result(rs);
        w.Done(DoneToken(scope, inRpc), 0x0011, rs.Rows.Count);
    }

    /// <summary>SQLite's CREATE TABLE … AS keeps no collation; SQL Server's SELECT … INTO keeps it, so the table is made again with its text compared without case.</summary>
    private void CompareWithoutCase(string schema, string table)
    {
        var columns = Query($"SELECT name, type FROM pragma_table_info({Rewriter.Literal(table)}, '{schema}')", null).Rows
            .Select(c => $"{Rewriter.Quote((string)c[0])} {c[1]} COLLATE NOCASE");
        var copy = Rewriter.Quote(table + "_into");
        Sqlite($"CREATE {(schema == "temp" ? "TEMP " : "")}TABLE {copy} ({string.Join(", ", columns)})");
        Sqlite($"INSERT INTO {schema}.{copy} SELECT * FROM {schema}.{Rewriter.Quote(table)}");
        Sqlite($"DROP TABLE {schema}.{Rewriter.Quote(table)}");
        Sqlite($"ALTER TABLE {schema}.{copy} RENAME TO {Rewriter.Quote(table)}");
    }

    #region EXEC

    private void Exec(Session session, Rewriter rewriter, ExecuteStatement exec, Scope scope, TdsWriter w, bool inRpc)
    {
        var spec = exec.ExecuteSpecification;
        switch (spec.ExecutableEntity)
        {
            case ExecutableStringList strings:
            {
                var text = new StringBuilder();
                foreach (var s in strings.Strings) text.Append(Values.ToText(Evaluate(rewriter, s, scope)));
                Run(session, text.ToString(), new Scope { InProcedure = true }, w, inRpc);
                return;
            }
            case ExecutableProcedureReference procedure:
            {
                var name = procedure.ProcedureReference.ProcedureReference.Name.BaseIdentifier.Value;
                var arguments = procedure.Parameters
                    .Select(p => (p.Variable?.Name, Evaluate(rewriter, p.ParameterValue, scope)))
                    .ToList();
                int result;
                switch (name.ToLowerInvariant())
                {
                    case "sp_executesql":
                    {
                        var values = arguments.Skip(2).Select(a => (a.Item1, a.Item2, (string)null));
                        RunWithParameters(session, Values.ToText(arguments[0].Item2), arguments.Count > 1 ? Values.ToText(arguments[1].Item2) : null, values, w);
                        result = 0;
                        break;
                    }
                    case "sp_rename":
                        Rename(Values.ToText(arguments[0].Item2), Values.ToText(arguments[1].Item2));
                        result = 0;
                        break;
                    default:
                        // Arguments go in by value and the callee's scope is then dropped, so
                        // OUTPUT parameters never reach the caller's variables as they do in SQL
                        // Server.
                        result = CallProcedure(session, name, arguments, new Scope(), w);
                        break;
                }
                if (spec.Variable != null) scope.Set(spec.Variable.Name, (long)result);
                return;
            }
        }
        throw new SqlError("The stand-in does not run this EXECUTE.", 50000);
    }

    /// <summary>Runs a stored procedure and gives its RETURN value.</summary>
    private int CallProcedure(Session session, string name, List<(string Name, object Value)> arguments, Scope scope, TdsWriter w)
    {
        var rs = Query($"SELECT definition FROM __procedures WHERE name = {Rewriter.Literal(name)}", null);
        if (rs.Rows.Count == 0) throw new SqlError($"Could not find stored procedure '{name}'.", 2812);
        var create = Parse((string)rs.Rows[0][0]).Batches[0].Statements.OfType<CreateProcedureStatement>().Single();
        scope.InProcedure = true;
        var parameters = create.Parameters;
        for (var i = 0; i < parameters.Count; i++)
        {
            var p = parameters[i];
            var argument = arguments.FirstOrDefault(a => a.Name != null && a.Name.Equals(p.VariableName.Value, StringComparison.OrdinalIgnoreCase));
            object value;
            if (argument.Name != null) value = argument.Value;
            else if (i < arguments.Count && arguments[i].Name == null) value = arguments[i].Value;
            else if (p.Value != null) value = Evaluate(new Rewriter(p, session), p.Value, scope);
            else throw new SqlError($"Procedure or function '{name}' expects parameter '{p.VariableName.Value}', which was not supplied.", 201);
            scope.Declare(p.VariableName.Value, TypeName(p.DataType), value);
        }
        Execute(session, create.StatementList.Statements, scope, w, true);
        return scope.ReturnValue;
    }

    #endregion

    #region Catalog

    private void CreateProcedure(CreateProcedureStatement create)
    {
        var name = create.ProcedureReference.Name.BaseIdentifier.Value;
        if (Query($"SELECT 1 FROM __objects WHERE name = {Rewriter.Literal(name)}", null).Rows.Count > 0)
            throw new SqlError($"There is already an object named '{name}' in the database.", 2714);
        Sqlite($"INSERT INTO __objects(name, type) VALUES ({Rewriter.Literal(name)}, 'P')");
        Sqlite($"INSERT INTO __procedures(name, definition) VALUES ({Rewriter.Literal(name)}, {Rewriter.Literal(SourceText(create))})");
        var colid = 1;
        foreach (var p in create.Parameters)
        {
            var (typeName, length, _) = Values.ParseType(TypeName(p.DataType));
            Sqlite($"INSERT INTO __parameters(object_id, name, type, length, colid) SELECT object_id, {Rewriter.Literal(p.VariableName.Value)}, {Rewriter.Literal(typeName)}, {length ?? 0}, {colid++} FROM __objects WHERE name = {Rewriter.Literal(name)}");
        }
    }

    private void DropObject(string name, string type, bool ifExists)
    {
        var rs = Query($"SELECT object_id FROM __objects WHERE name = {Rewriter.Literal(name)} AND type = '{type}'", null);
        if (rs.Rows.Count == 0)
        {
            if (ifExists) return;
            throw new SqlError($"Cannot drop the {(type == "P" ? "procedure" : "table")} '{name}', because it does not exist or you do not have permission.", 3701);
        }
        var id = rs.Rows[0][0];
        Sqlite($"DELETE FROM __objects WHERE object_id = {id}");
        Sqlite($"DELETE FROM __parameters WHERE object_id = {id}");
        Sqlite($"DELETE FROM __permissions WHERE major_id = {id}");
        if (type == "P") Sqlite($"DELETE FROM __procedures WHERE name = {Rewriter.Literal(name)}");
        else Sqlite($"DROP TABLE {Rewriter.Quote(name)}");
    }

    private void Rename(string from, string to)
    {
        // Only whole tables and procedures are renamed. A third argument is never read, so a
        // column or index rename, which SQL Server performs, looks up a name like table.column and
        // usually ends in error 15248.
        from = from.Replace("[", "").Replace("]", "");
        if (from.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase)) from = from[4..];
        var rs = Query($"SELECT type FROM __objects WHERE name = {Rewriter.Literal(from)}", null);
        if (rs.Rows.Count == 0) throw new SqlError($"No item by the name of '{from}' could be found in the current database.", 15248);
        if ((string)rs.Rows[0][0] == "U") Sqlite($"ALTER TABLE {Rewriter.Quote(from)} RENAME TO {Rewriter.Quote(to)}");
        else Sqlite($"UPDATE __procedures SET name = {Rewriter.Literal(to)} WHERE name = {Rewriter.Literal(from)}");
        Sqlite($"UPDATE __objects SET name = {Rewriter.Literal(to)} WHERE name = {Rewriter.Literal(from)}");
    }

    private void Grant(GrantStatement grant)
    {
        var target = grant.SecurityTargetObject?.ObjectName?.MultiPartIdentifier?.Identifiers.Last().Value;
        // A GRANT with no target object, such as a database-wide permission, is ignored here,
        // while SQL Server records it.
        if (target == null) return;
        var rs = Query($"SELECT object_id FROM __objects WHERE name = {Rewriter.Literal(target)}", null);
        if (rs.Rows.Count == 0) throw new SqlError($"Cannot find the object '{target}', because it does not exist or you do not have permission.", 15151);
        foreach (var permission in grant.Permissions)
        {
            var name = string.Join(" ", permission.Identifiers.Select(i => i.Value.ToUpperInvariant()));
            foreach (var principal in grant.Principals)
            {
                var grantee = principal.Identifier?.Value ?? "public";
                Sqlite($"DELETE FROM __permissions WHERE major_id = {rs.Rows[0][0]} AND permission_name = {Rewriter.Literal(name)} AND grantee = {Rewriter.Literal(grantee)}");
                Sqlite($"INSERT INTO __permissions(major_id, permission_name, grantee) VALUES ({rs.Rows[0][0]}, {Rewriter.Literal(name)}, {Rewriter.Literal(grantee)})");
            }
        }
    }

    /// <summary>CREATE TABLE in SQLite's terms: T-SQL types kept as declared types, text compared without case.</summary>
    private void CreateTable(Session session, Rewriter rewriter, CreateTableStatement create, Scope scope)
    {
        var name = create.SchemaObjectName.BaseIdentifier.Value;
        var temp = name.StartsWith('#');
        if (!temp && Query($"SELECT 1 FROM __objects WHERE name = {Rewriter.Literal(name)}", null).Rows.Count > 0)
            throw new SqlError($"There is already an object named '{name}' in the database.", 2714);
        var columns = new List<string>();
        foreach (var c in create.Definition.ColumnDefinitions)
        {
            var type = TypeName(c.DataType) ?? "varchar";
            var (typeName, _, _) = Values.ParseType(type);
            var sb = new StringBuilder(Rewriter.Quote(c.ColumnIdentifier.Value)).Append(' ').Append(type.Replace("(max)", "", StringComparison.OrdinalIgnoreCase).Replace("[", "").Replace("]", ""));
            if (Values.FromDeclared(type).Kind == SqlKind.NVarChar) sb.Append(" COLLATE NOCASE");
            // Only NOT NULL, PRIMARY KEY and UNIQUE are carried over. CHECK, FOREIGN KEY and
            // IDENTITY are left out, so SQLite neither enforces nor numbers them as SQL Server
            // would.
            foreach (var constraint in c.Constraints)
                switch (constraint)
                {
                    case NullableConstraintDefinition n: if (!n.Nullable) sb.Append(" NOT NULL"); break;
                    case UniqueConstraintDefinition u: sb.Append(u.IsPrimaryKey ? " PRIMARY KEY" : " UNIQUE"); break;
                }
            if (c.DefaultConstraint != null) sb.Append(" DEFAULT (").Append(rewriter.Emit(c.DefaultConstraint.Expression)).Append(')');
            else if (typeName is "timestamp" or "rowversion") sb.Append(" DEFAULT (randomblob(8))");
            columns.Add(sb.ToString());
        }
        foreach (var constraint in create.Definition.TableConstraints.OfType<UniqueConstraintDefinition>())
            columns.Add((constraint.IsPrimaryKey ? "PRIMARY KEY (" : "UNIQUE (") +
                        string.Join(", ", constraint.Columns.Select(col => Rewriter.Quote(col.Column.MultiPartIdentifier.Identifiers.Last().Value))) + ")");
        Sqlite($"CREATE {(temp ? "TEMP " : "")}TABLE {rewriter.TableName(name)} ({string.Join(", ", columns)})");
        if (!temp) Sqlite($"INSERT INTO __objects(name, type) VALUES ({Rewriter.Literal(name)}, 'U')");
    }

    #endregion
}
