/*
 * Drives the falling-note gameplay frame by frame with MIDI songs built in memory. Play puts the
 * song, rank and speed into SharedData, enters the magicPiano scene and returns its
 * MagicPianoGamePlay. Front picks the lowest combo, the next one to tap, and touches are timed by
 * its height: below -1.5 counts as in the zone, while 2 or 4 is too high. RunUntil steps frames
 * without sleeping, since nothing here waits on other threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caltevia.Games.MagicPiano;
using UnityEngine;
using Xunit;

public class PlayTests
{
	// a format-1 MIDI file, 96 ticks a quarter note, one hex string per track
	static byte[] Mid(params string[] tracks)
	{
		// The header fixes length 6, format 1 and 96 ticks per quarter, and writes the track count
		// as four hex digits. Each track gets an end-of-track event and is prefixed by its chunk
		// header and its byte length as eight hex digits.
		List<byte> b = new List<byte>(Convert.FromHexString("4D546864000000060001" + tracks.Length.ToString("X4") + "0060"));
		foreach (string t in tracks)
		{
			byte[] d = Convert.FromHexString(t.Replace(" ", "") + "00FF2F00");
			b.AddRange(Convert.FromHexString("4D54726B" + d.Length.ToString("X8")));
			b.AddRange(d);
		}
		return b.ToArray();
	}

	// count single notes (middle C), gap (< 128) ticks apart (120 bpm: 48 = 0.25 s)
	static byte[] Notes(int count, int gap = 48)
	{
		// Each note is a note-on with zero delta followed by a note-off gap ticks later. A gap of
		// 128 or more would not fit the single delta byte. For example, Notes(4, 96) spaces the
		// notes half a second apart.
		return Mid(string.Concat(Enumerable.Repeat("00903C40" + gap.ToString("X2") + "803C00", count)));
	}

	// the lowest falling combo
	static NoteCombo Front()
	{
		// Null when no combo is on screen.
		return UnityEngine.Object.FindObjectsOfType<NoteCombo>().OrderBy(c => c.transform.position.y).FirstOrDefault();
	}

	static void RunUntil(Func<bool> done, int frames = 3000)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			EngineHost.RunFrame();
		}
		Assert.True(done());
	}

	static void TapBelow(float y)
	{
		// Waits until the next combo has fallen below y, then touches once.
		RunUntil(() => Front() != null && Front().transform.position.y < y);
		TestGame.Do("touch 360 640");
	}

	static MagicPianoGamePlay Play(byte[] midi, Rank rank = Rank.Easy, Action setup = null)
	{
		TestGame.Start();
		SharedData.Songmodel = SharedData.listsong[0];
		SharedData.midiSong = midi;
		SharedData.rank = rank;
		SharedData.gameSpeed = GameSpeed.slow;
		// Setup runs after the defaults so it can override them, for instance by setting playRank
		// or learnSong.
		if (setup != null)
		{
			setup();
		}
		SceneController.Instance.ChangeScene("magicPiano", false);
		// One frame lets the scene set up before GameRoot is looked up.
		EngineHost.RunFrame();
		return GameObject.Find("GameRoot").GetComponent<MagicPianoGamePlay>();
	}

	[Fact]
	public void TutorialRepeatsAMissedLevelAndEndsInTheSongBook()
	{
		TestGame.Start(false);
		RunUntil(() => Front() != null);
		// Touching as soon as the first note appears is too early and counts as a miss.
		TestGame.Do("touch 360 640");
		Assert.Contains("Try again", TestGame.Screen());
		RunUntil(() => Front() != null && Front().transform.position.y < 1f);
		Assert.Equal(1, Front().NumNoteExisted);
		TestGame.Do("touch 360 640");
		Assert.Contains("Good job!", TestGame.Screen());
		// a passed level counts for nothing in the next: a chord tapped above the zone is a miss
		RunUntil(() => Front() != null && Front().transform.position.y < 4f);
		TestGame.Do("touch 360 640");
		TestGame.Do("touch 360 640");
		Assert.Contains("Try again", TestGame.Screen());
		foreach (int chord in new[] { 2, 3, 4 })
		{
			RunUntil(() => Front() != null && Front().transform.position.y < 1f);
			Assert.Equal(chord, Front().NumNoteExisted);
			for (int i = 0; i < chord; i++)
			{
				TestGame.Do("touch 360 640");
			}
		}
		Assert.Contains("Now try a little tune!", TestGame.Screen());
		RunUntil(() =>
		{
			TestGame.Do("touch 360 640");
			return TestGame.Screen().Contains("Perfect!");
		});
		// The completion flag is stored only after the closing delay, when the song book is shown.
		Assert.Equal(0, PlayerPrefs.GetInt("TutorialComple"));
		TestGame.Do("wait 7");
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialComple"));
		Assert.Equal("SongBookScreen", SSSceneManager.Instance.currentScreen);
	}

	[Fact]
	public void TutorialCornerTapSkipsToTheSongBook()
	{
		TestGame.Start(false);
		RunUntil(() => Front() != null);
		// A touch near the corner skips the rest of the tutorial.
		TestGame.Do("touch 710 1270");
		Assert.Equal("SongBookScreen", SSSceneManager.Instance.currentScreen);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialComple"));
	}

	[Fact]
	public void SelectModLoadsTheSongIntoGameplay()
	{
		TestGame.Start();
		SongDataModel song = SharedData.listsong[0];
		SharedData.Songmodel = song;
		SceneController.Instance.ChangeScene("SelectMod");
		TestGame.Do("tap fast");
		TestGame.Do("call SelectMod.SelectModBtnTap Medium");
		EngineHost.RunFrame();
		Assert.Equal("magicPiano", SSSceneManager.Instance.currentScreen);
		Assert.Equal(Rank.Medium, SharedData.rank);
		Assert.Equal(GameSpeed.fast, SharedData.gameSpeed);
		LevelData data = new LevelData();
		LevelParser.ParseNotesData(Resources.Load<TextAsset>("midis/" + song.idStore).bytes, ref data);
		// Notes that share an appearance time form one combo, so the count is the number of
		// distinct times.
		Assert.Equal(data.notesData.Select(n => n.timeAppear).Distinct().Count(), SharedData.Notessize);
		Assert.NotNull(Front());
	}

	// every combo tapped in the zone: 52 x rank 2, +1 from the 10th, +2 from the 20th, +3 from the 50th
	[Fact]
	public void SongPlayedToTheEndShowsResultWithStreakBonus()
	{
		MagicPianoGamePlay g = Play(Notes(52));
		Assert.Equal(52, SharedData.Notessize);
		RunUntil(() =>
		{
			if (g.currentState == GameState.Playing && Front() != null && Front().transform.position.y < -1.5f)
			{
				TestGame.Do("touch 360 640");
			}
			return g.currentState == GameState.Finished;
		});
		// The total is 183: 104 for 52 taps at 2, plus 10 for the 10th to 19th, 60 for the 20th to
		// 49th, and 9 for the 50th to 52nd.
		Assert.Equal(52 * 2 + 10 + 30 * 2 + 3 * 3, SharedData.score);
		// noteStreak holds the longest run of hits.
		Assert.Equal(52, SharedData.noteStreak);
		Assert.Equal("Result", SSSceneManager.Instance.currentScreen);
	}

	[Fact]
	public void ParserHonoursTempoChangesAndChords()
	{
		// tempo track: 120 bpm, then 60 bpm from tick 96; notes: C, E at tick 96, then the chord G+C (C ended by velocity 0)
		byte[] midi = Mid("00FF510307A120 60FF51030F4240", "00903C40 60803C00 00904040 60804000 00904840 00904340 60804300 00904800");
		LevelData data = new LevelData();
		LevelParser.ParseNotesData(midi, ref data);
		Assert.Equal(new[] { 60, 64, 67, 72 }, data.notesData.Select(n => n.nodeID));
		// The times trace the tempo change. E at tick 96 is 0.5 s at 120 bpm, and the chord at
		// tick 192 adds 96 ticks at 60 bpm, one more second, for 1.5 s. Chord notes are listed by
		// pitch, not in file order.
		Assert.Equal(new[] { 0f, 0.5f, 1.5f, 1.5f }, data.notesData.Select(n => n.timeAppear));
		Assert.Equal(3f, data.delay);
	}

	[Fact]
	public void ChordsAreGroupedByRank()
	{
		// a 4-note chord, then a 2-note chord, played at Medium (3)
		Play(Mid("00903C40 00904040 00904340 00904840 30803C00 00904A40 00904C40 30804A00"), Rank.Medium);
		Assert.Equal(2, SharedData.Notessize);
		NoteCombo chord = Front();
		// Medium allows three notes per combo, so the four-note chord appears as three notes, with
		// the last one carrying both 67 and 72. The next chord arrives half a second later.
		Assert.Equal(3, chord.NumNoteExisted);
		Assert.Equal(new[] { 67, 72 }, chord.GetLastNote().noteID);
		TestGame.Do("wait 0.5");
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<NoteCombo>(), c => c.NumNoteExisted == 2);
	}

	[Fact]
	public void ComboOutsideTheZoneBreaksTheStreak()
	{
		MagicPianoGamePlay g = Play(Notes(4, 96));
		TapBelow(-1.5f);
		Assert.Equal("1", g.streakText.text);
		TapBelow(2f);
		Assert.Equal("0", g.streakText.text);
		TapBelow(-1.5f);
		Assert.Equal("1", g.streakText.text);
		RunUntil(() => g.currentState == GameState.Finished);
		Assert.Equal("0", g.streakText.text);
		// Two in-zone hits at 2 points each give 4. The touch above the zone scores nothing, and
		// the last note is never touched, which resets the streak. The longest streak was 1.
		Assert.Equal(4, SharedData.score);
		Assert.Equal(1, SharedData.noteStreak);
	}

	[Fact]
	public void PauseResumeRestartAndLearn()
	{
		MagicPianoGamePlay g = Play(Notes(3));
		TapBelow(-1.5f);
		TestGame.Do("tap PauseBtn");
		Assert.Equal(GameState.Paused, g.currentState);
		float y = Front().transform.position.y;
		TestGame.Do("wait 2");
		// While the game is paused the combo does not move.
		Assert.Equal(y, Front().transform.position.y);
		TestGame.Do("tap PopUpPauseGame/Resume");
		Assert.Equal(GameState.Playing, g.currentState);
		Assert.Null(GameObject.Find("PopUpPauseGame"));

		TestGame.Do("tap PauseBtn");
		TestGame.Do("tap PopUpPauseGame/Restart");
		Assert.Equal(GameState.Playing, g.currentState);
		Assert.Equal(0, SharedData.score);
		Assert.Equal(3, SharedData.Notessize);
		TestGame.Do("wait 0.5");
		NoteCombo[] combos = UnityEngine.Object.FindObjectsOfType<NoteCombo>();
		Assert.Equal(3, combos.Length);
		// Restart clears the score and rebuilds the three single-note combos.
		Assert.All(combos, c => Assert.Equal(1, c.NumNoteExisted));

		TestGame.Do("tap PauseBtn");
		TestGame.Do("tap PopUpPauseGame/LearnSong");
		Assert.True(SharedData.learnSong);
		TestGame.Do("wait 10");
		// In learn mode the front combo stops at -3 and waits there instead of passing.
		Assert.Equal(-3f, Front().transform.position.y, 3);
		TestGame.Do("tap PauseBtn");
		Assert.NotNull(GameObject.Find("PopUpLearnSong/resumeBtn"));
		TestGame.Do("tap PopUpLearnSong/PlayNow");
		Assert.False(SharedData.learnSong);
		Assert.Equal(GameState.Playing, g.currentState);
		TestGame.Do("tap PauseBtn");
		TestGame.Do("tap PopUpPauseGame/ChangeSong");
		Assert.Equal("SongBookScreen", SSSceneManager.Instance.currentScreen);
	}

	[Fact]
	public void RankPlayAndLearningHaveTheirOwnEndings()
	{
		MagicPianoGamePlay g = Play(Notes(1), setup: () => SharedData.playRank = true);
		// The playRank flag is cleared on entering play, yet the rank pause popup and the rank
		// screen are still used.
		Assert.False(SharedData.playRank);
		TestGame.Do("tap PauseBtn");
		Assert.NotNull(GameObject.Find("PopUpPauseRank"));
		TestGame.Do("tap PopUpPauseRank/Resume");
		RunUntil(() => g.currentState == GameState.Finished);
		Assert.Equal("PlayRankScreen", SSSceneManager.Instance.currentScreen);

		g = Play(Notes(1), setup: () => SharedData.learnSong = true);
		// In learn mode, touching the last note ends the song and shows the learn popup without
		// its resume button.
		TapBelow(-2.9f);
		Assert.Equal(GameState.Finished, g.currentState);
		Assert.NotNull(GameObject.Find("PopUpLearnSong"));
		Assert.Null(GameObject.Find("PopUpLearnSong/resumeBtn"));
	}
}
