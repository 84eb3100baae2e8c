/*
 * Checks the site lock against the page address: an approved host passes, while any other marks
 * the lock hijacked, drops the frame rate to 10 and sends out a report built from the page
 * address.
 */
using System;
using UnityEngine;
using Xunit;

public class SiteLockTests
{
	/// <summary>
	/// The host callback runs before the Service object exists, so the lock sees the web player
	/// flag and the page address when the scene starts.
	/// </summary>
	static void StartOn(string pageUrl)
	{
		Scene.Start(Scene.StandardData(), host: () => { Application.isWebPlayer = true; Application.absoluteURL = pageUrl; });
	}

	[Fact]
	public void AnApprovedHostPassesAndAnyOtherIsHijacked()
	{
		StartOn("https://www.galvodex.example/player/index.html");
		Assert.False(k.siteLock.hijacked);
		Assert.Equal(-1, Application.targetFrameRate);

		StartOn("https://copies.example/player/index.html");
		Assert.True(k.siteLock.hijacked);
		Assert.Equal(10, Application.targetFrameRate);
		string report = "http://report.quanovex.example/url/" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Application.absoluteURL));
		// The player page is https, so the report goes out as https too.
		Assert.True(Scene.Until(() => Array.Exists(k.downloadManager.downloads, d => d.url == report.Replace("http:", "https:"))));

		k.siteLock.SiteCheck();
		Assert.Contains("new RegExp('(velnenia|quanovex|galvodex)\\.[a-z]{2,6}|192\\.168\\.50\\.252$')", Application.externalEvals[0]);
		Assert.Contains("document.location='" + report + "'", Application.externalEvals[0]);
	}

	[Fact]
	public void TheStringCheckMatchesTheHostLabelByLabel()
	{
		// Subdomains of an approved name pass. A name joined to other letters, or an address that
		// is only a prefix of the approved one, is rejected.
		foreach (string url in new[] { "http://a.quanovex.example/x", "http://192.168.50.252/x" })
		{
			Scene.Start(Scene.StandardData());
			k.siteLock.URLCheck(url);
			Assert.False(k.siteLock.hijacked, url);
		}
		foreach (string url in new[] { "http://quanovexcopy.example/x", "http://192.168.50.25/x" })
		{
			Scene.Start(Scene.StandardData());
			k.siteLock.URLCheck(url);
			Assert.True(k.siteLock.hijacked, url);
			Assert.Equal(10, Application.targetFrameRate);
		}
	}
}
