// Stand-in for Microsoft SQL Server, part of stubs/SqlServer: turns one parsed T-SQL statement or
// expression into SQLite SQL. The parsed tree says which token ranges to rewrite; everything
// else is copied token by token.
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

public class Rewriter : TSqlFragmentVisitor
{
    private readonly IList<TSqlParserToken> _tokens;
    private readonly Session _session;
    private readonly Dictionary<int, List<Edit>> _overrides = new();
    private readonly HashSet<Edit> _active = new();

    /// <summary>Text that stands for a range of tokens; a later edit of the same range encloses an earlier one.</summary>
    private record Edit(int End, Func<string> Text, int Order);

    /// <summary>The variables a SELECT assigns, in column order.</summary>
    public readonly List<string> AssignedVariables = new();

    /// <summary>
    /// DATALENGTH maps to SQLite length, which counts the characters of a text value.
    /// DATALENGTH(N'ab') gives 2 here and 4 in SQL Server, which counts bytes.
    /// </summary>
    private static readonly Dictionary<string, string> FunctionNames = new(StringComparer.OrdinalIgnoreCase)
    {
        ["ISNULL"] = "ifnull", ["LEN"] = "tsql_len", ["GETDATE"] = "tsql_getdate", ["CHARINDEX"] = "tsql_charindex",
        ["SUBSTRING"] = "substr", ["DB_NAME"] = "tsql_db_name", ["USER_NAME"] = "tsql_user_name", ["ISNUMERIC"] = "tsql_isnumeric",
        ["DATALENGTH"] = "length", ["NEWID"] = "tsql_newid", ["LTRIM"] = "ltrim", ["RTRIM"] = "rtrim", ["UPPER"] = "tsql_upper",
        ["LOWER"] = "tsql_lower", ["REPLACE"] = "tsql_replace", ["ABS"] = "abs", ["ROUND"] = "round", ["COALESCE"] = "coalesce",
        ["YEAR"] = "tsql_year", ["MONTH"] = "tsql_month", ["DAY"] = "tsql_day", ["SPACE"] = "tsql_space"
    };

    public Rewriter(TSqlFragment root, Session session)
    {
        _tokens = root.ScriptTokenStream;
        _session = session;
        root.Accept(this);
    }

    public string Emit(TSqlFragment f) => f == null ? "" : Emit(f.FirstTokenIndex, f.LastTokenIndex);

    public string Emit(int first, int last)
    {
        var sb = new StringBuilder();
        for (var i = first; i <= last; i++)
        {
            var edit = FindOverride(i, last);
            if (edit != null)
            {
                _active.Add(edit);
                sb.Append(' ').Append(edit.Text()).Append(' ');
                _active.Remove(edit);
                i = edit.End;
                continue;
            }
            sb.Append(TokenText(i));
        }
        return sb.ToString();
    }

    private Edit FindOverride(int i, int last) =>
        _overrides.TryGetValue(i, out var list)
            ? list.Where(e => e.End <= last && !_active.Contains(e)).OrderByDescending(e => e.End).ThenByDescending(e => e.Order).FirstOrDefault()
            : null;

    private void Override(TSqlFragment f, Func<string> text) => Override(f.FirstTokenIndex, f.LastTokenIndex, text);

    private int _order;

    private void Override(int first, int last, Func<string> text)
    {
        if (!_overrides.TryGetValue(first, out var list)) _overrides[first] = list = new();
        list.Add(new Edit(last, text, _order++));
    }

    private void Blank(int first, int last) => Override(first, last, () => "");

    public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

    /// <summary>A table's name as SQLite knows it: temporary tables are the session's own.</summary>
    public string TableName(string name)
    {
        if (name.StartsWith('#')) return Quote(_session.TempName(name));
        return Quote(name);
    }

    private string TokenText(int i)
    {
        var t = _tokens[i];
        switch (t.TokenType)
        {
            case TSqlTokenType.QuotedIdentifier:
                var inner = t.Text.StartsWith('[') ? t.Text[1..^1].Replace("]]", "]") : t.Text[1..^1].Replace("\"\"", "\"");
                return inner.StartsWith('#') ? TableName(inner) : Quote(inner);
            case TSqlTokenType.Identifier:
                return t.Text.StartsWith('#') ? TableName(t.Text) : t.Text;
            case TSqlTokenType.UnicodeStringLiteral:
                return t.Text[1..];
            case TSqlTokenType.SingleLineComment:
            case TSqlTokenType.MultilineComment:
                return " ";
            case TSqlTokenType.Semicolon:
                return " ";
            case TSqlTokenType.Collate:
                return " ";
            case TSqlTokenType.EndOfFile:
                return "";
        }
        if (i > 0 && PreviousSignificant(i) is int p && _tokens[p].TokenType == TSqlTokenType.Collate) return " ";
        return t.Text;
    }

    private int? PreviousSignificant(int i)
    {
        for (var j = i - 1; j >= 0; j--)
            if (_tokens[j].TokenType is not (TSqlTokenType.WhiteSpace or TSqlTokenType.SingleLineComment or TSqlTokenType.MultilineComment))
                return j;
        return null;
    }

    private int NextSignificant(int i)
    {
        for (var j = i + 1; j < _tokens.Count; j++)
            if (_tokens[j].TokenType is not (TSqlTokenType.WhiteSpace or TSqlTokenType.SingleLineComment or TSqlTokenType.MultilineComment))
                return j;
        return _tokens.Count - 1;
    }

    #region Names

    public override void ExplicitVisit(SchemaObjectName node)
    {
        var baseName = node.BaseIdentifier?.Value;
        if (baseName == null) return;
        var schema = node.SchemaIdentifier?.Value;
        string mapped;
        if (schema != null && (schema.Equals("sys", StringComparison.OrdinalIgnoreCase) || schema.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase)))
            mapped = Quote(schema.ToLowerInvariant() == "sys" ? "sys_" + baseName.ToLowerInvariant() : "INFORMATION_SCHEMA_" + baseName.ToUpperInvariant());
        else
            mapped = TableName(baseName);
        // Outside sys and INFORMATION_SCHEMA the schema, database and server parts are dropped, so
        // dbo.T and any other schema's T name one table here. SQL Server keeps them apart.
        Override(node, () => mapped);
    }

    public override void ExplicitVisit(ColumnReferenceExpression node)
    {
        var ids = node.MultiPartIdentifier?.Identifiers;
        if (ids != null && ids.Count >= 3)
        {
            var parts = ids.Skip(ids.Count - 2).ToList();
            Override(node, () => TableName(parts[0].Value) + "." + Quote(parts[1].Value));
            return;
        }
        base.ExplicitVisit(node);
    }

    public override void ExplicitVisit(NamedTableReference node)
    {
        base.ExplicitVisit(node);
        if (node.TableHints.Count == 0) return;
        // Table hints such as NOLOCK are dropped and have no effect here, while SQL Server applies
        // them.
        Override(node, () => Emit(node.SchemaObject) + (node.Alias != null ? " " + Quote(node.Alias.Value) : ""));
    }

    #endregion

    #region Expressions

    public override void ExplicitVisit(BinaryExpression node)
    {
        base.ExplicitVisit(node);
        if (node.BinaryExpressionType == BinaryExpressionType.Add)
            Override(node, () => $"tsql_add({Emit(node.FirstExpression)}, {Emit(node.SecondExpression)})");
    }

    public override void ExplicitVisit(ConvertCall node)
    {
        base.ExplicitVisit(node);
        Override(node, () => $"tsql_convert('{TypeText(node.DataType)}', {Emit(node.Parameter)}{(node.Style != null ? ", " + Emit(node.Style) : "")})");
    }

    public override void ExplicitVisit(CastCall node)
    {
        base.ExplicitVisit(node);
        Override(node, () => $"tsql_convert('{TypeText(node.DataType)}', {Emit(node.Parameter)})");
    }

    private static string TypeText(DataTypeReference type) => Engine.SourceText(type).Replace("'", "");

    public override void ExplicitVisit(LeftFunctionCall node)
    {
        base.ExplicitVisit(node);
        Override(node, () => $"tsql_left({string.Join(", ", node.Parameters.Select(Emit))})");
    }

    public override void ExplicitVisit(RightFunctionCall node)
    {
        base.ExplicitVisit(node);
        Override(node, () => $"tsql_right({string.Join(", ", node.Parameters.Select(Emit))})");
    }

    public override void ExplicitVisit(ParameterlessCall node)
    {
        // SYSTEM_USER, SESSION_USER, CURRENT_USER and USER all give the login name here. SQL
        // Server gives the database user for all but SYSTEM_USER, and that user can differ from
        // the login.
        Override(node, () => node.ParameterlessCallType switch
        {
            ParameterlessCallType.SystemUser or ParameterlessCallType.CurrentUser or ParameterlessCallType.SessionUser or ParameterlessCallType.User => Literal(_session.UserName),
            _ => "tsql_getdate()"
        });
    }

    public override void ExplicitVisit(GlobalVariableExpression node)
    {
        // @@ERROR is always 0 here, while SQL Server gives the error number of the last statement.
        Override(node, () => node.Name.ToUpperInvariant() switch
        {
            "@@VERSION" => Literal(Engine.Version),
            "@@SERVERNAME" => Literal(Environment.MachineName),
            "@@ROWCOUNT" => _session.RowCount.ToString(),
            "@@TRANCOUNT" => _session.TranCount.ToString(),
            "@@SPID" => _session.Spid.ToString(),
            "@@ERROR" => "0",
            _ => "NULL"
        });
    }

    public static string Literal(string s) => s == null ? "NULL" : "'" + s.Replace("'", "''") + "'";

    public override void ExplicitVisit(FunctionCall node)
    {
        base.ExplicitVisit(node);
        var name = node.FunctionName.Value;
        var args = node.Parameters;
        switch (name.ToUpperInvariant())
        {
            case "OBJECT_ID":
                Override(node, () => $"(SELECT object_id FROM __objects WHERE name = tsql_objname({Emit(args[0])}){(args.Count > 1 ? $" AND type = rtrim({Emit(args[1])})" : "")})");
                return;
            case "OBJECT_NAME":
                Override(node, () => $"(SELECT name FROM __objects WHERE object_id = {Emit(args[0])})");
                return;
            case "OBJECTPROPERTY":
                Override(node, () => $"(SELECT tsql_objectproperty(type, {Emit(args[1])}) FROM __objects WHERE object_id = {Emit(args[0])})");
                return;
            case "SCOPE_IDENTITY":
                // SQLite's last_insert_rowid also counts inserts from other scopes and into tables
                // with no identity column. SQL Server's SCOPE_IDENTITY gives NULL when no identity
                // value was inserted in the current scope.
                Override(node, () => "last_insert_rowid()");
                return;
        }
        if (node.CallTarget != null)
            Override(node.CallTarget.FirstTokenIndex, node.FunctionName.FirstTokenIndex - 1, () => "");
        if (FunctionNames.TryGetValue(name, out var mapped))
            Override(node.FunctionName, () => mapped);
    }

    #endregion

    /// <summary>The parsed EXISTS predicate may begin at its parenthesis, leaving the keyword outside.</summary>
    public override void ExplicitVisit(ExistsPredicate node)
    {
        base.ExplicitVisit(node);
        if (PreviousSignificant(node.FirstTokenIndex) is int p && _tokens[p].TokenType == TSqlTokenType.Exists)
        {
            Blank(p, p);
            Override(node, () => "EXISTS " + Emit(node.Subquery));
        }
    }

    #region Queries

    public override void ExplicitVisit(QuerySpecification node)
    {
        base.ExplicitVisit(node);
        if (node.TopRowFilter != null)
        {
            var top = node.TopRowFilter;
            Blank(top.FirstTokenIndex, top.LastTokenIndex);
            // PERCENT and WITH TIES are not looked at, so TOP 10 PERCENT becomes LIMIT 10 here.
            // SQL Server would return a tenth of the rows.
            Override(node, () => Emit(node) + " LIMIT " + Emit(top.Expression));
        }
    }

    /// <summary>SQLite takes no parentheses around the parts of a UNION or INTERSECT.</summary>
    public override void ExplicitVisit(BinaryQueryExpression node)
    {
        base.ExplicitVisit(node);
        foreach (var part in new[] { node.FirstQueryExpression, node.SecondQueryExpression })
            if (part is QueryParenthesisExpression parenthesis)
                Override(parenthesis, () => Emit(parenthesis.QueryExpression));
    }

    public override void ExplicitVisit(SelectStatement node)
    {
        base.ExplicitVisit(node);
        if (node.QueryExpression is QueryParenthesisExpression parenthesis)
            Override(parenthesis, () => Emit(parenthesis.QueryExpression));
    }

    public override void ExplicitVisit(SelectScalarExpression node)
    {
        base.ExplicitVisit(node);
        if (node.ColumnName != null && node.ColumnName.FirstTokenIndex < node.Expression.FirstTokenIndex)
        {
            var alias = node.ColumnName.Value;
            Override(node, () => Emit(node.Expression) + " AS " + Quote(alias));
        }
        else if (node.ColumnName == null && node.Expression is not ColumnReferenceExpression)
            Override(node, () => Emit(node.Expression) + " AS \"\"");
    }

    public override void ExplicitVisit(SelectSetVariable node)
    {
        base.ExplicitVisit(node);
        AssignedVariables.Add(node.Variable.Name);
        Override(node, () => Emit(node.Expression) + " AS " + Quote(node.Variable.Name));
    }

    #endregion

    #region Statements

    /// <summary>A SELECT, INSERT, UPDATE or DELETE as SQLite runs it.</summary>
    public string Statement(TSqlStatement statement) => statement switch
    {
        SelectStatement s when s.Into != null => SelectInto(s),
        InsertStatement i => Insert(i),
        DeleteStatement d => Delete(d.DeleteSpecification),
        UpdateStatement u => Update(u.UpdateSpecification),
        _ => Emit(statement)
    };

    private string SelectInto(SelectStatement s)
    {
        var into = PreviousSignificant(s.Into.FirstTokenIndex) ?? s.Into.FirstTokenIndex;
        Blank(into, s.Into.LastTokenIndex);
        var name = s.Into.BaseIdentifier.Value;
        return $"CREATE {(name.StartsWith('#') ? "TEMP " : "")}TABLE {TableName(name)} AS {Emit(s)}";
    }

    private string Insert(InsertStatement i)
    {
        var next = NextSignificant(i.FirstTokenIndex);
        if (_tokens[next].TokenType != TSqlTokenType.Into) Override(i.FirstTokenIndex, i.FirstTokenIndex, () => "INSERT INTO");
        return Emit(i);
    }

    /// <summary>The table a DELETE or UPDATE changes and the alias it has in its FROM clause.</summary>
    private (string Table, string Alias) Target(TableReference target, FromClause from)
    {
        var name = ((NamedTableReference)target).SchemaObject.BaseIdentifier.Value;
        if (from != null)
            foreach (var table in Tables(from.TableReferences))
                if (table.Alias != null && table.Alias.Value.Equals(name, StringComparison.OrdinalIgnoreCase))
                    return (TableName(table.SchemaObject.BaseIdentifier.Value), Quote(table.Alias.Value));
        return (TableName(name), TableName(name));
    }

    private static IEnumerable<NamedTableReference> Tables(IEnumerable<TableReference> references)
    {
        foreach (var r in references)
            switch (r)
            {
                case NamedTableReference n: yield return n; break;
                case JoinTableReference j:
                    foreach (var t in Tables(new[] { j.FirstTableReference, j.SecondTableReference })) yield return t;
                    break;
            }
    }

    private string Delete(DeleteSpecification d)
    {
        if (d.FromClause == null)
            return $"DELETE FROM {Emit(d.Target)} {Emit(d.WhereClause)}";
        var (table, alias) = Target(d.Target, d.FromClause);
        return $"DELETE FROM {table} WHERE rowid IN (SELECT {alias}.rowid {Emit(d.FromClause)} {Emit(d.WhereClause)})";
    }

    /// <summary>Assignments to variables in the SET list; the engine evaluates them first.</summary>
    public List<(string Variable, string Expression)> UpdateVariables(UpdateSpecification u) =>
        u.SetClauses.OfType<AssignmentSetClause>().Where(c => c.Variable != null && c.Column == null)
            .Select(c => (c.Variable.Name, Emit(c.NewValue))).ToList();

    private string Update(UpdateSpecification u)
    {
        var sets = u.SetClauses.OfType<AssignmentSetClause>().Where(c => c.Column != null).ToList();
        string Column(AssignmentSetClause c) => Quote(c.Column.MultiPartIdentifier.Identifiers.Last().Value);
        if (u.FromClause == null)
            return $"UPDATE {Emit(u.Target)} SET {string.Join(", ", sets.Select(c => Column(c) + " = " + Emit(c.NewValue)))} {Emit(u.WhereClause)}";
        var (table, alias) = Target(u.Target, u.FromClause);
        var where = u.WhereClause?.SearchCondition != null ? " AND (" + Emit(u.WhereClause.SearchCondition) + ")" : "";
        var from = Emit(u.FromClause);
        var values = sets.Select(c => $"{Column(c)} = (SELECT {Emit(c.NewValue)} {from} WHERE {alias}.rowid = __target.rowid{where} LIMIT 1)");
        return $"UPDATE {table} AS __target SET {string.Join(", ", values)} WHERE __target.rowid IN (SELECT {alias}.rowid {from} {Emit(u.WhereClause)})";
    }

    /// <summary>The FROM and WHERE of an UPDATE, for reading the variables it assigns.</summary>
    public string UpdateSource(UpdateSpecification u) =>
        u.FromClause != null ? $"{Emit(u.FromClause)} {Emit(u.WhereClause)}" : $"FROM {Emit(u.Target)} {Emit(u.WhereClause)}";

    #endregion
}
