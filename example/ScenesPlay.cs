/*
 * Registers the play screens: the tutorial, song loading, the game itself, and its pause and learn
 * popups. The tutorial and game roots get fresh note and combo prefabs, and Fill creates their
 * other fields. Bounds then places the screen edges, and Y sets the heights of the lines and score
 * dots that the gameplay reads.
 */
using Caltevia.Games.MagicPiano;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	static GameObject PlayPrefab(string name, System.Type component)
	{
		// The object is built active with new GameObject, unlike Kit.Root, before it becomes a
		// prefab.
		GameObject go = new GameObject(name);
		go.AddComponent(component);
		return Kit.Prefab(go);
	}

	// note prefabs 1-4, then the combo prefab
	static GameObject[] NotePrefabs()
	{
		return new[] { PlayPrefab("Note1", typeof(Note)), PlayPrefab("Note2", typeof(Note)), PlayPrefab("Note3", typeof(Note)), PlayPrefab("Note4", typeof(Note)), PlayPrefab("Combo", typeof(NoteCombo)) };
	}

	// the screen's edges in world units
	static void Bounds(GameObject root)
	{
		ScreenBoundingBox b = Kit.Add<ScreenBoundingBox>(root, "Bounds");
		// The camera is set before Fill so the root camera is kept, and Fill then creates Left,
		// Right and Bottom.
		b.targetCamera = MagicPiano.Instance.m_camera;
		Kit.Fill(b);
		// This is half the view height times the aspect ratio: a size of 5 on a 720 by 1280 screen
		// gives 5 * 720 / 1280 = 2.8125.
		float halfWidth = b.targetCamera.orthographicSize * Screen.width / Screen.height;
		b.Left.localPosition = new Vector3(-halfWidth, 0, 0);
		b.Right.localPosition = new Vector3(halfWidth, 0, 0);
		b.Bottom.localPosition = new Vector3(0, -b.targetCamera.orthographicSize, 0);
	}

	static void Y(Transform t, float y)
	{
		// Only the height is set; x and z go back to zero.
		t.localPosition = new Vector3(0, y, 0);
	}

	static partial void RegisterPlay()
	{
		SceneManager.Register("Tutorial", () =>
		{
			GameObject root = Kit.Root("Tutorial", typeof(ToturialScreen), typeof(Toturial));
			Toturial t = root.GetComponent<Toturial>();
			// Each call makes a new set, so the tutorial and game never share prefabs.
			GameObject[] p = NotePrefabs();
			t.notePrefab1 = p[0];
			t.notePrefab2 = p[1];
			t.notePrefab3 = p[2];
			t.notePrefab4 = p[3];
			t.noteComboPrefab = p[4];
			Kit.Fill(t);
			ToturialScreen s = root.GetComponent<ToturialScreen>();
			s.particle = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				s.particle[i] = PlayPrefab("Particle" + (i + 1), typeof(RemoveParticle));
			}
			s.lightRay = PlayPrefab("LightRay", typeof(RemoveParticle));
			Kit.Fill(s);
			Bounds(root);
			Y(t.perfectLine, -1.5f);
			Y(t.slowdownLine, -2f);
			Y(t.maximumLocationPlayNotes, 5f);
			Y(t.scoreDotTop, 1.5f);
			Y(t.scoreDotMid, -1.5f);
			Y(t.scoreDotBottom, -4f);
		});
		SceneManager.Register("LoadingSong", () =>
		{
			LoadingSong l = Kit.Fill(Kit.Root("LoadingSong", typeof(LoadingSong)).GetComponent<LoadingSong>());
			// Fill creates retryBtn and backBtn, and each gets a Button that passes its own word.
			l.retryBtn.AddComponent<Button>().onClick.AddListener(() => l.ChangeScreenWhileLostConnect("retry"));
			l.backBtn.AddComponent<Button>().onClick.AddListener(() => l.ChangeScreenWhileLostConnect("back"));
		});
		SceneManager.Register("magicPiano", () =>
		{
			GameObject root = Kit.Root("GameRoot", typeof(MagicPianoGamePlay));
			MagicPianoGamePlay g = root.GetComponent<MagicPianoGamePlay>();
			GameObject[] p = NotePrefabs();
			g.notePrefab1 = p[0];
			g.notePrefab2 = p[1];
			g.notePrefab3 = p[2];
			g.notePrefab4 = p[3];
			g.noteComboPrefab = p[4];
			Kit.Fill(g);
			Bounds(root);
			// MagicPianoGamePlay counts a combo finished between scoreDotTop and scoreDotBottom,
			// here -1 to -4.5, as a hit. It drops the front combo as a miss once it is below -4.5,
			// and it takes touches only while the combo is below 3.
			Y(g.perfectLine, -3f);
			Y(g.scoreDotTop, -1f);
			Y(g.scoreDotBottom, -4.5f);
			Y(g.maximumLocationPlayNotes, 3f);
			Kit.Button(root, "PauseBtn", g.PauseTap);
		});
		SceneManager.Register("PopUpPauseGame", () =>
		{
			GameObject root = Kit.Root("PopUpPauseGame", typeof(PopUpPauseGame));
			PopUpPauseGame p = root.GetComponent<PopUpPauseGame>();
			Kit.Text(root, "Title", "Paused");
			Kit.Button(root, "Resume", p.ResumeTap);
			Kit.Button(root, "LearnSong", p.LearnSongTap);
			Kit.Button(root, "Restart", p.RestartTap);
			Kit.Button(root, "ChangeDifficulty", p.ChangeDifficulty);
			Kit.Button(root, "ChangeSong", p.ChangeSongTap);
		});
		SceneManager.Register("PopUpLearnSong", () =>
		{
			GameObject root = Kit.Root("PopUpLearnSong", typeof(PopupLearnSong));
			PopupLearnSong p = Kit.Fill(root.GetComponent<PopupLearnSong>());
			Kit.Text(root, "Title", "Learn this song");
			p.resumeBtn.AddComponent<Button>().onClick.AddListener(p.ResumeTap);
			Kit.Button(root, "ChooseSong", p.ChooseSongTap);
			Kit.Button(root, "PlayNow", p.PlayNowTap);
		});
		SceneManager.Register("PopUpPauseRank", () =>
		{
			GameObject root = Kit.Root("PopUpPauseRank", typeof(PopUpPauseRank));
			PopUpPauseRank p = root.GetComponent<PopUpPauseRank>();
			Kit.Text(root, "Title", "Daily challenge paused");
			Kit.Button(root, "Resume", p.ResumeTap);
			Kit.Button(root, "ChangeSong", p.ChangeSongTap);
		});
	}
}
