// Stand-in for Microsoft SQL Server, part of stubs/SqlServer: values as SQLite keeps them (long,
// double, string, byte[], null) converted the way T-SQL converts them.
using System.Globalization;

namespace SqlServerStandIn;

public static class Values
{
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

    public static bool IsNull(object v) => v == null || v is DBNull;

    public static string FromDateTime(DateTime d) => d.ToString(DateFormat, CultureInfo.InvariantCulture);

    public static DateTime ToDateTime(object v)
    {
        if (v is DateTime d) return d;
        if (v is long or double) return new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v));
        var s = ToText(v).Trim();
        if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
        if (DateTime.TryParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
        throw new SqlError($"Conversion failed when converting date and/or time from character string '{s}'.", 241);
    }

    public static bool ToBool(object v) => v switch
    {
        long l => l != 0,
        double d => d != 0,
        bool b => b,
        string s => s.Trim() == "1" || s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase),
        _ => false
    };

    public static decimal ToDecimal(object v) => v switch
    {
        long l => l,
        double d => (decimal)d,
        string s => decimal.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture),
        _ => Convert.ToDecimal(v, CultureInfo.InvariantCulture)
    };

    public static string ToText(object v) => v switch
    {
        null or DBNull => null,
        string s => s,
        double d => d.ToString("0.##########", CultureInfo.InvariantCulture),
        byte[] b => System.Text.Encoding.UTF8.GetString(b),
        _ => Convert.ToString(v, CultureInfo.InvariantCulture)
    };

    /// <summary>A number for T-SQL arithmetic: long where it is whole, else double.</summary>
    public static object ToNumber(object v)
    {
        switch (v)
        {
            case long or double: return v;
            case string s:
                s = s.Trim();
                if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l)) return l;
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
                throw new SqlError($"Conversion failed when converting the varchar value '{s}' to data type int.", 245);
            default: return Convert.ToDouble(v, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The '+' of T-SQL: strings are joined, numbers added, NULL stays NULL.</summary>
    public static object Add(object a, object b)
    {
        if (IsNull(a) || IsNull(b)) return null;
        if (a is string sa && b is string sb) return sa + sb;
        if (a is byte[] || b is byte[]) return ToText(a) + ToText(b);
        var x = ToNumber(a);
        var y = ToNumber(b);
        if (x is long lx && y is long ly) return lx + ly;
        return Convert.ToDouble(x) + Convert.ToDouble(y);
    }

    /// <summary>The base name and length of a T-SQL type such as "varchar(10)".</summary>
    public static (string Name, int? Length, int? Scale) ParseType(string type)
    {
        type = type.Trim().Trim('[', ']').ToLowerInvariant();
        var open = type.IndexOf('(');
        if (open < 0) return (type.Replace("[", "").Replace("]", ""), null, null);
        var name = type[..open].Trim().Replace("[", "").Replace("]", "");
        var args = type[(open + 1)..].TrimEnd(')').Split(',');
        int? length = int.TryParse(args[0].Trim(), out var n) ? n : null;
        int? scale = args.Length > 1 && int.TryParse(args[1].Trim(), out var s) ? s : null;
        return (name, length, scale);
    }

    /// <summary>CAST/CONVERT, and a value stored in a variable of that type.</summary>
    public static object Convert_(string type, object v, int? style = null)
    {
        if (IsNull(v)) return null;
        var (name, length, scale) = ParseType(type);
        switch (name)
        {
            case "int":
            case "integer":
            case "smallint":
            case "tinyint":
            case "bigint":
                var n = ToNumber(v);
                // A string such as '1.5' is parsed as a double and truncated to 1 here, where SQL
                // Server refuses the conversion to int. No range is checked either, so 300 cast to
                // tinyint stays 300 here instead of raising an overflow error as SQL Server does.
                return n is long l ? l : (long)Math.Truncate((double)n);
            case "bit":
                // Any string other than '0' or 'false' gives 1 here, whereas SQL Server fails to
                // convert text such as 'abc' to bit.
                return v is string bs ? (bs.Trim() == "0" || bs.Trim().Equals("false", StringComparison.OrdinalIgnoreCase) ? 0L : 1L) : (ToBool(v) ? 1L : 0L);
            case "decimal":
            case "numeric":
            case "money":
            case "smallmoney":
            case "float":
            case "real":
                var number = Convert.ToDouble(ToNumber(v), CultureInfo.InvariantCulture);
                // With no scale nothing is rounded, so CAST(1.5 AS decimal) stays 1.5 here, while
                // SQL Server's default scale of 0 gives 2. Money is not rounded to four places
                // either, and every one of these types comes back as a double.
                return scale.HasValue ? Math.Round(number, scale.Value) : number;
            case "datetime":
            case "smalldatetime":
            case "datetime2":
            case "date":
                var date = ToDateTime(v);
                return FromDateTime(name == "date" ? date.Date : date);
            case "uniqueidentifier":
                return Guid.Parse(ToText(v)).ToString().ToUpperInvariant();
            case "varbinary":
            case "binary":
            case "image":
            case "timestamp":
                return v is byte[] ? v : System.Text.Encoding.UTF8.GetBytes(ToText(v));
            default:
                var text = v is double d && style == null ? d.ToString("0.##############", CultureInfo.InvariantCulture) : ToText(v);
                if (length.HasValue && text.Length > length.Value) text = text[..length.Value];
                else if (!length.HasValue && (name == "varchar" || name == "nvarchar" || name == "char" || name == "nchar") && text.Length > 30) text = text[..30];
                return text;
        }
    }

    /// <summary>The SQL Server type of a declared column type.</summary>
    public static SqlType FromDeclared(string declared)
    {
        var (name, length, scale) = ParseType(declared);
        return name switch
        {
            "int" or "integer" => SqlType.Int,
            "smallint" => new SqlType(SqlKind.SmallInt),
            "tinyint" => new SqlType(SqlKind.TinyInt),
            "bigint" => SqlType.BigInt,
            "bit" => SqlType.Bit,
            "decimal" or "numeric" => new SqlType(SqlKind.Decimal, length ?? 18, scale ?? 0),
            "money" or "smallmoney" => new SqlType(SqlKind.Money),
            "float" or "real" => SqlType.Float,
            "datetime" or "smalldatetime" or "date" or "datetime2" => SqlType.DateTime,
            "uniqueidentifier" => new SqlType(SqlKind.Guid),
            "timestamp" or "rowversion" => new SqlType(SqlKind.Timestamp),
            "binary" or "varbinary" or "image" or "blob" => SqlType.Binary,
            _ => SqlType.NVarChar
        };
    }

    private static readonly System.Text.RegularExpressions.Regex DateText = new(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}$");

    /// <summary>The SQL Server type of a computed column, from the values it holds; text in the
    /// form dates are kept in (GETDATE, CAST to datetime) is a datetime.</summary>
    public static SqlType FromValues(IEnumerable<object> values)
    {
        SqlType type = null;
        foreach (var v in values)
        {
            var t = v switch
            {
                long l => l is >= int.MinValue and <= int.MaxValue ? SqlType.Int : SqlType.BigInt,
                double => SqlType.Float,
                byte[] => SqlType.Binary,
                string s when DateText.IsMatch(s) => SqlType.DateTime,
                string => SqlType.NVarChar,
                _ => null
            };
            if (t == null) continue;
            if (type == null || type == SqlType.Int && t == SqlType.BigInt) type = t;
            else if (type != t && !(type == SqlType.BigInt && t == SqlType.Int)) type = type.Kind is SqlKind.Int or SqlKind.BigInt && t == SqlType.Float ? SqlType.Float : SqlType.NVarChar;
        }
        return type ?? SqlType.NVarChar;
    }
}
