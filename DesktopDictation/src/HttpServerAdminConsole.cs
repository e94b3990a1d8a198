/*
 * Runs a small HTTP server on localhost. Listen starts an HttpListener under a lock, plus a
 * background thread that answers requests one at a time. Each request's query string goes to
 * AdminConsoleHttpRequest. The reply is plain text: "OK", or status 500 with the exception message
 * if a handler throws. EnsureServerIsStopped closes the listener, which ends the serving thread's
 * wait. The lock keeps at most one listener at a time.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Threading;

namespace DesktopDictation
{
    /// <summary>
    /// Lets an administration console on this machine ask the program, over HTTP on localhost,
    /// to open a speaker's settings: each request's query is passed on to AdminConsoleHttpRequest.
    /// </summary>
    public class HttpServerAdminConsole
    {
        /// <summary>
        /// The parameters are the parsed query string; handlers run on the server thread, not the
        /// UI thread.
        /// </summary>
        public delegate void AdminConsoleHttpRequestHandler(NameValueCollection parameters);

        public event AdminConsoleHttpRequestHandler AdminConsoleHttpRequest;

        private readonly object listenerLock_ = new object();
        private HttpListener listener_;

        /// <summary>
        /// Starts answering on the port, unless it already listens.
        /// </summary>
        public void Listen(int port)
        {
            lock (listenerLock_)
            {
                if (listener_ != null)
                {
                    return;
                }
                listener_ = new HttpListener();
                listener_.Prefixes.Add("http://localhost:" + port + "/");
                listener_.Start();
                Logging.writeLine("HttpServerAdminConsole::Listen port=" + port);
                // The thread gets its own reference, so nulling the field when stopping does not
                // change the listener it serves.
                HttpListener listener = listener_;
                // As a background thread it does not keep the process running at exit.
                new Thread(ExceptionSafeDelegates.CreateThreadStart(() => Serve(listener))) { Name = "AdminConsole", IsBackground = true }.Start();
            }
        }

        public void EnsureServerIsStopped()
        {
            lock (listenerLock_)
            {
                if (listener_ != null)
                {
                    // Closing the listener makes a GetContext that is waiting throw, which ends
                    // Serve.
                    listener_.Close();
                    listener_ = null;
                    Logging.writeLine("HttpServerAdminConsole stopped");
                }
            }
        }

        private void Serve(HttpListener listener)
        {
            // IsListening turns false after Close, ending the loop between requests.
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // Any failure to get a request, including the one caused by Close, ends
                    // serving for good.
                    return;
                }
                // Disposing the response sends it and closes the connection, whether or not the
                // handler failed.
                using (HttpListenerResponse response = context.Response)
                {
                    Logging.writeLine("HttpServerAdminConsole request " + context.Request.Url.Query);
                    string answer = "OK";
                    try
                    {
                        AdminConsoleHttpRequestHandler handler = AdminConsoleHttpRequest;
                        if (handler != null)
                        {
                            handler(context.Request.QueryString);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.writeLine("HttpServerAdminConsole request failed", ex);
                        response.StatusCode = 500;
                        answer = ex.Message;
                    }
                    // The answer is sent as UTF-8 bytes.
                    byte[] body = Encoding.UTF8.GetBytes(answer);
                    response.ContentType = "text/plain";
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
        }
    }
}
