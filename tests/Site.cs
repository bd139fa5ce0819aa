using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using umbraco.DataLayer;

namespace TH.FolderPicker.Tests
{
    /// <summary>
    /// Serves the example site with the README's start command on a free loopback port, since the
    /// tree maps paths only inside a request that ASP.NET itself hosts.
    /// </summary>
    public sealed class Site : IDisposable
    {
        public static readonly string Folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../example"));
        private static readonly string DatabaseFile = Path.Combine(Folder, "App_Data/host.db");
        private readonly HashSet<string> folders = new HashSet<string>();
        private readonly Process process;
        private readonly string address;

        public Site()
        {
            // A new database each run, so a value left by an earlier run can't pass for a saved one.
            File.Delete(DatabaseFile);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            this.address = "http://127.0.0.1:" + port + "/";
            this.process = Process.Start(new ProcessStartInfo("bash", Path.Combine(Folder, "../start") + " " + port) { UseShellExecute = false });
            for (var i = 0; ; i++)
            {
                try
                {
                    this.Get("Settings.aspx");
                    break;
                }
                catch (WebException) when (i < 180)
                {
                    Thread.Sleep(1000);
                }
            }
            // Opened once the site answers, since the start command makes App_Data.
            this.Database = new SqliteHelper(new ConnectionStringSettings("host", "Data Source=" + DatabaseFile, "Mono.Data.Sqlite"));
        }

        public ISqlHelper Database { get; private set; }

        public void MakeFolder(string path)
        {
            Directory.CreateDirectory(Path.Combine(Folder, path));
            this.folders.Add(Path.Combine(Folder, path.Split('/')[0]));
        }

        public Page Get(string page)
        {
            return new Page(this.address + page, new WebClient().DownloadString(this.address + page));
        }

        public void Dispose()
        {
            // A plain kill, not Process.Kill, so that the start command stops its servers too.
            Process.Start("kill", this.process.Id.ToString()).WaitForExit();
            foreach (var folder in this.folders)
                Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// A page as a browser holds it, posted back the way its links and buttons post it.
    /// </summary>
    public sealed class Page
    {
        private readonly string url;

        public Page(string url, string html)
        {
            this.url = url;
            this.Html = html;
        }

        public string Html { get; private set; }

        public string Label(string caption)
        {
            return Regex.Match(this.Html, Regex.Escape(caption) + " <span>(.*?)</span>").Groups[1].Value;
        }

        public Page Select(string folder)
        {
            var argument = Regex.Match(this.Html, "__doPostBack\\(&#39;fpTreeview&#39;,&#39;([^&]+)&#39;\\)\">" + folder + "</a>").Groups[1].Value;
            return this.Post("__EVENTTARGET", "fpTreeview", "__EVENTARGUMENT", argument);
        }

        public Page Expand(string folder)
        {
            // The client script only adds the node's index to ExpandStates; the server sees it on
            // the next postback.
            var index = Regex.Match(this.Html, "id=\"fpTreeview_([0-9_]+)_txt\"[^>]*>" + folder + "</a>").Groups[1].Value;
            return this.Post("fpTreeview_ExpandStates", this.Field("fpTreeview_ExpandStates") + index + "|");
        }

        public Page Save()
        {
            return this.Post("save", "Save");
        }

        private string Field(string name)
        {
            return HttpUtility.HtmlDecode(Regex.Match(this.Html, "name=\"" + name + "\" id=\"[^\"]*\" value=\"([^\"]*)\"").Groups[1].Value);
        }

        private Page Post(params string[] fields)
        {
            var form = new NameValueCollection();
            foreach (Match hidden in Regex.Matches(this.Html, "<input type=\"hidden\" name=\"([^\"]*)\""))
                form[hidden.Groups[1].Value] = this.Field(hidden.Groups[1].Value);
            for (var i = 0; i < fields.Length; i += 2)
                form[fields[i]] = fields[i + 1];
            return new Page(this.url, Encoding.UTF8.GetString(new WebClient().UploadValues(this.url, form)));
        }
    }
}
