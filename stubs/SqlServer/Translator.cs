// Part of the SQL Server stand-in (see Program.cs): what the callers send in SQL Server's dialect,
// put as PostgreSQL takes it. Only this: [bracketed] names (as quoted lower-case names: the database's
// scripts name everything unquoted), three-part names of the current database (and of master, whose
// catalog views the tools read; the schema dbo is PostgreSQL's default), procedure names, and
// BACKUP DATABASE ... TO DISK. The catalog names the tools read (sys.databases, db_name(),
// DATABASEPROPERTYEX) are objects of the database's scripts.
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer
{
    public static class Translator
    {
        public class BackupRequest
        {
            public string Database, File;
        }

        private static readonly Regex Backups = new Regex(@"^\s*BACKUP\s+DATABASE\s+(?<db>\S+)\s+TO\s+DISK\s*=\s*(?<file>'(?:[^']|'')*'|[^\s,;]+)", RegexOptions.IgnoreCase);
        private static readonly Regex Brackets = new Regex(@"\[([^\]]*)\]");

        public static BackupRequest Backup(string sql)
        {
            Match m = Backups.Match(sql);
            return m.Success ? new BackupRequest { Database = m.Groups["db"].Value, File = m.Groups["file"].Value } : null;
        }

        public static string Sql(string sql, string database)
        {
            var threePart = new Regex("(?<![\\w.\"])\"?(" + Regex.Escape(database) + "|master)\"?\\.(\"?)(\\w+)\\2\\.", RegexOptions.IgnoreCase);
            var result = new StringBuilder();
            int at = 0;
            while (at < sql.Length)
            {
                // string literals, quoted names and comments pass as they are
                int next = sql.IndexOfAny(new[] { '\'', '"', '-', '/' }, at);
                if (next < 0) next = sql.Length;
                string code = Brackets.Replace(sql.Substring(at, next - at), m => "\"" + m.Groups[1].Value.ToLowerInvariant() + "\"");
                result.Append(threePart.Replace(code, m => m.Groups[3].Value.ToLowerInvariant() == "dbo" ? string.Empty : m.Groups[3].Value + "."));
                if (next == sql.Length) break;
                int end = next + 1;
                char c = sql[next];
                if (c == '\'' || c == '"')
                    for (end = sql.IndexOf(c, next + 1); end >= 0 && end + 1 < sql.Length && sql[end + 1] == c; end = sql.IndexOf(c, end + 2)) { }
                else if (c == '-' && next + 1 < sql.Length && sql[next + 1] == '-')
                    end = sql.IndexOf('\n', next);
                else if (c == '/' && next + 1 < sql.Length && sql[next + 1] == '*')
                    end = sql.IndexOf("*/", next) + 1;
                else
                    end = next;
                end = end < 0 || end >= sql.Length ? sql.Length : end + 1;
                result.Append(sql, next, end - next);
                at = end;
            }
            return result.ToString();
        }

        /// <summary>
        /// A procedure called by name: the dbo function of that name (the database part dropped; a name
        /// without a schema is in dbo, the default schema).
        /// </summary>
        public static string ProcedureName(string name, string database)
        {
            string[] parts = Brackets.Replace(name, "$1").Split('.');
            return parts.Length == 3 ? parts[1] + "." + parts[2] : parts.Length == 1 ? "dbo." + parts[0] : string.Join(".", parts);
        }
    }
}
