/*
 * Reports online when a DNS lookup of one fixed host succeeds, and offline on any exception.
 */
using System.Net;

public class InternetConnection
{
	public static bool IsInternetConnected()
	{
		try
		{
			Dns.GetHostEntry("www.google.com");
			return true;
		}
		catch
		{
			return false;
		}
	}
}
