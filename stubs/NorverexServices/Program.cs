// Stand-in of the partner's two SOAP services (event service and access-control service), written
// from the back office's proxies: an HttpListener on this machine that answers the same rpc/encoded
// SOAP. Start: NorverexServices.exe PORT LOGIN PASSWORD SALES_FILE
//   event service:          http://localhost:PORT/wssoap/SOAPDENorverexEvent
//   access-control service: http://localhost:PORT/wssoap/SOAPDACnorverexAccessControl
// It checks the login and password it is started with, keeps in memory what it is sent and takes
// the sales (tickets, users, cancellations) from SALES_FILE (format in Sales.cs).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace NorverexServices
{
    public class NorverexServer : IDisposable
    {
        public const string EventPath = "/wssoap/SOAPDENorverexEvent";
        public const string AccessControlPath = "/wssoap/SOAPDACnorverexAccessControl";

        readonly HttpListener listener = new HttpListener();
        readonly Partner partner;
        readonly Thread thread;

        public NorverexServer(int port, string login, string password, string salesFile)
        {
            partner = new Partner(login, password, salesFile);
            listener.Prefixes.Add(string.Format("http://localhost:{0}/wssoap/", port));
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/wssoap/", port));
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "NorverexServices" };
            thread.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); }
                catch (Exception) { return; }
                string answer;
                int status = 200;
                try
                {
                    string method, body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    Node args = Soap.ReadCall(body, out method);
                    string path = c.Request.Url.AbsolutePath.TrimEnd('/');
                    object result;
                    lock (partner)
                    {
                        if (path.EndsWith(EventPath)) result = partner.CallEvent(method, args);
                        else if (path.EndsWith(AccessControlPath)) result = partner.CallAccessControl(method, args);
                        else throw new SoapFault("Service inconnu : " + path);
                    }
                    answer = Soap.Response(method, result);
                }
                catch (Exception ex)
                {
                    status = 500;
                    answer = Soap.Fault(ex is SoapFault ? ex.Message : ex.ToString());
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                c.Response.StatusCode = status;
                c.Response.ContentType = "text/xml; charset=utf-8";
                c.Response.ContentLength64 = bytes.Length;
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: NorverexServices.exe PORT LOGIN PASSWORD SALES_FILE");
                return 2;
            }
            using (new NorverexServer(int.Parse(args[0]), args[1], args[2], args[3]))
            {
                Console.WriteLine("Norverex stand-in on http://localhost:{0}{1} and {2}", args[0], EventPath, AccessControlPath);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
