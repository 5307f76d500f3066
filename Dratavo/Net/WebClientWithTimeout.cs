using System;
using System.Net;

namespace Dratavo.Net
{
	/// <summary>
	/// A WebClient with the Timeout property defined.
	/// </summary>
	public class WebClientWithTimeout : WebClient
	{
		/// <summary>
		/// Timeout is in milliseconds. Both constructors overwrite this default of 10 seconds.
		/// </summary>
		private int _timeout = 10000; //default
		public int Timeout
		{
			get { return _timeout; }
			set { _timeout = value; }
		}

		private string _userAgent = null;
		public string UserAgent
		{
			get { return _userAgent; }
			set { _userAgent = value; }
		}
		/// <summary>
		/// Constructs a new WebClient object with the specified Timeout interval.
		/// </summary>
		/// <param name="timeoutInSeconds">The timeout interval in seconds.</param>
		public WebClientWithTimeout(int timeoutInSeconds)
		{
			// Converts seconds to milliseconds, so 30 gives 30000. Values above 2,147,483 seconds
			// overflow int.
			Timeout = timeoutInSeconds * 1000;
		}

		/// <summary>
		/// Constructs a new WebClient object with the specified Timeout interval.
		/// </summary>
		/// <param name="timeoutInSeconds">The timeout interval in seconds.</param>
		public WebClientWithTimeout(int timeoutInSeconds, string useragent)
		{
			Timeout = timeoutInSeconds * 1000;
			UserAgent = useragent;
		}

		/// <summary>
		/// Gets a web request with the Timeout property set.
		/// </summary>
		/// <param name="address">The uri of the request.</param>
		protected override WebRequest GetWebRequest(Uri address)
		{
			WebRequest objWebRequest = base.GetWebRequest(address);
			objWebRequest.Timeout = Timeout;

			// Only HttpWebRequest has UserAgent, so setting one requires HTTP or HTTPS addresses.
			if (UserAgent != null)
				(objWebRequest as HttpWebRequest).UserAgent = UserAgent;

			return objWebRequest;
		}

	}
}
