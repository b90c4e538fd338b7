using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Web.Tests
{
    /// <summary>
    /// A browser without script: GETs a page, reads its form (hidden fields such as __VIEWSTATE,
    /// __VIEWSTATEGENERATOR, __EVENTVALIDATION, and the inputs) and posts it back with field
    /// values and a button. Cookies (the session) are kept. The base URL comes from SITE_URL.
    /// </summary>
    public sealed class Site : IDisposable
    {
        public static string BaseUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable("SITE_URL");
                return string.IsNullOrWhiteSpace(url) ? "http://127.0.0.1:8080" : url.TrimEnd('/');
            }
        }

        private readonly HttpClient client;
        public CookieContainer Cookies { get; } = new CookieContainer();

        /// <param name="followRedirects">false: a 302 comes back as it is (Location in Page.Location).</param>
        public Site(bool followRedirects = true)
        {
            HttpClientHandler handler = new HttpClientHandler
            {
                CookieContainer = Cookies,
                UseCookies = true,
                AllowAutoRedirect = followRedirects
            };
            client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(180) };
            // A desktop browser: the login page sends mobile agents to /m/.
            client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent",
                "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36");
        }

        /// <summary>A header sent with every later request (e.g. a proxy's Via).</summary>
        public void Header(string name, string value)
        {
            client.DefaultRequestHeaders.TryAddWithoutValidation(name, value);
        }

        public Uri Url(string path)
        {
            return new Uri(new Uri(BaseUrl + "/"), path.TrimStart('/'));
        }

        public Page Get(string path)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, Url(path)));
        }

        /// <summary>Posts the page's form back: its fields, then <paramref name="values"/>, then the button's own fields.</summary>
        public Page Post(Page page, IDictionary<string, string> values, IDictionary<string, string> button)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>(page.Fields);
            if (values != null)
            {
                foreach (KeyValuePair<string, string> v in values) fields[v.Key] = v.Value;
            }
            if (button != null)
            {
                foreach (KeyValuePair<string, string> v in button) fields[v.Key] = v.Value;
            }
            Uri action = page.Action == null ? page.Url : new Uri(page.Url, WebUtility.HtmlDecode(page.Action));
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, action)
            {
                Content = new FormUrlEncodedContent(fields)
            };
            return Send(request);
        }

        /// <summary>An asp:Button: name=value.</summary>
        public Page Click(Page page, string button, IDictionary<string, string> values = null)
        {
            string value;
            page.Buttons.TryGetValue(button, out value);
            return Post(page, values, new Dictionary<string, string> { { button, value ?? button } });
        }

        /// <summary>An asp:ImageButton: name.x / name.y.</summary>
        public Page ClickImage(Page page, string button, IDictionary<string, string> values = null)
        {
            return Post(page, values, new Dictionary<string, string> { { button + ".x", "1" }, { button + ".y", "1" } });
        }

        /// <summary>An asp:LinkButton (or any __doPostBack): __EVENTTARGET / __EVENTARGUMENT.</summary>
        public Page ClickLink(Page page, string eventTarget, IDictionary<string, string> values = null, string argument = "")
        {
            return Post(page, values, new Dictionary<string, string> { { "__EVENTTARGET", eventTarget }, { "__EVENTARGUMENT", argument } });
        }

        /// <summary>
        /// Posts the page's form as multipart/form-data (a form with an asp:FileUpload): its fields,
        /// then <paramref name="values"/>, the button, and one file.
        /// </summary>
        public Page Upload(Page page, string button, string fileField, string fileName, byte[] file, IDictionary<string, string> values = null)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>(page.Fields);
            if (values != null)
            {
                foreach (KeyValuePair<string, string> v in values) fields[v.Key] = v.Value;
            }
            string buttonValue;
            page.Buttons.TryGetValue(button, out buttonValue);
            fields[button] = buttonValue ?? button;
            MultipartFormDataContent content = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> f in fields)
            {
                ByteArrayContent part = new ByteArrayContent(Encoding.UTF8.GetBytes(f.Value ?? string.Empty));
                part.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "\"" + f.Key + "\"" };
                content.Add(part);
            }
            ByteArrayContent filePart = new ByteArrayContent(file);
            filePart.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
            {
                Name = "\"" + fileField + "\"",
                FileName = "\"" + fileName + "\""
            };
            filePart.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            content.Add(filePart);
            Uri action = page.Action == null ? page.Url : new Uri(page.Url, WebUtility.HtmlDecode(page.Action));
            return Send(new HttpRequestMessage(HttpMethod.Post, action) { Content = content });
        }

        private Page Send(HttpRequestMessage request)
        {
            using (request)
            using (HttpResponseMessage response = client.SendAsync(request).GetAwaiter().GetResult())
            {
                byte[] body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                return new Page(response.RequestMessage.RequestUri, response.StatusCode,
                    Encoding.UTF8.GetString(body), response.Headers.Location);
            }
        }

        public void Dispose()
        {
            client.Dispose();
        }

        /// <summary>The MD5 the login forms' script puts in the password box (upper-case hex).</summary>
        public static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
            }
        }

        /// <summary>
        /// The password box's value as js/login.js posts it: md5|length|strength|f1|f2|f3|f4
        /// (strength = kinds of character held, 1-4; f1..f4 t/f = passes: no login name, not one
        /// character repeated, not a plain run, not a common password).
        /// </summary>
        public static string LoginPassword(string password, string user = "")
        {
            int strength = new[]
            {
                password.Any(c => c >= 'A' && c <= 'Z'), password.Any(c => c >= 'a' && c <= 'z'),
                password.Any(c => c >= '0' && c <= '9'), password.Any(c => !((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9')))
            }.Count(b => b);
            string low = password.ToLowerInvariant();
            bool hasUser = user != null && user.Length > 1 && low.Contains(user.ToLowerInvariant());
            bool repeated = password.Length > 0 && password.All(c => c == password[0]);
            bool run = false;
            if (low.Length >= 3)
            {
                int step = low[1] - low[0];
                run = (step == 1 || step == -1) && Enumerable.Range(2, low.Length - 2).All(i => low[i] - low[i - 1] == step);
            }
            bool common = new[] { "password", "passw0rd", "p@ssw0rd", "qwerty", "qwertyui", "asdfghjk", "1q2w3e4r",
                "abc123", "admin", "admin123", "admin888", "iloveyou", "11111111", "88888888" }.Contains(low);
            return string.Join("|", Md5(password), password.Length.ToString(), strength.ToString(),
                hasUser ? "f" : "t", repeated ? "f" : "t", run ? "f" : "t", common ? "f" : "t");
        }
    }

    /// <summary>A page as the server sent it, with its form read.</summary>
    public sealed class Page
    {
        public Uri Url { get; }
        public HttpStatusCode Status { get; }
        public string Html { get; }
        public Uri Location { get; }
        public string Action { get; }
        /// <summary>What a browser would post: hidden, text, password, checked boxes, selected options, textareas.</summary>
        public Dictionary<string, string> Fields { get; } = new Dictionary<string, string>();
        /// <summary>Submit buttons (name → value); posted only when clicked.</summary>
        public Dictionary<string, string> Buttons { get; } = new Dictionary<string, string>();
        /// <summary>Image buttons (names); posted only when clicked.</summary>
        public List<string> ImageButtons { get; } = new List<string>();

        private static readonly Regex FormTag = new Regex(@"<form\b[^>]*>", RegexOptions.IgnoreCase);
        private static readonly Regex InputTag = new Regex(@"<input\b[^>]*>", RegexOptions.IgnoreCase);
        private static readonly Regex SelectTag = new Regex(@"<select\b([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex OptionTag = new Regex(@"<option\b([^>]*)>(.*?)</option>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex TextareaTag = new Regex(@"<textarea\b([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Attr = new Regex(@"([\w:.-]+)\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.Singleline);
        private static readonly Regex Flag = new Regex(@"\s(checked|selected|disabled)(?=[\s/>=])", RegexOptions.IgnoreCase);

        public Page(Uri url, HttpStatusCode status, string html, Uri location)
        {
            Url = url;
            Status = status;
            Html = html ?? string.Empty;
            Location = location;
            Match form = FormTag.Match(Html);
            if (form.Success)
            {
                Action = Attributes(form.Value).TryGetValue("action", out string a) ? a : null;
            }
            ReadForm();
        }

        /// <summary>An ASP.NET error page ("Server Error in '/' Application", a yellow screen).</summary>
        public bool IsServerError
        {
            get
            {
                return (int)Status >= 500 || Html.Contains("Server Error in") || Html.Contains("<title>Error") ||
                       Html.Contains("Runtime Error");
            }
        }

        /// <summary>The text of the alert('…') the page queues, if any.</summary>
        public IEnumerable<string> Alerts
        {
            get
            {
                foreach (Match m in Regex.Matches(Html, @"alert\('((?:[^'\\]|\\.)*)'"))
                {
                    yield return m.Groups[1].Value;
                }
            }
        }

        /// <summary>Whether a required-field validator guards <paramref name="control"/>: the browser does not post the form with it empty.</summary>
        public bool Requires(string control)
        {
            foreach (Match m in Regex.Matches(Html, @"(\w+)\.controltovalidate = ""([^""]*)"";"))
            {
                if (m.Groups[2].Value == control && Html.Contains(m.Groups[1].Value + ".evaluationfunction = \"RequiredFieldValidatorEvaluateIsValid\";")) return true;
            }
            return false;
        }

        public string Field(string name)
        {
            return Fields.TryGetValue(name, out string v) ? v : null;
        }

        private static Dictionary<string, string> Attributes(string tag)
        {
            Dictionary<string, string> attrs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match m in Attr.Matches(tag))
            {
                string value = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value;
                attrs[m.Groups[1].Value] = WebUtility.HtmlDecode(value);
            }
            return attrs;
        }

        private static bool Has(string tag, string flag)
        {
            return Flag.Matches(tag).Cast<Match>().Any(m => string.Equals(m.Groups[1].Value, flag, StringComparison.OrdinalIgnoreCase));
        }

        private void ReadForm()
        {
            foreach (Match m in InputTag.Matches(Html))
            {
                Dictionary<string, string> a = Attributes(m.Value);
                if (!a.TryGetValue("name", out string name) || Has(m.Value, "disabled")) continue;
                string type = a.TryGetValue("type", out string t) ? t.ToLowerInvariant() : "text";
                string value = a.TryGetValue("value", out string v) ? v : string.Empty;
                switch (type)
                {
                    case "submit":
                    case "button":
                        Buttons[name] = value;
                        break;
                    case "image":
                        ImageButtons.Add(name);
                        break;
                    case "checkbox":
                    case "radio":
                        if (Has(m.Value, "checked")) Fields[name] = a.ContainsKey("value") ? value : "on";
                        break;
                    case "file":
                        break;
                    default:
                        Fields[name] = value;
                        break;
                }
            }
            foreach (Match m in SelectTag.Matches(Html))
            {
                Dictionary<string, string> a = Attributes("<select " + m.Groups[1].Value + ">");
                if (!a.TryGetValue("name", out string name)) continue;
                string first = null, chosen = null;
                foreach (Match o in OptionTag.Matches(m.Groups[2].Value))
                {
                    Dictionary<string, string> oa = Attributes("<option " + o.Groups[1].Value + ">");
                    string value = oa.TryGetValue("value", out string v) ? v : WebUtility.HtmlDecode(o.Groups[2].Value.Trim());
                    if (first == null) first = value;
                    if (Has("<option " + o.Groups[1].Value + ">", "selected")) chosen = value;
                }
                if (chosen != null || first != null) Fields[name] = chosen ?? first;
            }
            foreach (Match m in TextareaTag.Matches(Html))
            {
                Dictionary<string, string> a = Attributes("<textarea " + m.Groups[1].Value + ">");
                if (a.TryGetValue("name", out string name)) Fields[name] = WebUtility.HtmlDecode(m.Groups[2].Value);
            }
            // A postback names its own target; these are always posted (empty if absent).
            if (!Fields.ContainsKey("__EVENTTARGET")) Fields["__EVENTTARGET"] = string.Empty;
            if (!Fields.ContainsKey("__EVENTARGUMENT")) Fields["__EVENTARGUMENT"] = string.Empty;
        }
    }
}
