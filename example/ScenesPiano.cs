/*
 * Registers the piano chooser and the failed-connection popup. Before Fill creates its remaining
 * fields, the chooser gets an instrument row prefab, a list panel, a loading label and a hidden
 * download panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void RegisterPiano()
	{
		SceneManager.Register("ChoosePiano", () =>
		{
			ChoosePianoScreen c = Kit.Root("ChoosePiano", typeof(ChoosePianoScreen)).GetComponent<ChoosePianoScreen>();
			Kit.Text(c.gameObject, "Title", "Choose Piano");
			GameObject item = Kit.Root("Instrument");
			Kit.Text(item, "name");
			Kit.Text(item, "description");
			Kit.Text(Kit.Child(item, "choose", typeof(Button)), "Label", "Choose");
			// The "current" mark starts hidden in the prefab.
			Kit.Text(item, "current", "Current").gameObject.SetActive(false);
			c.Intrustmentprefab = Kit.Prefab(item);
			c.parentRectTf = Kit.Add<RectTransform>(c.gameObject, "list");
			// Both fields point at the same list transform.
			c.parentPanel = c.parentRectTf;
			c.loadingPanel = Kit.Text(c.gameObject, "loadingPanel", "Loading...").gameObject;
			c.downloadProgress = Kit.Child(c, "downloadProgress");
			c.proDown = Kit.Fill(Kit.Add<ProgressDownLoad>(c.downloadProgress, "proDown"));
			Kit.Button(c.downloadProgress, "Cancel", c.CancelDown);
			// The panel is hidden after its children are added, so the cancel button starts hidden
			// with it.
			c.downloadProgress.SetActive(false);
			Kit.Fill(c);
			Kit.Button(c.gameObject, "Close", c.CloseScene);
		});
		SceneManager.Register("PopUpFailConnectFB", () =>
		{
			PopupFailConnectFB p = Kit.Root("PopUpFailConnectFB", typeof(PopupFailConnectFB)).GetComponent<PopupFailConnectFB>();
			Kit.Text(p.gameObject, "Message", "Connection failed. Please try again.");
			Kit.Button(p.gameObject, "OK", p.BntOKTap);
		});
	}
}
