// Stand-in for the hypervisor host agent (a device that can't be had here): a plain XML-RPC server
// over HTTP on the port, by whichever name of this machine it is addressed (127.0.0.1, localhost, a name
// of /etc/hosts), that answers the verbs the broker calls (IVdsServer, IIrsServer) from the
// state it keeps in memory (HostState). Usage: mono HostAgent.exe [port] [management-bridge]  (port
// default 54321, the port a new host record gets; the bridge, e.g. the manager's default network, on eth0).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using CookComputing.XmlRpc;

namespace HostAgent
{
    public static class Program
    {
        public const int DefaultPort = 54321;

        public static int Main(string[] args)
        {
            int port = DefaultPort;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: HostAgent.exe [port] [management-bridge]");
                return 2;
            }
            HttpListener listener = new HttpListener();
            // any host name: a second host of the manager needs a name of its own for this machine
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            HostState state = new HostState(args.Length > 1 ? args[1] : null);
            Console.WriteLine("HostAgent listening on port " + port);
            Console.Out.Flush();
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(state, context));
            }
            return 0;
        }

        private static void Serve(HostState state, HttpListenerContext context)
        {
            string reply;
            try
            {
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                string method;
                object[] prms = XmlRpcSerializer.ParseRequest(body, out method);
                reply = XmlRpcSerializer.SerializeResponse(state.Dispatch(method, prms));
            }
            catch (FaultException fe)
            {
                reply = XmlRpcSerializer.SerializeFault(fe.Code, fe.Message);
            }
            catch (Exception ex)
            {
                reply = XmlRpcSerializer.SerializeFault(1, ex.GetType().Name + ": " + ex.Message);
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "text/xml";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.OutputStream.Close();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("HostAgent: reply failed: " + ex.Message);
            }
        }
    }

    /// <summary>A call the agent can't parse (unknown verb, wrong arguments): sent as an XML-RPC fault.</summary>
    public class FaultException : Exception
    {
        public FaultException(int code, string message) : base(message)
        {
            Code = code;
        }

        public int Code { get; private set; }
    }
}
