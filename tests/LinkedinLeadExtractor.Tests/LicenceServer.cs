using System;
using System.Net;
using System.Text;

namespace LinkedinLeadExtractor.Tests
{
	/// <summary>
	/// The registration server of the tests' App.config, on this machine: answers every query with
	/// the text it is given.
	/// </summary>
	internal sealed class LicenceServer : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly string answer;

		public LicenceServer(string answer)
		{
			this.answer = answer;
			listener.Prefixes.Add("http://127.0.0.1:18732/");
			listener.Start();
			listener.BeginGetContext(Serve, null);
		}

		private void Serve(IAsyncResult result)
		{
			try
			{
				HttpListenerContext context = listener.EndGetContext(result);
				byte[] body = Encoding.UTF8.GetBytes(answer);
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
				listener.BeginGetContext(Serve, null);
			}
			catch (Exception ex) when (ex is ObjectDisposedException || ex is HttpListenerException)
			{
			}
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
