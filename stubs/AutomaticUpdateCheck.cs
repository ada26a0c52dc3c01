// Stand-in for the update server client (outside code that can't be had here). It asks an
// update server whose base URL is given by the environment variable TEMPLATEEDITOR_UPDATE_SERVER
// (e.g. http://127.0.0.1:8000/) and reads plain-text files from it:
//   {base}/{productName}/version.txt    the latest version, e.g. "1.2.0"
//   {base}/{productName}/{UpdateType}.txt    the download address, absolute or relative to {base}
// Without the variable there is no update server, and so no check.
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Text;

namespace LanviTia.AutomaticUpdates
{
	/// <summary>
	/// Kind of update to download.
	/// </summary>
	public enum UpdateType
	{
		/// <summary>
		/// Full installer.
		/// </summary>
		Full
	}

	/// <summary>
	/// Asks the update server for the latest version of a product and where to download it.
	/// </summary>
	public static class AutomaticUpdateCheck
	{
		/// <summary>
		/// Name of the environment variable holding the base URL of the update server.
		/// </summary>
		private const string ServerVariable = "TEMPLATEEDITOR_UPDATE_SERVER";
		/// <summary>
		/// Time allowed for each request, in milliseconds.
		/// </summary>
		private const int TimeoutMilliseconds = 5000;

		/// <summary>
		/// True when an update server is set; there is nothing else to connect to.
		/// </summary>
		public static bool IsInternetConnected()
		{
			return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable(ServerVariable));
		}

		/// <summary>
		/// True when the update server answers a request for its base address.
		/// </summary>
		public static bool IsUpdateServerAvailable()
		{
			if (!IsInternetConnected())
			{
				return false;
			}
			try
			{
				using (CreateRequest(BaseUri()).GetResponse())
				{
					return true;
				}
			}
			catch (WebException ex)
			{
				// An HTTP error is still an answer; no response at all means no server.
				if (ex.Response == null)
				{
					return false;
				}
				ex.Response.Close();
				return true;
			}
		}

		/// <summary>
		/// Reads the latest version of a product from {base}/{productName}/version.txt.
		/// </summary>
		/// <param name="productName">Name of the product.</param>
		/// <returns>The latest version.</returns>
		/// <exception cref="InvalidOperationException">No update server is set.</exception>
		/// <exception cref="WebException">The server did not give the file.</exception>
		/// <exception cref="FormatException">The file holds no version.</exception>
		public static Version GetLatestVersion(string productName)
		{
			return new Version(ReadText(new Uri(BaseUri(), productName + "/version.txt")));
		}

		/// <summary>
		/// Reads the download address of the latest version of a product from
		/// {base}/{productName}/{updateType}.txt.
		/// </summary>
		/// <param name="productName">Name of the product.</param>
		/// <param name="updateType">Kind of update.</param>
		/// <returns>The absolute download address.</returns>
		/// <exception cref="InvalidOperationException">No update server is set.</exception>
		/// <exception cref="WebException">The server did not give the file.</exception>
		public static string GetLatestDownload(string productName, UpdateType updateType)
		{
			Uri baseUri = BaseUri();
			return new Uri(baseUri, ReadText(new Uri(baseUri, productName + "/" + updateType + ".txt"))).AbsoluteUri;
		}

		/// <summary>
		/// Base URL of the update server, ending with a slash so that relative paths go below it.
		/// </summary>
		/// <exception cref="InvalidOperationException">No update server is set.</exception>
		private static Uri BaseUri()
		{
			string server = Environment.GetEnvironmentVariable(ServerVariable);
			if (string.IsNullOrEmpty(server))
			{
				throw new InvalidOperationException("No update server is set (" + ServerVariable + ").");
			}
			return new Uri(server.EndsWith("/") ? server : server + "/");
		}

		/// <summary>
		/// Creates a GET request with short timeouts and no caching.
		/// </summary>
		private static HttpWebRequest CreateRequest(Uri uri)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
			request.Timeout = TimeoutMilliseconds;
			request.ReadWriteTimeout = TimeoutMilliseconds;
			request.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
			return request;
		}

		/// <summary>
		/// Downloads a text file and returns its content without surrounding white space.
		/// </summary>
		private static string ReadText(Uri uri)
		{
			using (WebResponse response = CreateRequest(uri).GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
			{
				return reader.ReadToEnd().Trim();
			}
		}
	}
}
