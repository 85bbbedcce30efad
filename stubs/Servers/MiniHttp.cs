// Stand-in servers: the smallest HTTP/1.1 server over TcpListener (optionally TLS with a self-signed certificate made in memory), one request per connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace T2048Servers
{
    public sealed class HttpRequest
    {
        public string Method;
        public string Path;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];

        // The url-encoded form fields of a POST body (WWWForm without binary data).
        public Dictionary<string, string> Form()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in Encoding.UTF8.GetString(Body).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }
    }

    public sealed class HttpResponse
    {
        public int Status = 200;
        public string ContentType = "text/plain; charset=utf-8";
        public byte[] Body = new byte[0];

        public static HttpResponse Text(string text, string contentType = "application/json; charset=utf-8")
        {
            return new HttpResponse { ContentType = contentType, Body = Encoding.UTF8.GetBytes(text) };
        }

        public static HttpResponse NotFound()
        {
            return new HttpResponse { Status = 404, Body = Encoding.UTF8.GetBytes("not found") };
        }
    }

    public sealed class MiniHttpServer
    {
        private readonly TcpListener m_Listener;
        private readonly Func<HttpRequest, HttpResponse> m_Handler;
        private readonly X509Certificate2 m_Certificate;
        private readonly string m_Name;

        public MiniHttpServer(string name, int port, bool https, Func<HttpRequest, HttpResponse> handler)
        {
            m_Name = name;
            m_Listener = new TcpListener(IPAddress.Loopback, port);
            m_Handler = handler;
            m_Certificate = https ? MakeCertificate() : null;
        }

        public int Port
        {
            get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; }
        }

        public string Scheme
        {
            get { return m_Certificate != null ? "https" : "http"; }
        }

        public void Start(CancellationToken stop)
        {
            m_Listener.Start();
            stop.Register(() => m_Listener.Stop());
            Task.Run(async () =>
            {
                while (!stop.IsCancellationRequested)
                {
                    TcpClient client;
                    try
                    {
                        client = await m_Listener.AcceptTcpClientAsync(stop);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    _ = Task.Run(() => Serve(client));
                }
            });
        }

        private static X509Certificate2 MakeCertificate()
        {
            using (RSA rsa = RSA.Create(2048))
            {
                CertificateRequest request = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                SubjectAlternativeNameBuilder san = new SubjectAlternativeNameBuilder();
                san.AddIpAddress(IPAddress.Loopback);
                san.AddDnsName("localhost");
                request.CertificateExtensions.Add(san.Build());
                using (X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1)))
                {
                    return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
                }
            }
        }

        /// <summary>
        /// Each connection carries exactly one request and one response and is then closed, with
        /// Connection: close sent back, whereas an HTTP/1.1 connection otherwise stays open for
        /// further requests.
        /// </summary>
        private async Task Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    Stream stream = client.GetStream();
                    if (m_Certificate != null)
                    {
                        SslStream ssl = new SslStream(stream, false);
                        await ssl.AuthenticateAsServerAsync(m_Certificate, false, SslProtocols.None, false);
                        stream = ssl;
                    }
                    HttpRequest request = await ReadRequest(stream);
                    if (request == null)
                    {
                        return;
                    }
                    HttpResponse response = m_Handler(request) ?? HttpResponse.NotFound();
                    Console.WriteLine("[" + m_Name + "] " + request.Method + " " + request.Path + " -> " + response.Status);
                    // Every status other than 200 gets the reason phrase Not Found, whereas
                    // HTTP/1.1 gives each status its own phrase, such as Internal Server Error for
                    // 500.
                    string head = "HTTP/1.1 " + response.Status + " " + (response.Status == 200 ? "OK" : "Not Found") + "\r\n" +
                                  "Content-Type: " + response.ContentType + "\r\n" +
                                  "Content-Length: " + response.Body.Length + "\r\n" +
                                  "Connection: close\r\n\r\n";
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    await stream.WriteAsync(headBytes, 0, headBytes.Length);
                    await stream.WriteAsync(response.Body, 0, response.Body.Length);
                    await stream.FlushAsync();
                }
                catch (Exception e)
                {
                    Console.WriteLine("[" + m_Name + "] " + e.GetType().Name + ": " + e.Message);
                }
            }
        }

        private static async Task<HttpRequest> ReadRequest(Stream stream)
        {
            MemoryStream buffer = new MemoryStream();
            byte[] chunk = new byte[8192];
            int headerEnd = -1;
            while (headerEnd < 0)
            {
                int n = await stream.ReadAsync(chunk, 0, chunk.Length);
                if (n <= 0)
                {
                    return null;
                }
                buffer.Write(chunk, 0, n);
                headerEnd = IndexOfHeaderEnd(buffer.GetBuffer(), (int)buffer.Length);
            }
            byte[] all = buffer.ToArray();
            string[] lines = Encoding.ASCII.GetString(all, 0, headerEnd).Split("\r\n");
            string[] first = lines[0].Split(' ');
            HttpRequest request = new HttpRequest { Method = first[0], Path = first.Length > 1 ? first[1] : "/" };
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0)
                {
                    request.Headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
                }
            }
            string lengthText;
            // Only a body sized by Content-Length is read. A chunked Transfer-Encoding body, which
            // HTTP/1.1 allows, is not decoded, so the request gets just the raw bytes that arrived
            // in the same reads as the header.
            int length = request.Headers.TryGetValue("Content-Length", out lengthText) ? int.Parse(lengthText) : 0;
            MemoryStream body = new MemoryStream();
            body.Write(all, headerEnd + 4, all.Length - headerEnd - 4);
            while (body.Length < length)
            {
                int n = await stream.ReadAsync(chunk, 0, chunk.Length);
                if (n <= 0)
                {
                    break;
                }
                body.Write(chunk, 0, n);
            }
            request.Body = body.ToArray();
            return request;
        }

        private static int IndexOfHeaderEnd(byte[] data, int count)
        {
            for (int i = 0; i + 3 < count; i++)
            {
                if (data[i] == '\r' && data[i + 1] == '\n' && data[i + 2] == '\r' && data[i + 3] == '\n')
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
