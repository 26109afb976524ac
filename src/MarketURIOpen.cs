/*
 * Opens this app's store page through a market URI built from Application.identifier.
 */
using UnityEngine;

public static class MarketURIOpen {

	public static void OpenURI()
	{
		Application.OpenURL("market://details?id=" + Application.identifier);
	}
}
