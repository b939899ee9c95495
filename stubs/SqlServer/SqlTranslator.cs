// Stand-in for Microsoft SQL Server: turns the T-SQL that the program sends into SQL that SQLite runs.
// It splits a batch into statements and translates what the program's own SQL uses: TOP n, [names],
// db.schema.table names, "alias = expression" select items, ISNULL, GETDATE(), SCOPE_IDENTITY(),
// @@ROWCOUNT, N'' strings, and CREATE TABLE column definitions (text columns compare without case).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>One translated statement: SQLite text, or null for a statement that does nothing here.</summary>
    public sealed class Statement
    {
        public string Sql;
        public string Verb;
    }

    public static class SqlTranslator
    {
        private enum Kind { Space, Word, Quoted, String, Number, Param, Symbol }

        private sealed class Token
        {
            public Kind Kind;
            public string Text;

            public Token(Kind kind, string text)
            {
                Kind = kind;
                Text = text;
            }

            /// <summary>The name without brackets or quotes.</summary>
            public string Name
            {
                get { return Kind == Kind.Quoted ? Text.Substring(1, Text.Length - 2) : Text; }
            }

            public bool Is(string word)
            {
                return Kind == Kind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
            }

            public bool IsSymbol(string symbol)
            {
                return Kind == Kind.Symbol && Text == symbol;
            }

            public bool IsName
            {
                get { return Kind == Kind.Word || Kind == Kind.Quoted; }
            }
        }

        private const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";

        private static readonly string[] TablePositionWords = { "FROM", "JOIN", "INTO", "UPDATE", "TABLE" };
        private static readonly string[] SelectListEndWords = { "FROM", "WHERE", "GROUP", "ORDER", "HAVING", "UNION", "EXCEPT", "INTERSECT", "INTO", "LIMIT" };
        private static readonly string[] StatementStartWords = { "INSERT", "DELETE", "CREATE", "DROP", "ALTER", "TRUNCATE", "DECLARE", "USE", "EXEC", "EXECUTE" };
        private static readonly string[] TextTypes = { "nvarchar", "varchar", "nchar", "char", "ntext", "text", "xml", "sysname", "uniqueidentifier" };

        /// <summary>Splits a T-SQL batch into statements and translates each one.</summary>
        public static List<Statement> Translate(string batch)
        {
            var result = new List<Statement>();
            foreach (var tokens in SplitStatements(Tokenize(batch)))
            {
                var verb = tokens.First(t => t.Kind != Kind.Space).Text.ToUpperInvariant();
                // Every SET and USE statement is dropped. SET NOCOUNT and other options have no
                // effect, and an assignment such as SET @x = 1 is not run, where SQL Server would
                // run it.
                if (verb == "SET" || verb == "USE")
                {
                    result.Add(new Statement { Sql = null, Verb = verb });
                    continue;
                }
                var list = tokens;
                if (verb == "CREATE")
                {
                    list = TranslateCreate(list);
                }
                list = TranslateNames(list);
                list = TranslateFunctions(list);
                list = TranslateSelects(list);
                result.Add(new Statement { Sql = string.Concat(list.Select(t => t.Text)).Trim(), Verb = verb });
            }
            return result;
        }

        private static List<Token> Tokenize(string sql)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
                    tokens.Add(new Token(Kind.Space, " "));
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    tokens.Add(new Token(Kind.Space, " "));
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 2;
                    tokens.Add(new Token(Kind.Space, " "));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\''))
                {
                    if (c != '\'') start = ++i;
                    i++;
                    while (i < sql.Length)
                    {
                        if (sql[i] == '\'' && i + 1 < sql.Length && sql[i + 1] == '\'') i += 2;
                        else if (sql[i] == '\'') { i++; break; }
                        else i++;
                    }
                    tokens.Add(new Token(Kind.String, sql.Substring(start, i - start)));
                }
                else if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    i++;
                    while (i < sql.Length)
                    {
                        if (sql[i] == close && i + 1 < sql.Length && sql[i + 1] == close) i += 2;
                        else if (sql[i] == close) { i++; break; }
                        else i++;
                    }
                    tokens.Add(new Token(Kind.Quoted, sql.Substring(start, i - start)));
                }
                else if (char.IsLetter(c) || c == '_' || c == '#' || c == '@')
                {
                    i++;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '#' || sql[i] == '$' || sql[i] == '@')) i++;
                    tokens.Add(new Token(c == '@' ? Kind.Param : Kind.Word, sql.Substring(start, i - start)));
                }
                else if (char.IsDigit(c))
                {
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    tokens.Add(new Token(Kind.Number, sql.Substring(start, i - start)));
                }
                else
                {
                    string two = i + 1 < sql.Length ? sql.Substring(i, 2) : "";
                    int length = (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||") ? 2 : 1;
                    i += length;
                    tokens.Add(new Token(Kind.Symbol, sql.Substring(start, length)));
                }
            }
            return tokens;
        }

        /// <summary>
        /// Statements end at ";" or where a new statement begins without one (T-SQL needs no
        /// separator): INSERT ... VALUES (...) SELECT SCOPE_IDENTITY() is two statements.
        /// </summary>
        private static List<List<Token>> SplitStatements(List<Token> tokens)
        {
            var statements = new List<List<Token>>();
            var current = new List<Token>();
            Token first = null;
            Token previous = null;
            bool seenValues = false;
            int depth = 0;
            foreach (var t in tokens)
            {
                bool split = false;
                if (depth == 0 && first != null && t.Kind == Kind.Word)
                {
                    if (StatementStartWords.Any(t.Is))
                    {
                        split = !(previous.Is("ON") && t.Is("DELETE"));
                    }
                    else if (t.Is("UPDATE"))
                    {
                        split = !previous.Is("ON");
                    }
                    else if (t.Is("SET"))
                    {
                        split = !first.Is("UPDATE") && !previous.Is("DELETE") && !previous.Is("UPDATE");
                    }
                    else if (t.Is("SELECT"))
                    {
                        split = !(previous.Is("UNION") || previous.Is("ALL") || previous.Is("EXCEPT") || previous.Is("INTERSECT")
                            || previous.Is("AS") || (first.Is("INSERT") && !seenValues));
                    }
                }
                if (split || (depth == 0 && t.IsSymbol(";")))
                {
                    if (first != null) statements.Add(current);
                    current = new List<Token>();
                    first = null;
                    previous = null;
                    seenValues = false;
                    if (!split) continue;
                }
                if (t.IsSymbol("(")) depth++;
                if (t.IsSymbol(")")) depth--;
                if (t.Is("VALUES")) seenValues = true;
                current.Add(t);
                if (t.Kind != Kind.Space)
                {
                    if (first == null) first = t;
                    previous = t;
                }
            }
            if (first != null) statements.Add(current);
            return statements;
        }

        private static int NextSignificant(List<Token> t, int i)
        {
            while (i < t.Count && t[i].Kind == Kind.Space) i++;
            return i;
        }

        private static Token PreviousSignificant(List<Token> t, int i)
        {
            for (int k = i - 1; k >= 0; k--)
            {
                if (t[k].Kind != Kind.Space) return t[k];
            }
            return null;
        }

        /// <summary>Index of the ")" that closes the "(" at index open.</summary>
        private static int MatchingParen(List<Token> t, int open)
        {
            int depth = 0;
            for (int k = open; k < t.Count; k++)
            {
                if (t[k].IsSymbol("(")) depth++;
                if (t[k].IsSymbol(")") && --depth == 0) return k;
            }
            return t.Count - 1;
        }

        /// <summary>
        /// db.schema.table and schema.table become table: a name after FROM, JOIN, INTO, UPDATE or
        /// TABLE keeps its last part; elsewhere a dbo. prefix and parts beyond alias.column go.
        /// </summary>
        private static List<Token> TranslateNames(List<Token> t)
        {
            var output = new List<Token>();
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].IsName || i + 1 >= t.Count || !t[i + 1].IsSymbol("."))
                {
                    output.Add(t[i]);
                    continue;
                }
                var parts = new List<Token> { t[i] };
                int k = i + 1;
                while (k < t.Count && t[k].IsSymbol("."))
                {
                    if (k + 1 < t.Count && t[k + 1].IsName)
                    {
                        parts.Add(t[k + 1]);
                        k += 2;
                    }
                    else if (k + 1 < t.Count && t[k + 1].IsSymbol("."))
                    {
                        parts.Add(new Token(Kind.Word, ""));
                        k += 1;
                    }
                    else break;
                }
                var before = PreviousSignificant(t, i);
                if (before != null && TablePositionWords.Any(before.Is))
                {
                    // After FROM, JOIN, INTO, UPDATE or TABLE only the last part is kept, so
                    // sales.Orders and dbo.Orders both become Orders, where SQL Server keeps them
                    // apart.
                    parts.RemoveRange(0, parts.Count - 1);
                }
                if (parts.Count > 2) parts.RemoveRange(0, parts.Count - 2);
                if (parts.Count == 2 && string.Equals(parts[0].Name, "dbo", StringComparison.OrdinalIgnoreCase)) parts.RemoveAt(0);
                for (int p = 0; p < parts.Count; p++)
                {
                    if (p > 0) output.Add(new Token(Kind.Symbol, "."));
                    output.Add(parts[p]);
                }
                i = k - 1;
            }
            return output;
        }

        private static List<Token> TranslateFunctions(List<Token> t)
        {
            var output = new List<Token>();
            for (int i = 0; i < t.Count; i++)
            {
                int open = NextSignificant(t, i + 1);
                bool call = open < t.Count && t[open].IsSymbol("(");
                bool emptyCall = call && NextSignificant(t, open + 1) < t.Count && t[NextSignificant(t, open + 1)].IsSymbol(")");
                if (t[i].Is("ISNULL") && call)
                {
                    output.Add(new Token(Kind.Word, "IFNULL"));
                }
                else if ((t[i].Is("GETDATE") || t[i].Is("SCOPE_IDENTITY")) && emptyCall)
                {
                    // last_insert_rowid() gives 0 when the connection has inserted nothing, where
                    // SCOPE_IDENTITY gives NULL. SCOPE_IDENTITY also returns numeric, while here
                    // the column type is inferred as Int or BigInt.
                    output.Add(new Token(Kind.Word, t[i].Is("GETDATE") ? Now : "last_insert_rowid()"));
                    i = NextSignificant(t, open + 1);
                }
                else if (t[i].Kind == Kind.Param && t[i].Text.StartsWith("@@", StringComparison.Ordinal))
                {
                    string name = t[i].Text.ToUpperInvariant();
                    // SQLite's changes() counts only the rows changed by the last INSERT, UPDATE
                    // or DELETE, so after a SELECT it keeps that count, where @@ROWCOUNT gives the
                    // number of rows selected.
                    output.Add(new Token(Kind.Word, name == "@@ROWCOUNT" ? "changes()" : name == "@@IDENTITY" ? "last_insert_rowid()" : t[i].Text));
                }
                else if (t[i].Kind == Kind.Param)
                {
                    // SQL Server matches parameter names without regard to case; SQLite does not.
                    output.Add(new Token(Kind.Param, t[i].Text.ToLowerInvariant()));
                }
                else
                {
                    output.Add(t[i]);
                }
            }
            return output;
        }

        /// <summary>
        /// For each SELECT, from the last to the first: TOP n moves to a LIMIT n at the end of the
        /// select, and a select item "name = expression" becomes "(expression) AS name".
        /// </summary>
        private static List<Token> TranslateSelects(List<Token> t)
        {
            var selects = Enumerable.Range(0, t.Count).Where(k => t[k].Is("SELECT")).Reverse().ToList();
            foreach (int select in selects)
            {
                int listStart = NextSignificant(t, select + 1);
                if (listStart < t.Count && (t[listStart].Is("DISTINCT") || t[listStart].Is("ALL")))
                {
                    listStart = NextSignificant(t, listStart + 1);
                }
                string limit = null;
                if (listStart < t.Count && t[listStart].Is("TOP"))
                {
                    int n = NextSignificant(t, listStart + 1);
                    int last = n;
                    if (t[n].IsSymbol("("))
                    {
                        last = MatchingParen(t, n);
                        n = NextSignificant(t, n + 1);
                    }
                    // TOP n PERCENT and WITH TIES are not understood. n is taken as a row count,
                    // and the trailing words stay at the start of the select list.
                    limit = t[n].Text;
                    t.RemoveRange(listStart, last - listStart + 1);
                }

                // Select items, split at commas outside parentheses.
                var items = new List<int[]>();
                int itemStart = listStart;
                int depth = 0;
                int end = listStart;
                for (; end < t.Count; end++)
                {
                    if (t[end].IsSymbol("(")) depth++;
                    else if (t[end].IsSymbol(")") && depth-- == 0) break;
                    else if (depth == 0 && (t[end].IsSymbol(",") || SelectListEndWords.Any(t[end].Is)))
                    {
                        items.Add(new[] { itemStart, end });
                        itemStart = end + 1;
                        if (!t[end].IsSymbol(",")) break;
                    }
                }
                if (end == t.Count || t[end].IsSymbol(")")) items.Add(new[] { itemStart, end });
                for (int k = items.Count - 1; k >= 0; k--)
                {
                    int name = NextSignificant(t, items[k][0]);
                    int equals = NextSignificant(t, name + 1);
                    if (name < items[k][1] && t[name].IsName && equals < items[k][1] && t[equals].IsSymbol("="))
                    {
                        var alias = t[name];
                        var expression = t.GetRange(equals + 1, items[k][1] - equals - 1);
                        var replacement = new List<Token> { new Token(Kind.Symbol, " (") };
                        replacement.AddRange(expression);
                        replacement.Add(new Token(Kind.Symbol, ") AS "));
                        replacement.Add(alias);
                        replacement.Add(new Token(Kind.Space, " "));
                        t.RemoveRange(name, items[k][1] - name);
                        t.InsertRange(name, replacement);
                    }
                }

                if (limit != null)
                {
                    depth = 0;
                    int scopeEnd = select + 1;
                    for (; scopeEnd < t.Count; scopeEnd++)
                    {
                        if (t[scopeEnd].IsSymbol("(")) depth++;
                        else if (t[scopeEnd].IsSymbol(")") && depth-- == 0) break;
                    }
                    // The LIMIT goes after everything up to the select's closing parenthesis or
                    // the end of the statement. In SELECT TOP 1 ... UNION SELECT ... it therefore
                    // limits the whole union, where SQL Server's TOP limits only the first select.
                    t.Insert(scopeEnd, new Token(Kind.Word, " LIMIT " + limit + " "));
                }
            }
            return t;
        }

        /// <summary>
        /// CREATE TABLE: text and uniqueidentifier columns get COLLATE NOCASE (SQL Server's default
        /// collation ignores case), (max) lengths become (-1), an IDENTITY column becomes SQLite's
        /// INTEGER PRIMARY KEY AUTOINCREMENT, and CLUSTERED, WITH (...) and ON [PRIMARY] go.
        /// CREATE INDEX loses CLUSTERED and what follows its column list.
        /// </summary>
        private static List<Token> TranslateCreate(List<Token> t)
        {
            t = t.Where(x => !x.Is("CLUSTERED") && !x.Is("NONCLUSTERED")).ToList();
            int open = t.FindIndex(x => x.IsSymbol("("));
            if (open < 0) return t;
            int close = MatchingParen(t, open);
            var output = t.GetRange(0, open + 1);
            if (!t.Take(open).Any(x => x.Is("TABLE")))
            {
                // For CREATE INDEX everything after the column list is dropped, so INCLUDE
                // columns, a filter's WHERE clause and options are lost. A filtered unique index
                // then covers all rows, unlike in SQL Server.
                output.AddRange(t.GetRange(open + 1, close - open));
                return output;
            }

            var definitions = new List<List<Token>>();
            var current = new List<Token>();
            int depth = 0;
            for (int k = open + 1; k < close; k++)
            {
                if (t[k].IsSymbol("(")) depth++;
                if (t[k].IsSymbol(")")) depth--;
                if (depth == 0 && t[k].IsSymbol(","))
                {
                    definitions.Add(current);
                    current = new List<Token>();
                }
                else current.Add(t[k]);
            }
            definitions.Add(current);
            bool hasIdentity = definitions.Any(d => d.Any(x => x.Is("IDENTITY")));

            var translated = new List<string>();
            foreach (var definition in definitions)
            {
                var d = RemoveStorageClauses(definition);
                int name = NextSignificant(d, 0);
                if (name >= d.Count) continue;
                if (new[] { "CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK", "INDEX" }.Any(d[name].Is))
                {
                    if (!(hasIdentity && d.Any(x => x.Is("PRIMARY"))))
                    {
                        translated.Add(string.Concat(d.Select(x => x.Text)));
                    }
                    continue;
                }
                int type = NextSignificant(d, name + 1);
                int typeEnd = type + 1;
                int typeOpen = NextSignificant(d, typeEnd);
                if (typeOpen < d.Count && d[typeOpen].IsSymbol("("))
                {
                    typeEnd = MatchingParen(d, typeOpen) + 1;
                }
                // SQLite does not enforce declared lengths, so a value longer than nvarchar(n) is
                // stored whole, where SQL Server refuses it with a truncation error.
                string typeText = string.Concat(d.GetRange(type, typeEnd - type).Select(x => x.Is("max") ? "-1" : x.Name));
                var rest = d.GetRange(typeEnd, d.Count - typeEnd);
                var column = new StringBuilder(d[name].Text).Append(' ');
                if (rest.Any(x => x.Is("IDENTITY")))
                {
                    int identity = rest.FindIndex(x => x.Is("IDENTITY"));
                    int identityOpen = NextSignificant(rest, identity + 1);
                    int identityEnd = identityOpen < rest.Count && rest[identityOpen].IsSymbol("(") ? MatchingParen(rest, identityOpen) : identity;
                    rest.RemoveRange(identity, identityEnd - identity + 1);
                    rest = rest.Where(x => !x.Is("PRIMARY") && !x.Is("KEY")).ToList();
                    // The seed and increment of IDENTITY are dropped: AUTOINCREMENT counts from 1
                    // in steps of 1, so IDENTITY(100,5) gives 1, 2, 3 here. The INTEGER type
                    // written here has no entry in Database's map, so the column's type is
                    // inferred from its values.
                    column.Append("INTEGER PRIMARY KEY AUTOINCREMENT");
                }
                else
                {
                    column.Append(typeText);
                    int collate = rest.FindIndex(x => x.Is("COLLATE"));
                    if (collate >= 0)
                    {
                        // Any collation written in the script, a case-sensitive one too, is
                        // replaced by NOCASE, so such a column compares without case here, unlike
                        // in SQL Server.
                        rest[NextSignificant(rest, collate + 1)] = new Token(Kind.Word, "NOCASE");
                    }
                    else if (TextTypes.Contains(d[type].Name.ToLowerInvariant()))
                    {
                        column.Append(" COLLATE NOCASE");
                    }
                }
                column.Append(string.Concat(rest.Select(x => x.Text)));
                translated.Add(column.ToString());
            }
            output.Add(new Token(Kind.Word, string.Join(",", translated)));
            output.Add(t[close]);
            return output;
        }

        private static List<Token> RemoveStorageClauses(List<Token> d)
        {
            var output = new List<Token>();
            for (int k = 0; k < d.Count; k++)
            {
                int next = NextSignificant(d, k + 1);
                if (d[k].Is("WITH") && next < d.Count && d[next].IsSymbol("("))
                {
                    k = MatchingParen(d, next);
                }
                else if (d[k].Is("ON") && next < d.Count && d[next].Kind == Kind.Quoted)
                {
                    k = next;
                }
                else
                {
                    output.Add(d[k]);
                }
            }
            return output;
        }
    }
}
