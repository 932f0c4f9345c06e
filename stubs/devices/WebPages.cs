// Stand-in for the hardware: the datalogger's own web server, as SolarAccess reads it for a datalogger
// reached by IP (frmMain: reauth.html and xml/treeview.xml, frmInverterCompare: comparedata.xml,
// frmToolsDatalogger: the pages the tree's nodes link to).
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace Torvavel.DeviceStandIn
{
	/// <summary>
	/// HTTP on the plant's address (127.0.0.1, port 80 unless --http-port says otherwise):
	///   /reauth.html                                    200 without a user password, else 401
	///   /cgi-bin/coutFile.cgi?fileName=/tmp/comparedata.xml
	///                                                   basic authentication "user" and the user
	///                                                   password (any, without one): the inverters'
	///                                                   present AC power
	///   /xml/treeview.xml                               the datalogger's settings pages (Nodes)
	///   the links of Nodes                              a plain page each
	/// </summary>
	public class WebPages
	{
		/// <summary>id, parent id (5: top level), link, English and German text of each page.</summary>
		private static readonly string[][] Nodes =
		{
			new[] { "10", "5", "settings/001-a.html", "General", "Allgemein" },
			new[] { "11", "10", "settings/005-1-b.html", "Date and time", "Datum und Uhrzeit" },
			new[] { "12", "10", "settings/003-a.html", "Network", "Netzwerk" },
			new[] { "20", "5", "settings/010-a.html", "Service", "Service" },
			new[] { "21", "20", "settings/011-a.html", "Firmware", "Firmware" },
		};

		private readonly Plant plant;
		private readonly HttpListener listener = new HttpListener();

		public WebPages(Plant plant)
		{
			this.plant = plant;
		}

		public void Start(int port)
		{
			listener.Prefixes.Add("http://" + IPAddress.Loopback + ":" + port + "/");
			listener.Start();
			listener.BeginGetContext(OnRequest, null);
		}

		private void OnRequest(IAsyncResult ar)
		{
			HttpListenerContext ctx;
			try
			{
				ctx = listener.EndGetContext(ar);
			}
			finally
			{
				listener.BeginGetContext(OnRequest, null);
			}
			try
			{
				Answer(ctx);
			}
			catch (Exception e)
			{
				Console.WriteLine("HTTP " + ctx.Request.Url + ": " + e.Message);
			}
			ctx.Response.Close();
		}

		private void Answer(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
			string password;
			lock (plant)
				password = plant.Datalogger.UserPassword;
			Console.WriteLine("HTTP GET /" + path + ctx.Request.Url.Query);
			if (path == "reauth.html")
			{
				if (password.Length > 0)
					Unauthorized(ctx);
				else
					Send(ctx, "text/html", Page("reauth", "OK"));
			}
			else if (path == "cgi-bin/coutFile.cgi" && ctx.Request.QueryString["fileName"] == "/tmp/comparedata.xml")
			{
				if (password.Length > 0 && ctx.Request.Headers["Authorization"] != BasicAuthorization(password))
					Unauthorized(ctx);
				else
					Send(ctx, "text/xml", CompareData());
			}
			else if (path == "xml/treeview.xml")
			{
				Send(ctx, "text/xml", TreeView());
			}
			else
			{
				foreach (string[] node in Nodes)
				{
					if (node[2] == path)
					{
						Send(ctx, "text/html", Page(node[3], node[2] == "settings/005-1-b.html" ? plant.Now.ToString("yyyy-MM-dd HH:mm:ss") : ""));
						return;
					}
				}
				ctx.Response.StatusCode = 404;
			}
		}

		private static string BasicAuthorization(string password)
		{
			return "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:" + password));
		}

		private static void Unauthorized(HttpListenerContext ctx)
		{
			ctx.Response.StatusCode = 401;
			ctx.Response.AddHeader("WWW-Authenticate", "Basic realm=\"Datalogger\"");
		}

		private static void Send(HttpListenerContext ctx, string contentType, string body)
		{
			byte[] data = Encoding.UTF8.GetBytes(body);
			ctx.Response.ContentType = contentType + "; charset=utf-8";
			ctx.Response.ContentLength64 = data.Length;
			ctx.Response.OutputStream.Write(data, 0, data.Length);
		}

		private static string Page(string title, string text)
		{
			return "<html><head><title>" + title + "</title></head><body><h1>" + title + "</h1><p>" + text + "</p></body></html>";
		}

		/// <summary>
		/// &lt;comparedata&gt;&lt;inverter nodetype devicetype unitid="2" (W) factorid="4" (the unit
		/// itself)&gt;power&lt;/inverter&gt;...
		/// </summary>
		private string CompareData()
		{
			StringWriter sw = new StringWriter();
			using (XmlWriter w = XmlWriter.Create(sw, new XmlWriterSettings { OmitXmlDeclaration = true }))
			{
				w.WriteStartElement("comparedata");
				lock (plant)
				{
					DateTime now = plant.Now;
					foreach (Inverter inv in plant.Inverters)
					{
						w.WriteStartElement("inverter");
						w.WriteAttributeString("nodetype", inv.NodeType.ToString());
						w.WriteAttributeString("devicetype", inv.DeviceType.ToString());
						w.WriteAttributeString("unitid", "2");
						w.WriteAttributeString("factorid", "4");
						w.WriteString(Math.Round(inv.Power(now), 1).ToString(CultureInfo.InvariantCulture));
						w.WriteEndElement();
					}
				}
				w.WriteEndElement();
			}
			return sw.ToString();
		}

		/// <summary>
		/// &lt;treeview&gt;&lt;node id soac="1"&gt;&lt;parentId/&gt;&lt;sort/&gt;&lt;link/&gt;&lt;en/&gt;&lt;de/&gt;&lt;/node&gt;...
		/// </summary>
		private static string TreeView()
		{
			StringWriter sw = new StringWriter();
			using (XmlWriter w = XmlWriter.Create(sw, new XmlWriterSettings { OmitXmlDeclaration = true }))
			{
				w.WriteStartElement("treeview");
				int sort = 0;
				foreach (string[] node in Nodes)
				{
					w.WriteStartElement("node");
					w.WriteAttributeString("id", node[0]);
					w.WriteAttributeString("soac", "1");
					w.WriteElementString("parentId", node[1]);
					w.WriteElementString("sort", (++sort).ToString());
					w.WriteElementString("link", node[2]);
					w.WriteElementString("en", node[3]);
					w.WriteElementString("de", node[4]);
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}
			return sw.ToString();
		}
	}
}
