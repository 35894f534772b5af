/*
 * Shows the newest daily-challenge songs as pages of a horizontal snap scroll, with a leaderboard
 * for the page in view. On enable it asks a Parse cloud function for the server time, then queries
 * the "DailyChallenge" class for its three newest rows, fills the song slots and shows the
 * leaderboard for the current page. Each page's top-50 list is fetched once and cached in
 * playersInSongDailly, so dragging to a page either redraws from cache or starts a fetch. The
 * player's own saved entry is read from a local file, cached per page and shown in a separate row;
 * while that row is visible the list is pushed down 60 units. Every Parse continuation is queued
 * onto the main thread through Loom before it touches Unity objects or these fields.
 */
using System.Collections;
using System.Collections.Generic;
using Parse;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;
using System;
using UnityEngine.UI.Extensions;

public class DailyChellengeScreen : SSController
{
    public Canvas m_Canvas;

    private int currScrollSnap;
    public HorizontalScrollSnap horizontalScrollSnap;

    private List<DailyChallengeModel> listSongsDailychellenge;
    public  List<Transform> horizontalSongsDaillyTransfroms;

    private List<UserRankDailyChallenge>[] playersInSongDailly;
    public List<UserRankDailyChallenge> listContentLeaderBoard;
    public ScrollRect backGroundScroolRect;
    private DateTime timeServer;
    private Vector3 loopScrollPos;
    public GameObject progressLoading;

    public GameObject containerHorizontalScroll;
    public LoopVerticalLeaderBoard loopScrollRectLeaderBoard;
    public RectTransform contentBackground;

    #region Singleton implementation
    /// <summary>
    /// Lazy singleton lookup: the first read searches the scene, and it can still return null,
    /// logging only a warning.
    /// </summary>
    public static DailyChellengeScreen Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<DailyChellengeScreen>();

                if (instance == null) {
                    Debug.LogWarning("achievements instance is null");
                }
            }

            return instance;
        }
    }
    private static DailyChellengeScreen instance;
    #endregion

    /// <summary>
    /// Keeps the first instance and destroys only this component on any duplicate. Each run resets
    /// the song list and the three-slot caches, so everything fetched on an earlier visit is
    /// dropped and loaded again.
    /// </summary>
    public override void OnEnableFS()
    {
        Loom.Instance.CheckInitial();
        if (instance != null && instance != this) {
			Destroy (this);
			return;
		} else if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this);
		}

        m_Canvas.worldCamera = MagicPiano.Instance.m_camera;

        // Removing the handler before adding it keeps one subscription however many times the
        // screen is re-enabled.
        horizontalScrollSnap.endDragEvent -= HandleendDragEvent;
        horizontalScrollSnap.endDragEvent += HandleendDragEvent;

        listSongsDailychellenge = new List<DailyChallengeModel>();

        // Three slots, indexed by snap page, match the Limit(3) song query; a null slot means that
        // page's leaderboard has not been requested.
        playersInSongDailly = new List<UserRankDailyChallenge>[3];

        listContentLeaderBoard = new List<UserRankDailyChallenge>();

        listRankCurrPlayerInDailyChallenge = new UserRankDailyChallenge[3];

        loopScrollPos = loopScrollRectLeaderBoard.transform.localPosition;
    }

    /// <summary>
    /// Starts the load chain: server time must be stored before GetDailyChallengeSong runs, because
    /// IsPlayDailyChallenge measures each song's age against it. A failed call goes straight to the
    /// failure branch of isCompleteLoadDailychallege.
    /// </summary>
    public void GetTimeServer()
    {
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		ParseCloud.CallFunctionAsync<IDictionary<string, object>>("GetTimeServer", parameters).ContinueWith(t => {
			// Parse continuations run off the main thread, and Unity objects may only be touched
			// on the main thread, hence the queue.
			Loom.Instance.QueueOnMainThread(() => {
				if (t.IsCompleted) {
					if (t.IsFaulted) {
						isCompleteLoadDailychallege(false, t.Exception.InnerException.Message, null);
					} else {
						IDictionary<string, object> response = t.Result;
                        timeServer = PianoUtils.UnixTimeToDateTime((long)response["server_time"]);
                        GetDailyChallengeSong(isCompleteLoadDailychallege);
					}
				}
			});
		});
    }

    /// <summary>
    /// Receives the index of the page the snap scroll settled on and shows that page's leaderboard.
    /// </summary>
    private void HandleendDragEvent(int currentScreen)
    {
        currScrollSnap = currentScreen;
        ShowLeaderBoard();
    }

    /// <summary>
    /// Reads the three newest "DailyChallenge" rows into models. Every branch calls onFinished
    /// exactly once; on any failure the list is empty and the flag is false.
    /// </summary>
    public void GetDailyChallengeSong(System.Action<bool,string,List<DailyChallengeModel>> onFinished)
    {
        
        List<DailyChallengeModel> listDailyCh = new List<DailyChallengeModel>();
        bool suseed = false;
        string mess = "fail data table";
        var DailyChMd = from dailych in ParseObject.GetQuery("DailyChallenge")
                        orderby dailych.CreatedAt descending
                        select dailych;
        DailyChMd = DailyChMd.Limit(3);
        DailyChMd.FindAsync().ContinueWith(t =>
            {
                print("connect parsed");
                Loom.Instance.QueueOnMainThread(() =>
                {
                    if (t.IsCompleted)
                    {
                        if (t.IsFaulted)
                        {
                            mess = "no data daily";
                            Debug.Log(mess);
                        }

                        else
                        {
                            suseed = true;
                                               
                            var results = t.Result;
                            foreach (var data in results)
                            {
                                DailyChallengeModel insD = new DailyChallengeModel();
                                insD.index = data.Get<int>("index");
                                insD.songName = data.Get<string>("songname");
                                insD.singer = data.Get<string>("singer");
                                insD.linkMidi = data.Get<string>("linkmidi");
                                insD.decription = data.Get<string>("decription");
                                insD.reward = data.Get<int>("reward");
                                insD.idsongname = data.Get<string>("idsong");
                                insD.createdAt = data.CreatedAt.Value;
                                listDailyCh.Add(insD);
                            }
                        }
                        onFinished(suseed, mess, listDailyCh);
                    }
                    else
                    {
                        mess = "internet ploplem";
                        Debug.Log(mess);
                        onFinished(suseed,mess, listDailyCh);
                    }
                });
            });
    }
    /// <summary>
    /// Callback of the song query. On success the list is stored, slots are filled and the
    /// leaderboard for currScrollSnap (0 on first load) is shown; on failure the spinner is hidden
    /// and an error popup opens.
    /// </summary>
    void isCompleteLoadDailychallege(bool suseed,string s, List<DailyChallengeModel> listDCh)
    {
        if(suseed)
        {
            listSongsDailychellenge = listDCh;
            InitUIHorizontalScroll();
            ShowLeaderBoard();
        }
        else
        {
            Debug.Log(s);
            progressLoading.SetActive(false);
            SSSceneManager.Instance.PopUp("PopUpFailConnectFB");
        }
    }

    /// <summary>
    /// Pairs slot i with song i. When there are fewer songs than slots, the index throws; the catch
    /// recycles and removes that slot, and i-- retries the same index, which now holds the next
    /// slot. Example: 3 slots and 2 songs leave 2 slots. An exception from InitUI or
    /// IsPlayDailyChallenge also removes its slot.
    /// </summary>
    public void InitUIHorizontalScroll()
    {
        for (int i = 0; i < horizontalSongsDaillyTransfroms.Count; i++)
		{
            try
                {
                    horizontalSongsDaillyTransfroms[i].GetComponent<HorizontalScrollDailly>().InitUI(i, listSongsDailychellenge[i], IsPlayDailyChallenge(i));
                }
            catch (System.Exception)
                {
                    horizontalSongsDaillyTransfroms[i].gameObject.Recycle();
                    horizontalSongsDaillyTransfroms.Remove(horizontalSongsDaillyTransfroms[i]);
                    i--;
                }
            
		}
    }

    /// <summary>
    /// Fetches the top 50 rows by descending score from the Parse class named by the song's idsong.
    /// The page index is passed back with the result so the callback knows which cache slot it
    /// belongs to, even after the user scrolls away.
    /// </summary>
    public void GetUserPlayDailly(int index,System.Action<bool, string, int, List<UserRankDailyChallenge>> onFinished)
    {

        List<UserRankDailyChallenge> listUserProfile = new List<UserRankDailyChallenge>();
        bool suseed = false;
        string mess = "fail data table";
        var allPlayerQuery = from allPlayerDaily in ParseObject.GetQuery(listSongsDailychellenge[index].idsongname)
                             orderby allPlayerDaily["score"] descending
                             select allPlayerDaily;

        allPlayerQuery = allPlayerQuery.Limit(50);

        allPlayerQuery.FindAsync().ContinueWith(t =>
        {
            Loom.Instance.QueueOnMainThread(() =>
            {
                print("connect parsed rank");
                if (t.IsCompleted)
                {
                    if (t.IsFaulted)
                    {
                        mess = "fail rank";
                        onFinished(suseed, mess, index, listUserProfile);
                    }

                    else
                    {
                        mess = "complete result rank";

                        suseed = true;
                        var results = t.Result;
                        foreach (var playerData in results)
                        {
                            UserRankDailyChallenge usP = new UserRankDailyChallenge();
                            usP.playerName = playerData.Get<string>("username");
                            usP.score = playerData.Get<int>("score");
                            usP.fbID = playerData.Get<string>("fbid");
                            listUserProfile.Add(usP);

                        }


                        onFinished(suseed,mess, index, listUserProfile);
                    }
                }
                else
                {
                    mess = "internet ploplem";
                    
                    onFinished(suseed, mess, index, listUserProfile);
                }
            });
        });

    }

    /// <summary>
    /// Stores the result, but redraws only if the user is still on that page. On failure the slot
    /// goes back to null, so the next ShowLeaderBoard for that page fetches again.
    /// </summary>
    private void FinishedGetRank(bool suseed, string s, int index, List<UserRankDailyChallenge> listUserProfile)
    {
        if (suseed)
        {

            playersInSongDailly[index] = listUserProfile;
            if (index == currScrollSnap)
                UpdateContent(playersInSongDailly[index]);
        }

        else
        {
            Debug.Log(s);
            playersInSongDailly[index] = null;
            progressLoading.SetActive(false);
            SSSceneManager.Instance.PopUp("PopUpFailConnectFB");
        }
    }

    /// <summary>
    /// Setting an empty list before the request marks it as in flight. A repeat call for the same
    /// page, such as a second drag, draws that empty list instead of sending a second query.
    /// </summary>
    private void ShowLeaderBoard()
    {
        Debug.Log("Show leaderboard" + currScrollSnap);
        if (playersInSongDailly[currScrollSnap] == null)
            {
                playersInSongDailly[currScrollSnap] = new List<UserRankDailyChallenge>();
                GetUserPlayDailly(currScrollSnap, FinishedGetRank);

            }

            else
            {
                
                UpdateContent(playersInSongDailly[currScrollSnap]);
            }
    }

	/// <summary>
	/// Copies the rows into listContentLeaderBoard for the loop scroll and sizes the background at
	/// 60 units per row plus 400; for example, 50 rows give 3400. _starRefill is the first cell
	/// index passed to RefillCells.
	/// </summary>
	public void UpdateContent(List<UserRankDailyChallenge> _list, int _starRefill = 0)
	{
        Debug.Log("updatecontent");
        listContentLeaderBoard.Clear();
		listContentLeaderBoard.AddRange(_list);
    

		Debug.Log(listContentLeaderBoard.Count);
        loopScrollRectLeaderBoard.totalCount = _list.Count;
        contentBackground.sizeDelta = new Vector2(contentBackground.sizeDelta.x, _list.Count * 60 + 400);

        // The player row is shown only when a saved entry exists for this page and its score is
        // above zero. A rank of zero or less means the rank is not known yet, so it is requested
        // from the server.
        if (ShowCurrentUser(currScrollSnap) && listRankCurrPlayerInDailyChallenge[currScrollSnap].score > 0)
        {
			if (listRankCurrPlayerInDailyChallenge[currScrollSnap].score > 0)
			{
                if (listRankCurrPlayerInDailyChallenge[currScrollSnap].rank <= 0)
				{
					try
					{
						// The page is captured now because the rank reply can arrive after the
						// user has moved to another page. The row is drawn only if that page is
						// still current.
						int indexSong = currScrollSnap;
						ParseManager.Instance.GetPlayerRank(listRankCurrPlayerInDailyChallenge[currScrollSnap].score, listSongsDailychellenge[currScrollSnap].idsongname,
						(suseed, error, _rank) =>
						{
							if (suseed)
							{

                                Debug.Log("updateprofile leaderboad");
								UserProfille curPiUser;
								if (SharedData.tempUserProfile == null)
								{
									curPiUser = SharedData.GetUserProfile();
								}

								else
								{
									curPiUser = SharedData.tempUserProfile;
								}

								listRankCurrPlayerInDailyChallenge[indexSong].fbID = curPiUser.FbID;
								listRankCurrPlayerInDailyChallenge[indexSong].playerName = curPiUser.UserName;
								listRankCurrPlayerInDailyChallenge[indexSong].rank = _rank;

								if (indexSong == currScrollSnap)
								{
									currUserCtrl.InitUI(listRankCurrPlayerInDailyChallenge[indexSong]);
									currUserCtrl.EnableCurrPlayer(true);
								}
							}

							else
							{
								Debug.Log(error);
							}
						});
					}
					catch (System.Exception e)
					{
						Debug.LogError(e);
					}

				}
				else
				{
					currUserCtrl.EnableCurrPlayer(true);
					currUserCtrl.InitUI(listRankCurrPlayerInDailyChallenge[currScrollSnap]);
				}

                // _contentDistan holds the offset already applied. Trace: it starts at 0; the
                // first draw with the row sets it to 60 and moves the list down 60. A later draw
                // with the row flips it to 0, moves nothing, and resets it to 60. So the list is
                // shifted exactly once while the row is visible.
                if(_contentDistan == 0)
                {
                    _contentDistan = 60;
                }

                else{
                    
                    _contentDistan = 0;
                }
				loopScrollRectLeaderBoard.transform.localPosition = new Vector3(loopScrollRectLeaderBoard.transform.localPosition.x, loopScrollRectLeaderBoard.transform.localPosition.y - _contentDistan);
                _contentDistan = 60;
			}
        }
			
        else
        {
            // Hiding the row moves the list back up by the offset applied earlier (60 or 0) and
            // clears it, so the list returns to its unshifted position.
            loopScrollRectLeaderBoard.transform.localPosition = new Vector3(loopScrollRectLeaderBoard.transform.localPosition.x, loopScrollRectLeaderBoard.transform.localPosition.y + _contentDistan);
            _contentDistan = 0;

            currUserCtrl.EnableCurrPlayer(false);
        }
		loopScrollRectLeaderBoard.RefillCells(_starRefill);
        
        // A value of 1 scrolls the background to its top.
        backGroundScroolRect.verticalNormalizedPosition = 1;

        // Only the first draw after OnEnable reveals the content and hides the spinner.
        if(!contentBackground.gameObject.activeSelf)
        {
            contentBackground.gameObject.SetActive(true);
            progressLoading.SetActive(false);
        }

	}

    public CurrentUserCtrl currUserCtrl;
    /// <summary>
    /// Vertical offset currently applied to the leaderboard list for the player row: either 0 or
    /// 60.
    /// </summary>
    int _contentDistan = 0;
    /// <summary>
    /// Per-page cache of the player's own entry, sized 3 in OnEnableFS; null means the entry has
    /// not been found yet.
    /// </summary>
    UserRankDailyChallenge[] listRankCurrPlayerInDailyChallenge;
    
    #region Currentplayer

	/// <summary>
	/// A cached entry returns true at once. Otherwise it loads the saved rank list and takes the
	/// last entry whose idsong matches this page's song. Last() throws when nothing matches, which
	/// yields false and leaves the slot null, so the file is read again on the next call. A missing
	/// file also yields false.
	/// </summary>
	public bool ShowCurrentUser(int _indexSong)
	{
        bool isShowCurr = false;
		if (listRankCurrPlayerInDailyChallenge[_indexSong] == null)
		{
			if (FileUtilities.IsFileExist(SharedData.filePlayerRank))
			{
				var listSongRank = GenericSaveLoad.LoadObjectFromFile<List<UserRankDailyChallenge>>(SharedData.filePlayerRank);
				try
				{
					listRankCurrPlayerInDailyChallenge[_indexSong] = listSongRank.Where(a => a.idsong == listSongsDailychellenge[_indexSong].idsongname).Last();
					isShowCurr = true;
				}
				catch (System.Exception E)
				{
                    Debug.Log(E);
                    isShowCurr = false;

				}
			}
			
		}

        else{
            isShowCurr = true;
        }

		return isShowCurr;
	}
    #endregion
    /// <summary>
    /// After login, uploads the cached score for the current page under the user's fbID, then
    /// rebuilds the slots and the leaderboard so they reflect the new state.
    /// </summary>
    private void OnCompleteLoginFb()
    {
        if (listRankCurrPlayerInDailyChallenge[currScrollSnap] != null)
        {
            ParseManager.Instance.UploadScoreInParse(listSongsDailychellenge[currScrollSnap].idsongname, listRankCurrPlayerInDailyChallenge[currScrollSnap].score, ParseUser.CurrentUser["fbID"].ToString());
        }

        InitUIHorizontalScroll();
        ShowLeaderBoard();
    }
    /// <summary>
    /// Sets the shared play mode (ranked, Hard, slow), copies the current page's song into
    /// SharedData.Songmodel, and switches to LoadingSong, which reads that model.
    /// </summary>
    public void PlayBtnTap()
    {
        Debug.Log((timeServer - listSongsDailychellenge[currScrollSnap].createdAt).TotalDays);
		SharedData.playRank = true;
		SharedData.rank = Caltevia.Games.MagicPiano.Rank.Hard;
		SharedData.gameSpeed = GameSpeed.slow;
		SongDataModel _song = new SongDataModel();
		_song.Namesong = listSongsDailychellenge[currScrollSnap].songName;
		_song.Singer = listSongsDailychellenge[currScrollSnap].singer;
		_song.Linknote = listSongsDailychellenge[currScrollSnap].linkMidi;
		_song.IdStore = listSongsDailychellenge[currScrollSnap].idsongname;
		SharedData.Songmodel = _song;

		SceneController.Instance.ChangeScene("LoadingSong", true);
    }

    /// <summary>
    /// A song is playable only if the player has no saved entry for it and it is 0 to 1 day old by
    /// server time. Example: created 20 hours before server time gives 0.83, so playable; 30 hours
    /// gives 1.25, so not playable.
    /// </summary>
    public bool IsPlayDailyChallenge(int _indexSongDaily)
    {
        Debug.Log(_indexSongDaily + "header " + (timeServer - listSongsDailychellenge[_indexSongDaily].createdAt).TotalDays);
        bool isPlayDaily = false;

        if (ShowCurrentUser(_indexSongDaily))
        {
            Debug.Log("show = true");
            isPlayDaily = false;
        }

        else
        {
            if ((timeServer - listSongsDailychellenge[_indexSongDaily].createdAt).TotalDays >= 0 && (timeServer - listSongsDailychellenge[_indexSongDaily].createdAt).TotalDays <= 1)
            {
                Debug.Log("time server" + timeServer);
                Debug.Log("time songs" + listSongsDailychellenge[_indexSongDaily].createdAt);
                Debug.Log((timeServer - listSongsDailychellenge[_indexSongDaily].createdAt).TotalDays);
                isPlayDaily = true;
            }
        }


        return isPlayDaily;

    }

    /// <summary>
    /// Paired with OnEnable so the login handler is attached only while the screen is active.
    /// </summary>
    public override void OnDisable()
    {
        SideMenuCtrl.Instance.OnCompleteLoginFb -= OnCompleteLoginFb;
    }

    public override void OnEnable()
    {
        SideMenuCtrl.Instance.OnCompleteLoginFb += OnCompleteLoginFb;
        // The fetch chain starts here, and the content stays hidden behind the spinner until the
        // first UpdateContent or a failure.
        GetTimeServer();
        contentBackground.gameObject.SetActive(false);
        progressLoading.SetActive(true);
    }

    public void Showmenu()
    {
        SideMenuCtrl.Instance.ShowMenu();
    }
}
