// Stand-in for Oracle's ODP.NET client (Oracle.ManagedDataAccess.Client): only the types and members that src/ calls.
// Each statement is handed on to PostgreSQL with orafce (stubs/oracle-server) through Npgsql; binds :name become $n.
// OracleException.Number carries the ORA number that an Oracle server gives for the same failure.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace Oracle.ManagedDataAccess.Client
{
    public enum OracleDbType
    {
        Char,
        Date,
        Decimal,
        Varchar2
    }

    public sealed class OracleException : DbException
    {
        public OracleException(int tnNumber, string tcMessage, Exception toInner = null)
            : base("ORA-" + tnNumber.ToString("00000") + ": " + tcMessage, toInner)
        {
            Number = tnNumber;
        }

        public int Number { get; }

        // ORA numbers for the failures that the code tells apart; others keep one that it does not single out
        internal static OracleException From(Exception toError)
        {
            if (toError is PostgresException loPg)
            {
                switch (loPg.SqlState)
                {
                    case "28P01":
                    case "28000": return new OracleException(1017, "invalid username/password; logon denied", loPg);
                    case "3D000": return new OracleException(12154, "TNS:could not resolve the connect identifier specified", loPg);
                    case "42P01": return new OracleException(942, "table or view does not exist: " + loPg.MessageText, loPg);
                    case "42703": return new OracleException(904, "invalid identifier: " + loPg.MessageText, loPg);
                    case "21000": return new OracleException(1427, "single-row subquery returns more than one row", loPg);
                    case "23505": return new OracleException(1, "unique constraint violated: " + loPg.MessageText, loPg);
                    default: return new OracleException(20000, loPg.MessageText, loPg);
                }
            }
            if (toError.InnerException is SocketException loSocket)
            {
                if (loSocket.SocketErrorCode == SocketError.ConnectionRefused)
                {
                    return new OracleException(12541, "TNS:no listener", toError);
                }
                return new OracleException(12154, "TNS:could not resolve the connect identifier specified", toError);
            }
            return new OracleException(12170, "TNS:Connect timeout occurred", toError);
        }
    }

    public sealed class OracleConnection : DbConnection
    {
        private string mcConnectionString = string.Empty;
        internal NpgsqlConnection moConnection;

        public OracleConnection()
        {
        }

        public OracleConnection(string tcConnectionString)
        {
            mcConnectionString = tcConnectionString;
        }

        public override string ConnectionString
        {
            get { return mcConnectionString; }
            set { mcConnectionString = value ?? string.Empty; }
        }

        public override string Database => moConnection?.Database ?? string.Empty;
        public override string DataSource => moConnection?.DataSource ?? string.Empty;
        public override string ServerVersion => moConnection?.ServerVersion ?? string.Empty;
        public override ConnectionState State => moConnection?.State ?? ConnectionState.Closed;

        // Data Source in Oracle's EZConnect form host:port/database; User Id, Password and Connection Timeout as ODP.NET reads them
        public override void Open()
        {
            NpgsqlConnectionStringBuilder loBuilder = new NpgsqlConnectionStringBuilder();
            foreach (string lcPart in mcConnectionString.Split(';'))
            {
                int lnEqual = lcPart.IndexOf('=');
                if (lnEqual < 0)
                {
                    continue;
                }
                string lcKey = lcPart.Substring(0, lnEqual).Trim().ToLowerInvariant();
                string lcValue = lcPart.Substring(lnEqual + 1).Trim();
                if (lcKey == "data source")
                {
                    Match loMatch = Regex.Match(lcValue, @"^([\w.\-]+)(?::(\d+))?/(\w+)$");
                    if (!loMatch.Success)
                    {
                        throw new OracleException(12154, "TNS:could not resolve the connect identifier specified");
                    }
                    loBuilder.Host = loMatch.Groups[1].Value;
                    loBuilder.Port = loMatch.Groups[2].Success ? int.Parse(loMatch.Groups[2].Value) : 5432;
                    loBuilder.Database = loMatch.Groups[3].Value;
                }
                else if (lcKey == "user id")
                {
                    loBuilder.Username = lcValue;
                }
                else if (lcKey == "password")
                {
                    loBuilder.Password = lcValue;
                }
                else if (lcKey == "connection timeout")
                {
                    loBuilder.Timeout = int.Parse(lcValue);
                }
            }
            if (string.IsNullOrEmpty(loBuilder.Password))
            {
                throw new OracleException(1005, "null password given; logon denied");
            }
            moConnection?.Dispose();
            moConnection = new NpgsqlConnection(loBuilder.ConnectionString);
            try
            {
                moConnection.Open();
            }
            catch (NpgsqlException loError)
            {
                throw OracleException.From(loError);
            }
        }

        public override void Close()
        {
            moConnection?.Close();
        }

        protected override void Dispose(bool tlDisposing)
        {
            if (tlDisposing)
            {
                moConnection?.Dispose();
            }
            base.Dispose(tlDisposing);
        }

        public override void ChangeDatabase(string tcDatabase)
        {
            throw new NotSupportedException();
        }

        public new OracleTransaction BeginTransaction()
        {
            return new OracleTransaction(this, moConnection.BeginTransaction());
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel tnLevel)
        {
            return BeginTransaction();
        }

        public new OracleCommand CreateCommand()
        {
            return new OracleCommand { Connection = this };
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }
    }

    public sealed class OracleTransaction : DbTransaction
    {
        private readonly OracleConnection moOwner;
        internal readonly NpgsqlTransaction moTransaction;

        internal OracleTransaction(OracleConnection toOwner, NpgsqlTransaction toTransaction)
        {
            moOwner = toOwner;
            moTransaction = toTransaction;
        }

        public override IsolationLevel IsolationLevel => moTransaction.IsolationLevel;
        protected override DbConnection DbConnection => moOwner;

        public override void Commit()
        {
            moTransaction.Commit();
        }

        public override void Rollback()
        {
            moTransaction.Rollback();
        }

        protected override void Dispose(bool tlDisposing)
        {
            if (tlDisposing)
            {
                moTransaction.Dispose();
            }
            base.Dispose(tlDisposing);
        }
    }

    public sealed class OracleParameter : DbParameter, IDisposable
    {
        public OracleParameter()
        {
        }

        public OracleParameter(string tcName, object toValue)
        {
            ParameterName = tcName;
            Value = toValue;
        }

        public OracleParameter(string tcName, OracleDbType tnType)
        {
            ParameterName = tcName;
            OracleDbType = tnType;
        }

        public OracleDbType OracleDbType { get; set; } = OracleDbType.Varchar2;
        public override DbType DbType { get; set; } = DbType.String;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = string.Empty;
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = string.Empty;
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            DbType = DbType.String;
        }

        internal string BindName => ParameterName.TrimStart(':');

        // strings go as PostgreSQL's unknown type, so that the server converts them as Oracle does
        internal NpgsqlParameter ToNpgsql(int tnRow)
        {
            object loValue = Value is Array laValues && !(Value is byte[]) ? laValues.GetValue(tnRow) : Value;
            if (loValue == null || loValue is DBNull || loValue is string || loValue is char)
            {
                return new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown, Value = loValue is string || loValue is char ? loValue.ToString() : (object)DBNull.Value };
            }
            return new NpgsqlParameter { Value = loValue };
        }

        public new void Dispose()
        {
        }
    }

    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<OracleParameter> moItems = new List<OracleParameter>();

        public OracleParameter Add(OracleParameter toParameter)
        {
            moItems.Add(toParameter);
            return toParameter;
        }

        public OracleParameter Add(string tcName, object toValue)
        {
            return Add(new OracleParameter(tcName, toValue));
        }

        public OracleParameter Add(string tcName, OracleDbType tnType)
        {
            return Add(new OracleParameter(tcName, tnType));
        }

        public OracleParameter Add(string tcName, OracleDbType tnType, int tnSize)
        {
            return Add(new OracleParameter(tcName, tnType) { Size = tnSize });
        }

        public OracleParameter Add(string tcName, OracleDbType tnType, object toValue, ParameterDirection tnDirection)
        {
            return Add(new OracleParameter(tcName, tnType) { Value = toValue, Direction = tnDirection });
        }

        public new OracleParameter this[int tnIndex] => moItems[tnIndex];
        public new OracleParameter this[string tcName] => moItems[IndexOf(tcName)];

        public override int Count => moItems.Count;
        public override object SyncRoot => moItems;

        public override int Add(object toValue)
        {
            moItems.Add((OracleParameter)toValue);
            return moItems.Count - 1;
        }

        public override void AddRange(Array taValues)
        {
            foreach (object loValue in taValues)
            {
                Add(loValue);
            }
        }

        public override void Clear()
        {
            moItems.Clear();
        }

        public override bool Contains(object toValue) => moItems.Contains((OracleParameter)toValue);
        public override bool Contains(string tcName) => IndexOf(tcName) >= 0;
        public override void CopyTo(Array taTarget, int tnIndex) => ((ICollection)moItems).CopyTo(taTarget, tnIndex);
        public override IEnumerator GetEnumerator() => moItems.GetEnumerator();
        public override int IndexOf(object toValue) => moItems.IndexOf((OracleParameter)toValue);
        public override int IndexOf(string tcName) => moItems.FindIndex(p => string.Equals(p.BindName, tcName.TrimStart(':'), StringComparison.OrdinalIgnoreCase));
        public override void Insert(int tnIndex, object toValue) => moItems.Insert(tnIndex, (OracleParameter)toValue);
        public override void Remove(object toValue) => moItems.Remove((OracleParameter)toValue);
        public override void RemoveAt(int tnIndex) => moItems.RemoveAt(tnIndex);
        public override void RemoveAt(string tcName) => moItems.RemoveAt(IndexOf(tcName));
        protected override DbParameter GetParameter(int tnIndex) => moItems[tnIndex];
        protected override DbParameter GetParameter(string tcName) => this[tcName];
        protected override void SetParameter(int tnIndex, DbParameter toValue) => moItems[tnIndex] = (OracleParameter)toValue;
        protected override void SetParameter(string tcName, DbParameter toValue) => moItems[IndexOf(tcName)] = (OracleParameter)toValue;
    }

    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection moParameters = new OracleParameterCollection();

        public override string CommandText { get; set; } = string.Empty;
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public bool BindByName { get; set; }
        public int ArrayBindCount { get; set; }
        public new OracleConnection Connection { get; set; }
        public new OracleTransaction Transaction { get; set; }
        public new OracleParameterCollection Parameters => moParameters;

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (OracleConnection)value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (OracleTransaction)value; }
        }

        protected override DbParameterCollection DbParameterCollection => moParameters;

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OracleParameter();
        }

        // Oracle's old outer join of a FROM list: each table T of a "x = T.c(+)" condition is LEFT JOINed ON its (+) conditions
        private static string OuterJoins(string tcSql)
        {
            Match loMatch = !tcSql.Contains("(+)") ? Match.Empty : Regex.Match(tcSql, @"^(.*?\bFROM\s+)([\w$#.]+\s+\w+(?:\s*,\s*[\w$#.]+\s+\w+)*)(\s+WHERE\s+)(.*?)((?:\s(?:GROUP|ORDER)\s+BY\s.*)?)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!loMatch.Success)
            {
                return tcSql;
            }
            List<string> laWhere = new List<string>(Regex.Split(loMatch.Groups[4].Value, @"\sAND\s", RegexOptions.IgnoreCase));
            StringBuilder loFrom = new StringBuilder();
            StringBuilder loJoins = new StringBuilder();
            foreach (string lcTable in loMatch.Groups[2].Value.Split(','))
            {
                string lcAlias = lcTable.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)[^1];
                List<string> laOn = laWhere.FindAll(c => Regex.IsMatch(c, @"\b" + lcAlias + @"\.[\w$#]+\s*\(\+\)", RegexOptions.IgnoreCase));
                laWhere.RemoveAll(laOn.Contains);
                if (laOn.Count == 0)
                {
                    loFrom.Append(loFrom.Length == 0 ? "" : " CROSS JOIN ").Append(lcTable.Trim());
                }
                else
                {
                    loJoins.Append(" LEFT JOIN ").Append(lcTable.Trim()).Append(" ON ").Append(string.Join(" AND ", laOn).Replace("(+)", ""));
                }
            }
            return loMatch.Groups[1].Value + loFrom + loJoins + loMatch.Groups[3].Value + string.Join(" AND ", laWhere) + loMatch.Groups[5].Value;
        }

        // Oracle's "WHERE ROWNUM <= n AND ..." in a parenthesized subquery is PostgreSQL's LIMIT n at that subquery's end,
        // "ROWNUM AS x" in a select list its row_number()
        private static string Oracleforms(string tcSql)
        {
            Match loMatch;
            while ((loMatch = Regex.Match(tcSql, @"\bWHERE\s+ROWNUM\s*<=\s*(\d+)\s+AND\b", RegexOptions.IgnoreCase)).Success)
            {
                int lnDepth = 0, i = loMatch.Index;
                for (; i < tcSql.Length && (lnDepth += tcSql[i] == '(' ? 1 : tcSql[i] == ')' ? -1 : 0) >= 0; i++)
                {
                }
                tcSql = tcSql.Insert(i, " LIMIT " + loMatch.Groups[1].Value).Remove(loMatch.Index, loMatch.Length).Insert(loMatch.Index, "WHERE");
            }
            return Regex.Replace(tcSql, @"\bROWNUM(?=\s+AS\b)", "row_number() over ()", RegexOptions.IgnoreCase);
        }

        // :name binds become $n: by name when BindByName is set, else the n-th bind takes the n-th parameter;
        // a stored procedure is a CALL of the PostgreSQL procedure with every parameter in order (outputs are its INOUT ones)
        private NpgsqlCommand ToNpgsql(int tnRow)
        {
            StringBuilder loSql = new StringBuilder();
            NpgsqlCommand loCommand = new NpgsqlCommand { Connection = Connection.moConnection, Transaction = Transaction?.moTransaction, CommandTimeout = CommandTimeout };
            if (string.IsNullOrWhiteSpace(CommandText))
            {
                throw new OracleException(900, "invalid SQL statement");
            }
            string lcSql = CommandType != CommandType.StoredProcedure ? Oracleforms(OuterJoins(CommandText))
                : "CALL " + CommandText + "(" + string.Join(", ", moParameters.Cast<OracleParameter>().Select(p => ":" + p.BindName)) + ")";
            // outside quotes: a table over a database link (name@link) is read as the table name, a bare SYSDATE is called, an alias RIGHT is quoted
            lcSql = Regex.Replace(lcSql, @"'[^']*'|(?<=[\s,])(\w+)@[A-Za-z]\w*\b|\bSYSDATE\b(?!\s*\()|\bRIGHT\b(?!\s+(?:OUTER\s+)?JOIN\b|\s*\()", m => m.Value[0] == '\'' ? m.Value : m.Groups[1].Success ? m.Groups[1].Value : m.Value.ToUpper() == "SYSDATE" ? "sysdate()" : "\"right\"", RegexOptions.IgnoreCase);
            // outside quotes: Oracle's ROWID pseudocolumn is PostgreSQL's ctid, NUMBER(p,s) is NUMERIC(p,s)
            lcSql = Regex.Replace(lcSql, @"'[^']*'|\browid\b|\bnumber(?=\s*\()", m => m.Value[0] == '\'' ? m.Value : m.Value.ToLower() == "rowid" ? "ctid" : "numeric", RegexOptions.IgnoreCase);
            // Oracle's old outer join in "FROM t1 a, t2 b WHERE ...": b's (+) conditions become the ON of a LEFT JOIN
            for (Match loJoin; (loJoin = Regex.Match(lcSql, @"\bFROM\s+([\w$#.]+\s+\w+)\s*,\s*([\w$#.]+\s+(\w+))\s+WHERE\s+(?=(?:(?!\bFROM\b).)*?\b\3\.\w+\s*\(\+\))", RegexOptions.IgnoreCase | RegexOptions.Singleline)).Success; )
            {
                List<string> laOn = new List<string>();
                string lcRest = lcSql.Substring(loJoin.Index + loJoin.Length);
                int lnEnd = Math.Min(Regex.Match(lcRest + " FROM", @"\bFROM\b", RegexOptions.IgnoreCase).Index, lcRest.Length);
                string lcWhere = Regex.Replace(lcRest.Substring(0, lnEnd), @"(?:\s+AND\s+)?\b" + loJoin.Groups[3].Value + @"\.(\w+)\s*\(\+\)\s*(=\s*(?:'[^']*'|[\w.$#]+))", m => { laOn.Add(loJoin.Groups[3].Value + "." + m.Groups[1].Value + " " + m.Groups[2].Value); return ""; }, RegexOptions.IgnoreCase);
                lcSql = lcSql.Substring(0, loJoin.Index) + "FROM " + loJoin.Groups[1].Value + " LEFT JOIN " + loJoin.Groups[2].Value + " ON " + string.Join(" AND ", laOn) + " WHERE " + Regex.Replace(lcWhere, @"^\s*AND\s+", "", RegexOptions.IgnoreCase) + lcRest.Substring(lnEnd);
            }
            List<int> laUsed = new List<int>();
            for (int i = 0; i < lcSql.Length; i++)
            {
                char lcChar = lcSql[i];
                if (lcChar == '\'' || lcChar == '"')
                {
                    int lnEnd = lcSql.IndexOf(lcChar, i + 1);
                    lnEnd = lnEnd < 0 ? lcSql.Length - 1 : lnEnd;
                    loSql.Append(lcSql, i, lnEnd - i + 1);
                    i = lnEnd;
                }
                else if (lcChar == ':' && i + 1 < lcSql.Length && (char.IsLetterOrDigit(lcSql[i + 1]) || lcSql[i + 1] == '_') && (i == 0 || lcSql[i - 1] != ':'))
                {
                    int lnEnd = i + 1;
                    while (lnEnd < lcSql.Length && (char.IsLetterOrDigit(lcSql[lnEnd]) || lcSql[lnEnd] == '_' || lcSql[lnEnd] == '$' || lcSql[lnEnd] == '#'))
                    {
                        lnEnd++;
                    }
                    int lnIndex = BindByName ? moParameters.IndexOf(lcSql.Substring(i + 1, lnEnd - i - 1)) : laUsed.Count;
                    if (lnIndex < 0 || lnIndex >= moParameters.Count)
                    {
                        throw new OracleException(1008, "not all variables bound");
                    }
                    if (!BindByName || !laUsed.Contains(lnIndex))
                    {
                        laUsed.Add(lnIndex);
                    }
                    loSql.Append('$').Append(BindByName ? laUsed.IndexOf(lnIndex) + 1 : laUsed.Count);
                    i = lnEnd - 1;
                }
                else
                {
                    loSql.Append(lcChar);
                }
            }
            loCommand.CommandText = AliasSubqueries(loSql.ToString());
            foreach (int lnIndex in laUsed)
            {
                loCommand.Parameters.Add(moParameters[lnIndex].ToNpgsql(tnRow));
            }
            return loCommand;
        }

        // Oracle takes a subquery in FROM without an alias, PostgreSQL 15 does not: one that ends a FROM clause gets an alias
        private static string AliasSubqueries(string tcSql)
        {
            MatchCollection laFroms = Regex.Matches(tcSql, @"\bfrom\s*\(\s*select\b", RegexOptions.IgnoreCase);
            for (int m = laFroms.Count - 1; m >= 0; m--)
            {
                int lnDepth = 0, i = tcSql.IndexOf('(', laFroms[m].Index);
                for (; i < tcSql.Length; i++)
                {
                    if (tcSql[i] == '\'')
                    {
                        i = tcSql.IndexOf('\'', i + 1) < 0 ? tcSql.Length : tcSql.IndexOf('\'', i + 1);
                    }
                    else if ((lnDepth += tcSql[i] == '(' ? 1 : tcSql[i] == ')' ? -1 : 0) == 0)
                    {
                        break;
                    }
                }
                if (i < tcSql.Length && Regex.IsMatch(tcSql.Substring(i + 1), @"^\s*($|\)|where\b|group\b|order\b|union\b|having\b)", RegexOptions.IgnoreCase))
                {
                    tcSql = tcSql.Insert(i + 1, " from_" + m);
                }
            }
            return tcSql;
        }

        public override int ExecuteNonQuery()
        {
            int lnRows = 0;
            try
            {
                for (int i = 0; i < Math.Max(ArrayBindCount, 1); i++)
                {
                    if (CommandType != CommandType.StoredProcedure)
                    {
                        lnRows += ToNpgsql(i).ExecuteNonQuery();
                        continue;
                    }
                    // the procedure hands its INOUT parameters back as one row, in order: they fill the Output parameters
                    using NpgsqlDataReader loReader = ToNpgsql(i).ExecuteReader();
                    OracleParameter[] laOut = moParameters.Cast<OracleParameter>().Where(p => p.Direction != ParameterDirection.Input).ToArray();
                    if (loReader.Read())
                    {
                        for (int j = 0; j < laOut.Length && j < loReader.FieldCount; j++)
                        {
                            laOut[j].Value = loReader.GetValue(j);
                        }
                    }
                    lnRows = -1;
                }
            }
            catch (NpgsqlException loError)
            {
                throw OracleException.From(loError);
            }
            return lnRows;
        }

        public override object ExecuteScalar()
        {
            try
            {
                return ToNpgsql(0).ExecuteScalar();
            }
            catch (NpgsqlException loError)
            {
                throw OracleException.From(loError);
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior tnBehavior)
        {
            try
            {
                return ToNpgsql(0).ExecuteReader(tnBehavior);
            }
            catch (NpgsqlException loError)
            {
                throw OracleException.From(loError);
            }
        }
    }

    public sealed class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter()
        {
        }

        public OracleDataAdapter(OracleCommand toCommand)
        {
            SelectCommand = toCommand;
        }

        public OracleDataAdapter(string tcSql, OracleConnection toConnection)
        {
            SelectCommand = new OracleCommand { CommandText = tcSql, Connection = toConnection };
        }

        public new OracleCommand SelectCommand
        {
            get { return (OracleCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }

        public new int Fill(DataTable toTable)
        {
            try
            {
                return base.Fill(toTable);
            }
            catch (NpgsqlException loError)
            {
                throw OracleException.From(loError);
            }
        }
    }
}

namespace Oracle.ManagedDataAccess.Types
{
    // ODP.NET's Oracle types; src/ names the namespace but none of its types
    internal static class OracleTypes
    {
    }
}
