// Stand-in for SQL Server, a database server that can't be had here: a small TDS server on 127.0.0.1
// that Mono's System.Data.SqlClient connects to without encryption. Each login opens the PostgreSQL
// database of the login's name with the login's user and password (Npgsql), and every SQL batch and
// RPC (sp_executesql, or a procedure by name: the dbo function of that name, by named arguments) runs
// there: result sets with their column types, row counts, output parameters, the transactions the
// client begins, commits or rolls back, PostgreSQL's errors as SQL Server errors. Every answer comes
// from PostgreSQL; only the SQL Server dialect the callers send is translated (Translator).
// Start: mono SqlServer.exe [port [postgresql-host:port]]   (defaults 1433 and 127.0.0.1:5432)
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // as the data layer's Npgsql: DateTime parameters are timestamp, timestamptz reads as local time
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
            int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
            string[] pg = (args.Length > 1 ? args[1] : "127.0.0.1:5432").Split(':');
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1:{0}, PostgreSQL at {1}:{2}", port, pg[0], pg[1]);
            while (true)
            {
                var session = new Session(listener.AcceptTcpClient(), pg[0], int.Parse(pg[1]));
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }
}
