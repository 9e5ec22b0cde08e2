using System;
using UnityEngine;

/// <summary>
/// The site lock: a downloaded list of hosts on which the game may not be played.
/// </summary>
public static class ExternalLinkChecker
{
	private static string[] _blackList = new string[0];

	/// <summary>
	/// Downloads the black list, a JSON array of host names, on host. A failed download keeps the
	/// list already held.
	/// </summary>
	public static void DownloadBlackList(MonoBehaviour host, string url)
	{
		new JsonWwwDownloader().Download<string[]>(host, url, (list, www) =>
		{
			_blackList = list ?? new string[0];
		}, exception => Debug.LogWarning("Black list download failed: " + exception.GetBaseException().Message));
	}

	/// <summary>
	/// True when the host of Application.absoluteURL, or a domain it is under, is on the black list.
	/// </summary>
	public static bool AbsoluteUrlIsBlocked()
	{
		Uri uri;
		if (!Uri.TryCreate(Application.absoluteURL, UriKind.Absolute, out uri))
			return false;

		foreach (string site in _blackList)
		{
			if (uri.Host.Equals(site, StringComparison.OrdinalIgnoreCase) || uri.Host.EndsWith("." + site, StringComparison.OrdinalIgnoreCase))
				return true;
		}
		return false;
	}
}
