// Stand-in for Microsoft SQL Server, part of stubs/SqlServer: the T-SQL functions SQLite lacks,
// and the iMIS host function dbo.fn_asi_convert_foreign_string, registered on the SQLite connection.
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public static class Functions
{
    public static void Register(SqliteConnection db, Func<Session> session)
    {
        db.CreateFunction("tsql_add", (object a, object b) => Values.Add(a, b));
        db.CreateFunction("tsql_convert", (object[] a) => Values.Convert_(Values.ToText(a[0]), a[1], a.Length > 2 && !Values.IsNull(a[2]) ? (int)Convert.ToInt64(a[2]) : null));
        db.CreateFunction("tsql_len", (object s) => Values.IsNull(s) ? null : (object)(long)Values.ToText(s).TrimEnd(' ').Length);
        db.CreateFunction("tsql_getdate", () => Values.FromDateTime(DateTime.Now));
        db.CreateFunction("tsql_charindex", (object[] a) =>
        {
            if (Values.IsNull(a[0]) || Values.IsNull(a[1])) return null;
            var start = a.Length > 2 && !Values.IsNull(a[2]) ? Math.Max(1, (int)Convert.ToInt64(a[2])) : 1;
            var text = Values.ToText(a[1]);
            if (start > text.Length) return (object)0L;
            return (object)(long)(text.IndexOf(Values.ToText(a[0]), start - 1, StringComparison.OrdinalIgnoreCase) + 1);
        });
        db.CreateFunction("tsql_left", (object s, object n) =>
            Values.IsNull(s) || Values.IsNull(n) ? null : Values.ToText(s)[..Math.Min(Values.ToText(s).Length, Math.Max(0, (int)Convert.ToInt64(n)))]);
        db.CreateFunction("tsql_right", (object s, object n) =>
        {
            if (Values.IsNull(s) || Values.IsNull(n)) return null;
            var text = Values.ToText(s);
            var count = Math.Min(text.Length, Math.Max(0, (int)Convert.ToInt64(n)));
            return text[(text.Length - count)..];
        });
        db.CreateFunction("tsql_replace", (object s, object find, object with) =>
            Values.IsNull(s) || Values.IsNull(find) || Values.IsNull(with) ? null
                : Values.ToText(s).Replace(Values.ToText(find), Values.ToText(with), StringComparison.OrdinalIgnoreCase));
        // Arguments are ignored, so DB_NAME(id) gives the session's database for any id, unlike
        // SQL Server.
        db.CreateFunction("tsql_db_name", (object[] _) => session()?.Database ?? "iMIS");
        // With an argument, the text itself comes back, while SQL Server's USER_NAME(id) gives the
        // name of the user with that id.
        db.CreateFunction("tsql_user_name", (object[] a) => a.Length == 0 ? session()?.UserName : Values.ToText(a[0]));
        db.CreateFunction("tsql_objname", (object s) =>
        {
            var name = Values.ToText(s);
            if (name == null) return null;
            var parts = name.Split('.');
            return parts[^1].Trim().Trim('[', ']');
        });
        // Properties other than these three give null here, while SQL Server answers many more.
        db.CreateFunction("tsql_objectproperty", (object type, object property) =>
        {
            var t = Values.ToText(type);
            return (Values.ToText(property) ?? "").ToLowerInvariant() switch
            {
                "isusertable" or "istable" => t == "U" ? 1L : 0L,
                "isprocedure" => t == "P" ? 1L : 0L,
                _ => (object)null
            };
        });
        // Text such as '$5' gives 0 here, where SQL Server's ISNUMERIC gives 1.
        db.CreateFunction("tsql_isnumeric", (object s) => !Values.IsNull(s) && double.TryParse(Values.ToText(s), NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? 1L : 0L);
        db.CreateFunction("tsql_newid", () => Guid.NewGuid().ToString().ToUpperInvariant());
        db.CreateFunction("tsql_year", (object d) => Values.IsNull(d) ? null : (object)(long)Values.ToDateTime(d).Year);
        db.CreateFunction("tsql_month", (object d) => Values.IsNull(d) ? null : (object)(long)Values.ToDateTime(d).Month);
        db.CreateFunction("tsql_day", (object d) => Values.IsNull(d) ? null : (object)(long)Values.ToDateTime(d).Day);
        // SQLite's upper and lower change only the letters a to z.
        db.CreateFunction("tsql_upper", (object s) => Values.IsNull(s) ? null : Values.ToText(s).ToUpperInvariant());
        db.CreateFunction("tsql_lower", (object s) => Values.IsNull(s) ? null : Values.ToText(s).ToLowerInvariant());
        db.CreateFunction("tsql_space", (object n) => Values.IsNull(n) ? null : new string(' ', (int)Convert.ToInt64(n)));
        db.CreateFunction("fn_asi_convert_foreign_string", (object s) => Values.IsNull(s) ? null : FoldForeign(Values.ToText(s)));
    }

    private const string Accented = "ÀÁÂÃÄÅĄÇĆČĐÈÉÊËĘĞÌÍÎÏİŁÑŃÒÓÔÕÖØŐŘŚŠŞÙÚÛÜŰÝŹŻŽàáâãäåąçćčđèéêëęğìíîïıłñńòóôõöøőřśšşùúûüűýÿźżž";
    private const string Plain = "AAAAAAACCCDEEEEEGIIIIILNNOOOOOOORSSSUUUUUYZZZaaaaaaacccdeeeeegiiiiilnnooooooorsssuuuuuyyzzz";
    private static readonly (string Letter, string Spelled)[] Ligatures =
        { ("ß", "ss"), ("æ", "ae"), ("Æ", "AE"), ("œ", "oe"), ("Œ", "OE"), ("þ", "th"), ("Þ", "TH") };

    /// <summary>Folds accented letters to their plain ones (ü to u, é to e, ß to ss).</summary>
    private static string FoldForeign(string text)
    {
        var plain = new StringBuilder(text.Length);
        foreach (var c in text)
        {
            var i = Accented.IndexOf(c);
            plain.Append(i < 0 ? c : Plain[i]);
        }
        return Ligatures.Aggregate(plain.ToString(), (t, l) => t.Replace(l.Letter, l.Spelled));
    }
}
