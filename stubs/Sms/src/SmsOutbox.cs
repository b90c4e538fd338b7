// Stand-in for the SMS providers: nothing is sent. Each message is appended as one line to
// sms-outbox.log in the folder named by the environment variable SMS_OUTBOX (or the temp folder
// when it is unset): time, provider, account, mobile, template, sign, parameters ('|'-joined),
// separated by tabs.
using System;
using System.IO;
using System.Text;

namespace qcloudsms_csharp
{
    /// <summary>Writes the messages the stand-in clients are given.</summary>
    public static class SmsOutbox
    {
        private static readonly object Gate = new object();

        /// <summary>The file the messages go to.</summary>
        public static string FilePath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("SMS_OUTBOX");
                if (string.IsNullOrWhiteSpace(folder))
                {
                    folder = Path.GetTempPath();
                }
                return Path.Combine(folder, "sms-outbox.log");
            }
        }

        /// <summary>Appends one message.</summary>
        public static void Record(string provider, string account, string mobile, string template, string sign, string[] parameters)
        {
            string line = string.Join("\t", new[]
            {
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Clean(provider), Clean(account), Clean(mobile), Clean(template), Clean(sign),
                Clean(string.Join("|", parameters ?? new string[0]))
            });
            lock (Gate)
            {
                string path = FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.AppendAllText(path, line + Environment.NewLine, new UTF8Encoding(false));
            }
        }

        private static string Clean(string s)
        {
            return (s ?? string.Empty).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }
    }
}
