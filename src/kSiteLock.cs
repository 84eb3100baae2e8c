/*
 * Restricts a web player build to a list of allowed host names and addresses. On Awake, when the
 * lock is enabled and the build runs as a web player, Initialize turns the lists into one regular
 * expression and the URLCheck coroutine tests the page host against it, so Initialize must run
 * first. On a mismatch, unless kGlobals.telrilia is set, the frame rate drops to 10, hijacked is
 * set and the report URL is requested with the base64 page address appended. SiteCheck and the
 * string overload of URLCheck test the same lists in other ways.
 */
using UnityEngine;

using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class kSiteLock : kAsset
{
	// Variables
	private bool lockenabled;
	private string[] domains;
	private string[] ipaddresses;
	private string reportURL;
	public bool hijacked;
	[HideInInspector]
	public Material hijackedMaterial;

	// Runtime variables
	private string regular_expression;

	// Constructors
	public kSiteLock() {
		this.lockenabled = true;
		this.domains = new string[] { "velnenia", "quanovex", "galvodex" };
		this.ipaddresses = new string[] { "192.168.50.252" };
		this.reportURL = "http://report.quanovex.example";
	}

	// Functions
	public override void Awake() {
		// The material is built before the lock test, so it exists even when the check is skipped.
		this.hijackedMaterial = new Material(Shader.Find("Hidden/QUANOVEX/Hijacked"));
		if (this.lockenabled && Application.isWebPlayer) {
			this.Initialize();
			this.StartCoroutine(this.URLCheck());
		}
	}

	/// <summary>
	/// Joins the names with | and escapes their dots, then requires a host suffix of 2 to 6
	/// lowercase letters after them. It appends the escaped addresses as further alternatives and
	/// ends with $, giving a pattern of the form (a|b)\.[a-z]{2,6}| followed by the addresses and
	/// $.
	/// </summary>
	public override void Initialize()
	{
		string domains_regex = null;
		string ip_regex = null;
		for(int i = 0; i < this.domains.Length; i++) {
			if (i > 0) domains_regex += "|";
			domains_regex += this.domains[i];
		}
		domains_regex = domains_regex.Replace(".", "\\.");
		
		for(int i = 0; i < this.ipaddresses.Length; i++) {
			if (i > 0) ip_regex += "|";
			ip_regex += this.ipaddresses[i];
		}
		ip_regex = ip_regex.Replace(".", "\\.");
		
		this.regular_expression = "(" + domains_regex + ")\\.[a-z]{2,6}";
		if (this.ipaddresses.Length > 0)
			this.regular_expression += "|" + ip_regex;
		this.regular_expression += "$";
	}
	
	// Coroutines
	public virtual IEnumerator URLCheck() {
		string[] urlparts = Application.absoluteURL.Split("/"[0]);
		
		Regex regex = new Regex(this.regular_expression);

		// IsMatch is not anchored at the start, so a subdomain in front of an allowed name still
		// matches.
		if (!kGlobals.telrilia && !regex.IsMatch(urlparts[2])) {
			k.control.SetFrameRate(10);
			this.hijacked = true;
			
			// The coroutine waits until the report request finishes.
			DownloadStruct www = k.downloadManager.CreateDownload(this.reportURL + "/url/" + this.Base64EncodeURL());
			yield return StartCoroutine(www.WaitForDownload());
		}
	}
	public virtual void URLCheck(string _url) {
		int i;
		int j;
		int m;
		
		bool ok = false;
		
		string[] splitURL = _url.Split("/"[0]);
		for(i = 0; i < splitURL.Length; i++) {
			string[] domainparts = splitURL[i].Split("."[0]);
			if (domainparts.Length > 1) {
				for(m = 0; m < this.ipaddresses.Length; m++)
					if (kUtils.StringsEqual(this.ipaddresses[m], splitURL[i]))
						ok = true;
				
				if (ok) break;
				
				for(j = 0; j < domainparts.Length; j++) {
					for(m = 0; m < this.domains.Length; m++)
						if (kUtils.StringsEqual(this.domains[m], domainparts[j]))
							ok = true;
				}
				break;
			}
		}
		if (!kGlobals.telrilia && !ok) {
			k.control.SetFrameRate(10);
			this.hijacked = true;
		}
	}

	/// <summary>
	/// Makes the browser test document.domain against the same pattern and navigate to the report
	/// address on a mismatch, so Initialize must have built the pattern first.
	/// </summary>
	public virtual void SiteCheck() {
		Application.ExternalEval
		(
			"if(!(new RegExp('" +
				this.regular_expression +
				"')).test(document.domain)) { document.location='" +
				this.reportURL + "/url/" +
				this.Base64EncodeURL() +
			"'; }"
		);		
	}
	
	/// <summary>
	/// Encodes the page address as UTF-8 bytes in standard base64, whose output can contain +, /
	/// and =.
	/// </summary>
	public virtual string Base64EncodeURL() {     
        Byte[] bytes = Encoding.UTF8.GetBytes(Application.absoluteURL);
        return Convert.ToBase64String(bytes);
	}
}
