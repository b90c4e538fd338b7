// Stand-in for the mail server: a small SMTP sink on 127.0.0.1 that accepts every message
// (EHLO/HELO, AUTH PLAIN/LOGIN with any account, MAIL FROM, RCPT TO, DATA, RSET, NOOP, QUIT) and
// writes each one, as received, to <folder>/<time>-<n>.eml, with the envelope in two leading
// X-Sink-* header lines. Nothing is relayed.
// Usage: SmtpSink.exe [port (2525)] [folder (<temp>/smtp-sink)]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SmtpSink
{
    internal static class Program
    {
        // ISO-8859-1 maps every byte to one char and back, so the message is kept byte for byte.
        private static readonly Encoding Raw = Encoding.GetEncoding("ISO-8859-1");
        private static string folder;
        private static int counter;

        private static int Main(string[] args)
        {
            int port = 2525;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: SmtpSink.exe [port] [folder]");
                return 2;
            }
            folder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "smtp-sink");
            Directory.CreateDirectory(folder);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SMTP sink on 127.0.0.1:" + port + ", messages go to " + Path.GetFullPath(folder));
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(() => Serve(client)) { IsBackground = true };
                thread.Start();
            }
        }

        private static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                using (StreamReader reader = new StreamReader(stream, Raw, false))
                using (StreamWriter writer = new StreamWriter(stream, Raw) { NewLine = "\r\n", AutoFlush = true })
                {
                    string from = null;
                    List<string> to = new List<string>();
                    writer.WriteLine("220 localhost SMTP sink ready");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string verb = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                        switch (verb)
                        {
                            case "EHLO":
                                writer.WriteLine("250-localhost");
                                writer.WriteLine("250-8BITMIME");
                                writer.WriteLine("250 AUTH PLAIN LOGIN");
                                break;
                            case "HELO":
                                writer.WriteLine("250 localhost");
                                break;
                            case "AUTH":
                                string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                string mechanism = parts.Length > 1 ? parts[1].ToUpperInvariant() : "";
                                if (mechanism == "LOGIN")
                                {
                                    if (parts.Length < 3)
                                    {
                                        writer.WriteLine("334 VXNlcm5hbWU6");
                                        reader.ReadLine();
                                    }
                                    writer.WriteLine("334 UGFzc3dvcmQ6");
                                    reader.ReadLine();
                                }
                                else if (mechanism == "PLAIN")
                                {
                                    if (parts.Length < 3)
                                    {
                                        writer.WriteLine("334 ");
                                        reader.ReadLine();
                                    }
                                }
                                else
                                {
                                    writer.WriteLine("504 unsupported mechanism");
                                    break;
                                }
                                writer.WriteLine("235 accepted");
                                break;
                            case "MAIL":
                                from = Argument(line);
                                to.Clear();
                                writer.WriteLine("250 OK");
                                break;
                            case "RCPT":
                                if (from == null)
                                {
                                    writer.WriteLine("503 MAIL first");
                                    break;
                                }
                                to.Add(Argument(line));
                                writer.WriteLine("250 OK");
                                break;
                            case "DATA":
                                if (from == null || to.Count == 0)
                                {
                                    writer.WriteLine("503 RCPT first");
                                    break;
                                }
                                writer.WriteLine("354 end with <CRLF>.<CRLF>");
                                StringBuilder message = new StringBuilder();
                                while ((line = reader.ReadLine()) != null && line != ".")
                                {
                                    message.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                                }
                                if (line == null)
                                {
                                    return;
                                }
                                Save(from, to, message.ToString());
                                from = null;
                                to.Clear();
                                writer.WriteLine("250 OK queued");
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
                                writer.WriteLine("221 bye");
                                return;
                            default:
                                writer.WriteLine("502 command not implemented");
                                break;
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
        }

        // The address after "MAIL FROM:" / "RCPT TO:".
        private static string Argument(string line)
        {
            int colon = line.IndexOf(':');
            return colon < 0 ? "" : line.Substring(colon + 1).Trim();
        }

        private static void Save(string from, List<string> to, string message)
        {
            int n = Interlocked.Increment(ref counter);
            string name = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + n + ".eml";
            string temp = Path.Combine(folder, name + ".part");
            File.WriteAllText(temp, "X-Sink-Mail-From: " + from + "\r\nX-Sink-Rcpt-To: " + string.Join(", ", to) + "\r\n" + message, Raw);
            File.Move(temp, Path.Combine(folder, name));
            Console.WriteLine("message " + n + " from " + from + " to " + string.Join(", ", to));
        }
    }
}
