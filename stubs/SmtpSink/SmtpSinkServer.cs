// Stand-in for the mail server the e-mail notifications go to: a plain SMTP server (no TLS, no AUTH)
// listening on 127.0.0.1 that writes each message it accepts to a folder, one .eml file per message,
// the envelope sender and recipients first (X-Envelope-From / X-Envelope-To), then the message as sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SmtpSink
{
    public class SmtpSinkServer
    {
        private readonly TcpListener _listener;
        private readonly string _folder;
        private int _count;

        public SmtpSinkServer(int port, string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(folder);
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>The port listened on (the one given, or the one chosen when 0 was given).</summary>
        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            _listener.Start();
            var thread = new Thread(AcceptLoop);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var thread = new Thread(() => Serve(client));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                var writer = new StreamWriter(stream, Encoding.ASCII);
                writer.NewLine = "\r\n";
                writer.AutoFlush = true;
                writer.WriteLine("220 localhost SMTP sink ready");

                string from = null;
                var to = new List<string>();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string verb = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    switch (verb)
                    {
                        case "EHLO":
                            // Only 8BITMIME is offered, with no STARTTLS or AUTH, so a client set
                            // to require either cannot send through this sink.
                            writer.WriteLine("250-localhost");
                            writer.WriteLine("250 8BITMIME");
                            break;
                        case "HELO":
                            writer.WriteLine("250 localhost");
                            break;
                        case "MAIL":
                            // Any sender and recipient is taken unchecked, EHLO is not required
                            // first, and an accepted message is only saved to the folder, never
                            // delivered.
                            from = AddressOf(line);
                            to.Clear();
                            writer.WriteLine("250 OK");
                            break;
                        case "RCPT":
                            if (from == null)
                            {
                                writer.WriteLine("503 MAIL first");
                                break;
                            }
                            to.Add(AddressOf(line));
                            writer.WriteLine("250 OK");
                            break;
                        case "DATA":
                            if (to.Count == 0)
                            {
                                writer.WriteLine("503 RCPT first");
                                break;
                            }
                            writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                            var data = new StringBuilder();
                            while ((line = reader.ReadLine()) != null && line != ".")
                            {
                                // Undo the dot-stuffing of lines that begin with a dot.
                                data.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                            }
                            string file = Save(from, to, data.ToString());
                            writer.WriteLine("250 OK queued as " + Path.GetFileName(file));
                            from = null;
                            to.Clear();
                            break;
                        case "RSET":
                            from = null;
                            to.Clear();
                            writer.WriteLine("250 OK");
                            break;
                        case "NOOP":
                            writer.WriteLine("250 OK");
                            break;
                        case "QUIT":
                            writer.WriteLine("221 Bye");
                            return;
                        default:
                            writer.WriteLine("502 Command not implemented");
                            break;
                    }
                }
            }
        }

        private static string AddressOf(string line)
        {
            int colon = line.IndexOf(':');
            string address = colon < 0 ? string.Empty : line.Substring(colon + 1).Trim();
            int space = address.IndexOf(' ');
            if (space > 0)
            {
                address = address.Substring(0, space);
            }
            return address.Trim('<', '>');
        }

        private string Save(string from, List<string> to, string data)
        {
            int number = Interlocked.Increment(ref _count);
            string file = Path.Combine(_folder, string.Format("{0:yyyyMMddHHmmssfff}-{1}.eml", DateTime.UtcNow, number));
            var text = new StringBuilder();
            text.Append("X-Envelope-From: ").Append(from).Append("\r\n");
            text.Append("X-Envelope-To: ").Append(string.Join(", ", to.ToArray())).Append("\r\n");
            text.Append(data);
            // Written under a temporary name first, so a reader never sees half a message.
            File.WriteAllText(file + ".tmp", text.ToString());
            File.Move(file + ".tmp", file);
            return file;
        }
    }
}
