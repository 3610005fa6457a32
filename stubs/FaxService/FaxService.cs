// Stands in for the fax web service (secure.fax-service.example/WebFax.serv) that
// 004_telbeTo's OutboundClient.PostRequest and PostStatus post to. It serves HTTPS on
// 127.0.0.1 only, knows one test account, stands in for the fax line by writing each
// document it is sent into an outbox folder, keeps every job and answers status queries from
// what it keeps, and posts a disposition to a loopback DispositionURL when asked to.
//
// Start: mono FaxService.exe [port=443] [pfx=/etc/ssl/fax-standin/standin.pfx] [pfxpassword=]
//        [account=1001] [user=acme] [password=secret] [outbox=./outbox]
// It prints "listening on <port>" once it accepts connections.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Web;

namespace FaxService
{
	public static class Program
	{
		static readonly string[] DocumentTypes = { "pdf", "tif", "bmp", "xhtml" };
		static readonly object jobsLock = new object();
		static readonly List<Job> jobs = new List<Job>();
		static int nextDocID = 1000;
		static Dictionary<string, string> settings;
		static X509Certificate2 certificate;

		class Job
		{
			public string Account, TransmissionID, DOCID, CustomerID, RecipientName, RecipientCompany, FaxNumber;
			public int Pages;
			public DateTime Completed;
			public double Duration;
		}

		public static int Main( string[] args )
		{
			settings = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase )
			{
				{ "port", "443" }, { "pfx", "/etc/ssl/fax-standin/standin.pfx" }, { "pfxpassword", "" },
				{ "account", "1001" }, { "user", "acme" }, { "password", "secret" }, { "outbox", "outbox" }
			};
			foreach( string arg in args )
			{
				int eq = arg.IndexOf( '=' );
				settings[arg.Substring( 0, eq )] = arg.Substring( eq + 1 );
			}
			certificate = new X509Certificate2( settings["pfx"], settings["pfxpassword"] );
			Directory.CreateDirectory( settings["outbox"] );
			TcpListener listener = new TcpListener( IPAddress.Loopback, int.Parse( settings["port"] ) );
			listener.Start();
			Console.WriteLine( "listening on " + settings["port"] );
			while( true )
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread( () => Serve( client ) ) { IsBackground = true }.Start();
			}
		}

		static void Serve( TcpClient client )
		{
			try
			{
				using( client )
				using( SslStream ssl = new SslStream( client.GetStream() ) )
				{
					ssl.AuthenticateAsServer( certificate, false, SslProtocols.Tls12, false );
					string method, path;
					string body = ReadRequest( ssl, out method, out path );
					if( path != "/WebFax.serv" )
					{
						Reply( ssl, "404 Not Found", "text/plain", "Not found" );
						return;
					}
					if( method != "POST" )
					{
						Reply( ssl, "405 Method Not Allowed", "text/plain", "POST only" );
						return;
					}
					NameValueCollection form = HttpUtility.ParseQueryString( body );
					Job dispositionJob;
					List<KeyValuePair<string, string>> answer = Handle( form, out dispositionJob );
					if( "xml".Equals( form["ResponseType"], StringComparison.OrdinalIgnoreCase ) )
					{
						Reply( ssl, "200 OK", "text/xml; charset=utf-8", ToXml( answer ) );
					}
					else
					{
						Reply( ssl, "200 OK", "text/html; charset=utf-8", ToHtml( answer ) );
					}
					if( dispositionJob != null )
					{
						PostDisposition( form, dispositionJob );
					}
				}
			}
			catch( Exception e )
			{
				Console.Error.WriteLine( e );
			}
		}

		/// <summary>
		/// Reads one HTTP/1.1 request; the body is read by its Content-Length.
		/// </summary>
		static string ReadRequest( Stream stream, out string method, out string path )
		{
			MemoryStream head = new MemoryStream();
			while( true )
			{
				int b = stream.ReadByte();
				if( b < 0 )
				{
					throw new IOException( "connection closed in the request head" );
				}
				head.WriteByte( (byte)b );
				byte[] h = head.GetBuffer();
				long n = head.Length;
				if( n >= 4 && h[n - 4] == '\r' && h[n - 3] == '\n' && h[n - 2] == '\r' && h[n - 1] == '\n' )
				{
					break;
				}
			}
			string[] lines = Encoding.ASCII.GetString( head.ToArray() ).Split( new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries );
			string[] requestLine = lines[0].Split( ' ' );
			method = requestLine[0];
			path = requestLine[1];
			int length = 0;
			bool expectContinue = false;
			for( int i = 1; i < lines.Length; i++ )
			{
				int colon = lines[i].IndexOf( ':' );
				string name = lines[i].Substring( 0, colon ).Trim();
				string value = lines[i].Substring( colon + 1 ).Trim();
				if( name.Equals( "Content-Length", StringComparison.OrdinalIgnoreCase ) )
				{
					length = int.Parse( value );
				}
				else if( name.Equals( "Expect", StringComparison.OrdinalIgnoreCase ) && value.Equals( "100-continue", StringComparison.OrdinalIgnoreCase ) )
				{
					expectContinue = true;
				}
			}
			if( expectContinue )
			{
				byte[] go = Encoding.ASCII.GetBytes( "HTTP/1.1 100 Continue\r\n\r\n" );
				stream.Write( go, 0, go.Length );
				stream.Flush();
			}
			byte[] body = new byte[length];
			int read = 0;
			while( read < length )
			{
				int got = stream.Read( body, read, length - read );
				if( got <= 0 )
				{
					throw new IOException( "connection closed in the request body" );
				}
				read += got;
			}
			return Encoding.UTF8.GetString( body );
		}

		static void Reply( Stream stream, string status, string contentType, string content )
		{
			byte[] body = Encoding.UTF8.GetBytes( content );
			byte[] head = Encoding.ASCII.GetBytes( "HTTP/1.1 " + status + "\r\nContent-Type: " + contentType
				+ "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" );
			stream.Write( head, 0, head.Length );
			stream.Write( body, 0, body.Length );
			stream.Flush();
		}

		static List<KeyValuePair<string, string>> Handle( NameValueCollection form, out Job dispositionJob )
		{
			dispositionJob = null;
			if( form["AccountID"] != settings["account"] || form["UserName"] != settings["user"] || form["Password"] != settings["password"] )
			{
				return Error( "401", "Invalid AccountID, UserName or Password" );
			}
			string action = form["Action"] ?? "";
			if( action == "SEND" )
			{
				return Send( form, out dispositionJob );
			}
			if( action == "STATUS" )
			{
				return Status( form );
			}
			return Error( "400", "Unknown Action \"" + action + "\"" );
		}

		static List<KeyValuePair<string, string>> Send( NameValueCollection form, out Job dispositionJob )
		{
			dispositionJob = null;
			string fax = form["RecipientFax"] ?? "";
			if( !System.Text.RegularExpressions.Regex.IsMatch( fax, "^\\+?[0-9]+$" ) )
			{
				return Error( "400", "RecipientFax must be a valid fax number" );
			}
			// Documents are numbered Document1, Document2, ... as the client's bundler keys them.
			List<KeyValuePair<string, byte[]>> documents = new List<KeyValuePair<string, byte[]>>();
			foreach( string key in form.AllKeys )
			{
				if( key == null || !key.StartsWith( "Document" ) || key.StartsWith( "DocumentType" ) )
				{
					continue;
				}
				string number = key.Substring( "Document".Length );
				string type = ( form["DocumentType" + number] ?? "" ).ToLowerInvariant();
				if( Array.IndexOf( DocumentTypes, type ) < 0 )
				{
					return Error( "415", "Document " + number + " has type \"" + type + "\"; expected pdf, tif, bmp or xhtml" );
				}
				byte[] content;
				try
				{
					content = Convert.FromBase64String( form[key] );
				}
				catch( FormatException )
				{
					return Error( "400", "Document " + number + " is not valid base64" );
				}
				documents.Add( new KeyValuePair<string, byte[]>( number + "." + type, content ) );
			}
			if( documents.Count == 0 )
			{
				return Error( "400", "No document(s) were provided to fax" );
			}
			string level = form["DispositionLevel"] ?? "NONE";
			string method = form["DispositionMethod"] ?? "NONE";
			if( level != "NONE" && method == "POST" && ( form["DispositionURL"] ?? "" ).Length == 0 )
			{
				return Error( "400", "DispositionMethod of \"POST\" requires a DispositionURL be provided" );
			}
			Job job = new Job
			{
				Account = settings["account"], CustomerID = form["CustomerID"] ?? "", RecipientName = form["RecipientName"] ?? "",
				RecipientCompany = form["RecipientCompany"] ?? "", FaxNumber = fax, Pages = documents.Count
			};
			lock( jobsLock )
			{
				string tranID = form["TransmissionID"] ?? "";
				if( form["NoDuplicates"] == "ENABLE" && jobs.Exists( j => j.TransmissionID == tranID ) )
				{
					return Error( "409", "Duplicate TransmissionID \"" + tranID + "\"" );
				}
				job.DOCID = ( nextDocID++ ).ToString( CultureInfo.InvariantCulture );
				job.TransmissionID = tranID.Length > 0 ? tranID : "T" + job.DOCID;
				jobs.Add( job );
			}
			// The outbox stands in for the fax line: each document is "sent" by writing it there.
			DateTime start = DateTime.Now;
			foreach( KeyValuePair<string, byte[]> document in documents )
			{
				File.WriteAllBytes( Path.Combine( settings["outbox"], job.DOCID + "-" + document.Key ), document.Value );
			}
			job.Completed = DateTime.Now;
			job.Duration = ( job.Completed - start ).TotalSeconds;
			if( level != "NONE" && method == "POST" )
			{
				dispositionJob = job;
			}
			List<KeyValuePair<string, string>> answer = Success( job );
			answer.Add( Pair( "StatusCode", "0" ) );
			answer.Add( Pair( "StatusDescription", "Sent" ) );
			return answer;
		}

		static List<KeyValuePair<string, string>> Status( NameValueCollection form )
		{
			string tranID = form["TransmissionID"] ?? "";
			string docID = form["DOCID"] ?? "";
			Job job;
			lock( jobsLock )
			{
				job = jobs.Find( j => j.Account == settings["account"]
					&& ( ( docID.Length > 0 && j.DOCID == docID ) || ( docID.Length == 0 && tranID.Length > 0 && j.TransmissionID == tranID ) ) );
			}
			if( job == null )
			{
				return Error( "404", "No fax found for TransmissionID \"" + tranID + "\", DOCID \"" + docID + "\"" );
			}
			List<KeyValuePair<string, string>> answer = Success( job );
			answer.Add( Pair( "StatusCode", "0" ) );
			answer.Add( Pair( "StatusDescription", "Sent" ) );
			answer.Add( Pair( "RecipientName", job.RecipientName ) );
			answer.Add( Pair( "RecipientCompany", job.RecipientCompany ) );
			answer.Add( Pair( "FaxNumber", job.FaxNumber ) );
			answer.Add( Pair( "Message", job.Pages + " document(s) delivered to the outbox" ) );
			answer.Add( Pair( "Classification", "Success" ) );
			answer.Add( Pair( "Outcome", "Sent" ) );
			answer.Add( Pair( "LastDate", job.Completed.ToString( "MM/dd/yyyy", CultureInfo.InvariantCulture ) ) );
			answer.Add( Pair( "LastTime", job.Completed.ToString( "HH:mm:ss", CultureInfo.InvariantCulture ) ) );
			// Nothing is left to retry, so no next attempt is scheduled; the outbox has no modem,
			// so no baud rate and no remote CSID.
			answer.Add( Pair( "NextDate", "" ) );
			answer.Add( Pair( "NextTime", "" ) );
			answer.Add( Pair( "PagesScheduled", job.Pages.ToString( CultureInfo.InvariantCulture ) ) );
			answer.Add( Pair( "PagesSent", job.Pages.ToString( CultureInfo.InvariantCulture ) ) );
			answer.Add( Pair( "BaudRate", "" ) );
			answer.Add( Pair( "Duration", job.Duration.ToString( "0.0###", CultureInfo.InvariantCulture ) ) );
			answer.Add( Pair( "Retries", "0" ) );
			answer.Add( Pair( "RemoteCSID", "" ) );
			return answer;
		}

		/// <summary>
		/// Posts the disposition XML (the root attributes DispositionCatcher reads) to the
		/// request's DispositionURL, only when that URL is on this machine.
		/// </summary>
		static void PostDisposition( NameValueCollection form, Job job )
		{
			Uri url;
			if( !Uri.TryCreate( form["DispositionURL"], UriKind.Absolute, out url ) || !url.IsLoopback )
			{
				Console.Error.WriteLine( "disposition not posted: " + form["DispositionURL"] + " is not a loopback URL" );
				return;
			}
			StringBuilder xml = new StringBuilder( "<Disposition" );
			Attribute( xml, "UserName", form["UserName"] );
			Attribute( xml, "Password", form["Password"] );
			Attribute( xml, "TransmissionID", job.TransmissionID );
			Attribute( xml, "DOCID", job.DOCID );
			Attribute( xml, "FaxNumber", job.FaxNumber );
			Attribute( xml, "CompletionDate", job.Completed.ToString( "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture ) );
			Attribute( xml, "FaxStatus", "0" );
			Attribute( xml, "RecipientCSID", "" );
			Attribute( xml, "Duration", job.Duration.ToString( "0.0###", CultureInfo.InvariantCulture ) );
			Attribute( xml, "PagesSent", job.Pages.ToString( CultureInfo.InvariantCulture ) );
			Attribute( xml, "NumberOfRetries", "0" );
			xml.Append( "/>" );
			using( WebClient client = new WebClient() )
			{
				client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
				client.Encoding = Encoding.UTF8;
				client.UploadString( url, "POST", xml.ToString() );
			}
		}

		static void Attribute( StringBuilder xml, string name, string value )
		{
			xml.Append( ' ' ).Append( name ).Append( "=\"" ).Append( System.Security.SecurityElement.Escape( value ?? "" ) ).Append( '"' );
		}

		static List<KeyValuePair<string, string>> Success( Job job )
		{
			return new List<KeyValuePair<string, string>>
			{
				Pair( "Success", "true" ), Pair( "TransmissionID", job.TransmissionID ), Pair( "CustomerID", job.CustomerID ),
				Pair( "DOCID", job.DOCID ), Pair( "ErrorLevel", "0" ), Pair( "ErrorMessage", "" )
			};
		}

		static List<KeyValuePair<string, string>> Error( string code, string message )
		{
			return new List<KeyValuePair<string, string>>
			{
				Pair( "Success", "false" ), Pair( "StatusCode", code ), Pair( "StatusDescription", "Rejected" ),
				Pair( "ErrorLevel", "1" ), Pair( "ErrorMessage", message )
			};
		}

		static KeyValuePair<string, string> Pair( string name, string value )
		{
			return new KeyValuePair<string, string>( name, value );
		}

		static string ToXml( List<KeyValuePair<string, string>> answer )
		{
			StringBuilder xml = new StringBuilder( "<?xml version=\"1.0\" encoding=\"utf-8\"?><FaxResponse>" );
			foreach( KeyValuePair<string, string> pair in answer )
			{
				xml.Append( '<' ).Append( pair.Key ).Append( '>' ).Append( System.Security.SecurityElement.Escape( pair.Value ) )
					.Append( "</" ).Append( pair.Key ).Append( '>' );
			}
			return xml.Append( "</FaxResponse>" ).ToString();
		}

		static string ToHtml( List<KeyValuePair<string, string>> answer )
		{
			StringBuilder html = new StringBuilder( "<html><head><title>WebFax</title></head><body><table>" );
			foreach( KeyValuePair<string, string> pair in answer )
			{
				html.Append( "<tr><th>" ).Append( pair.Key ).Append( "</th><td>" ).Append( HttpUtility.HtmlEncode( pair.Value ) ).Append( "</td></tr>" );
			}
			return html.Append( "</table></body></html>" ).ToString();
		}
	}
}
