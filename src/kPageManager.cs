/*
 * Remembers one current page; kPage.ShowImmediate registers itself here, and switching pages hides
 * the one before.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/PageManager")]
public class kPageManager : kAsset
{
	private kPage currentPage;

	public virtual kPage GetCurrentPage()
	{
		return currentPage;
	}

	/// <summary>
	/// The page shown before is hidden.
	/// </summary>
	public virtual void SetCurrentPage(kPage page)
	{
		// Setting the same page again keeps it shown.
		if (currentPage && currentPage != page)
			currentPage.Hide();
		currentPage = page;
	}

	public virtual void HidePage()
	{
		if (currentPage)
			currentPage.Hide();
	}
}
