// Stand-in mail server, started as: mono SmtpSink.exe <port> <folder>
// Listens on 127.0.0.1:<port> and writes every message it receives to <folder> (see SmtpSinkServer).
using System;
using System.Threading;

namespace SmtpSink
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: SmtpSink.exe <port> <folder>");
                return 2;
            }
            var server = new SmtpSinkServer(int.Parse(args[0]), args[1]);
            server.Start();
            Console.WriteLine("SMTP sink on 127.0.0.1:{0}, messages in {1}", server.Port, args[1]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
