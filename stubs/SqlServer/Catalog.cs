// Stand-in for Microsoft SQL Server, part of stubs/SqlServer: the objects SQL Server keeps in its
// catalog (tables, procedures with their parameters, permissions) and the catalog views read from
// them: sysobjects, syscolumns, systypes, sys.objects, sys.procedures, sys.database_permissions,
// INFORMATION_SCHEMA.TABLES and INFORMATION_SCHEMA.COLUMNS. The iMIS host function of Functions.cs
// is listed as a scalar function (FN).
namespace SqlServerStandIn;

public static class Catalog
{
    /// <summary>
    /// In this stub, sys.database_permissions always reports state_desc 'GRANT' and class 1, and
    /// grantee_principal_id holds the grantee's name. In SQL Server it is an integer principal id,
    /// and state_desc may also be 'DENY' or 'GRANT_WITH_GRANT_OPTION'. In the stub, sysobjects
    /// always gives uid 1, and INFORMATION_SCHEMA.TABLES always names catalog 'iMIS' and schema
    /// 'dbo'.
    /// </summary>
    public const string Schema = @"
CREATE TABLE __objects(object_id INTEGER PRIMARY KEY AUTOINCREMENT, name varchar COLLATE NOCASE, type varchar);
INSERT INTO __objects(name, type) VALUES ('fn_asi_convert_foreign_string', 'FN');
CREATE TABLE __procedures(name varchar PRIMARY KEY COLLATE NOCASE, definition text);
CREATE TABLE __parameters(object_id int, name varchar COLLATE NOCASE, type varchar, length int, colid int);
CREATE TABLE __permissions(major_id int, permission_name varchar COLLATE NOCASE, grantee varchar COLLATE NOCASE);
CREATE TABLE systypes(name varchar COLLATE NOCASE, xtype tinyint, xusertype smallint, length smallint);
INSERT INTO systypes(name, xtype, xusertype, length) VALUES
 ('image',34,34,16),('text',35,35,16),('uniqueidentifier',36,36,16),('tinyint',48,48,1),('smallint',52,52,2),('int',56,56,4),
 ('smalldatetime',58,58,4),('real',59,59,4),('money',60,60,8),('datetime',61,61,8),('float',62,62,8),('ntext',99,99,16),
 ('bit',104,104,1),('decimal',106,106,17),('numeric',108,108,17),('bigint',127,127,8),('varbinary',165,165,8000),
 ('varchar',167,167,8000),('binary',173,173,8000),('char',175,175,8000),('timestamp',189,189,8),('nvarchar',231,231,8000),('nchar',239,239,8000),('sysname',231,256,256);
CREATE TABLE syscolumns(name varchar COLLATE NOCASE, id int, xtype tinyint, xusertype smallint, length smallint, colid smallint, isnullable int);
CREATE TABLE INFORMATION_SCHEMA_COLUMNS(TABLE_CATALOG nvarchar, TABLE_SCHEMA nvarchar COLLATE NOCASE, TABLE_NAME nvarchar COLLATE NOCASE,
 COLUMN_NAME nvarchar COLLATE NOCASE, ORDINAL_POSITION int, COLUMN_DEFAULT nvarchar, IS_NULLABLE varchar, DATA_TYPE nvarchar,
 CHARACTER_MAXIMUM_LENGTH int, NUMERIC_PRECISION tinyint, NUMERIC_PRECISION_RADIX smallint, NUMERIC_SCALE int);
CREATE VIEW sysobjects AS SELECT name, object_id AS id, type AS xtype, type, 1 AS uid FROM __objects;
CREATE VIEW sys_objects AS SELECT name, object_id, type,
 CASE type WHEN 'U' THEN 'USER_TABLE' WHEN 'P' THEN 'SQL_STORED_PROCEDURE' ELSE type END AS type_desc, 1 AS schema_id FROM __objects;
CREATE VIEW sys_tables AS SELECT name, object_id, type FROM __objects WHERE type = 'U';
CREATE VIEW sys_procedures AS SELECT name, object_id, type FROM __objects WHERE type = 'P';
CREATE VIEW sys_database_permissions AS SELECT 1 AS class, major_id, 0 AS minor_id, permission_name, 'GRANT' AS state_desc,
 grantee AS grantee_principal_id FROM __permissions;
CREATE VIEW INFORMATION_SCHEMA_TABLES AS SELECT 'iMIS' AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME,
 'BASE TABLE' AS TABLE_TYPE FROM __objects WHERE type = 'U';
";

    /// <summary>Fills the column catalogs from the tables and procedures as they are now.</summary>
    public static void Refresh(Engine engine)
    {
        // The column catalogs are rebuilt only when Refresh is called, unlike SQL Server, which
        // keeps them current with every table change.
        engine.SqliteRaw("DELETE FROM syscolumns; DELETE FROM INFORMATION_SCHEMA_COLUMNS;");
        var tables = engine.Query("SELECT object_id, name FROM __objects WHERE type = 'U'", null);
        foreach (var table in tables.Rows)
        {
            var columns = engine.Query($"SELECT cid, name, type, \"notnull\", dflt_value FROM pragma_table_info({Rewriter.Literal((string)table[1])})", null);
            foreach (var c in columns.Rows)
            {
                var (type, length, scale) = Values.ParseType((string)c[2]);
                var kind = Values.FromDeclared((string)c[2]).Kind;
                var text = kind == SqlKind.NVarChar;
                string precision = "NULL", radix = "NULL", numericScale = "NULL";
                switch (kind)
                {
                    case SqlKind.Int: precision = "10"; radix = "10"; numericScale = "0"; break;
                    case SqlKind.SmallInt: precision = "5"; radix = "10"; numericScale = "0"; break;
                    case SqlKind.TinyInt: precision = "3"; radix = "10"; numericScale = "0"; break;
                    case SqlKind.BigInt: precision = "19"; radix = "10"; numericScale = "0"; break;
                    case SqlKind.Money: precision = "19"; radix = "10"; numericScale = "4"; break;
                    case SqlKind.Decimal: precision = (length ?? 18).ToString(); radix = "10"; numericScale = (scale ?? 0).ToString(); break;
                    case SqlKind.Float: precision = "53"; radix = "2"; break;
                }
                var maxLength = text ? (length ?? (type is "text" or "ntext" ? 2147483647 : -1)).ToString() : "NULL";
                var nullable = (long)c[3] == 0 ? "YES" : "NO";
                engine.SqliteRaw($@"INSERT INTO INFORMATION_SCHEMA_COLUMNS VALUES ('iMIS', 'dbo', {Rewriter.Literal((string)table[1])}, {Rewriter.Literal((string)c[1])},
 {(long)c[0] + 1}, {Rewriter.Literal(c[4] as string)}, '{nullable}', {Rewriter.Literal(type)}, {maxLength}, {precision}, {radix}, {numericScale});
INSERT INTO syscolumns SELECT {Rewriter.Literal((string)c[1])}, {table[0]}, xtype, xusertype, {(text ? length ?? -1 : 0)}, {(long)c[0] + 1}, {(nullable == "YES" ? 1 : 0)}
 FROM systypes WHERE name = {Rewriter.Literal(type)};");
            }
        }
        engine.SqliteRaw(@"INSERT INTO syscolumns SELECT p.name, p.object_id, t.xtype, t.xusertype, p.length, p.colid, 1
 FROM __parameters p JOIN systypes t ON t.name = p.type;");
    }
}
