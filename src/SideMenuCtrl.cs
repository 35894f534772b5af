/*
 * Drives the side menu: Start wires the canvas camera, registers the singleton, caches the user
 * profile and counts the achievements that are ready to claim for the badge. Showing and hiding
 * toggle a dimming shield and fire animator triggers. A menu item hides the menu before asking
 * SceneController to switch scene. InitNotification lets Achievements push new badge counts
 * through the same display method.
 */
using System;
using DG.Tweening;
using Parse;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Caltevia.MagicPiano.Store;
using Caltevia.MagicPiano;
public class SideMenuCtrl : MonoBehaviour
{

    public Transform sideMenu;
    private RectTransform sideMenuRect;
    private Vector2 moveDistance;
    private float moveTime = 0.25f;

    public GameObject blackShield;
    public RectTransform canvas;

    private bool loadDataFromFacebookComplete = false;
    private bool loadIMGFromFacebookComplete = false;
    private System.Threading.Tasks.Task taskSaveDataWithParse;
    private byte[] bytesIMG = null;
    public event Action OnCompleteLoginFb;
    public Animator menuAnm;
    static WaitForSeconds waitFacebookDownload = new WaitForSeconds(0.2f);
    UserProfille userProfile;
    /// <summary>
    /// Set in Start, so it is null before this object's Start runs.
    /// </summary>
    public static SideMenuCtrl Instance
    {
        get;
        private set;
    }

    public Canvas m_Canvas;
    void Start()
    {
        m_Canvas.worldCamera = MagicPiano.Instance.m_camera;
        SideMenuCtrl.Instance = this;
        // CheckNotification reads this cached profile, so calling it before Start throws.
        userProfile = SharedData.GetUserProfile();

        var anchor = transform;
        sideMenuRect = sideMenu.GetComponent<RectTransform>();
        moveDistance = new Vector2(sideMenuRect.rect.width, 0);
        blackShield.SetActive(false);
        CheckNotification();
    }
    public GameObject _notificationIcon;
    public void InitNotification() {
        Debug.Log("InitNotification");
        // Removing first keeps a single subscription however often InitNotification runs.
        Achievements.onShowNotification -= OnShowNotification;
        Achievements.onShowNotification += OnShowNotification;
    }
    public void ShowMenu()
    {
        blackShield.SetActive(true);
        menuAnm.SetTrigger("show");
    }

    public void HideMenu()
    {
        blackShield.SetActive(false);
        menuAnm.SetTrigger("hide");
    }
    public void CheckNotification() {
        int numberNotification = 0;
        List<Achievement> collection = userProfile.AchievementsCollection;
        if(collection != null){
            foreach(Achievement achieve in collection){
                // Counts achievements whose requirements are met but which are not yet unlocked: 3
                // of 3 and locked counts, while 3 of 3 unlocked or 2 of 3 does not.
                if(achieve.CollectedRequirementsCount >= achieve.NumberOfRequirements && !achieve.IsUnlocked){
                    numberNotification ++;
                }
            }
        }
        OnShowNotification(numberNotification);
    }
    public void OnShowNotification(int numberNotification) {
        if (numberNotification <= 0) {
            _notificationIcon.SetActive(false);
           
        } else {
            // The count text lives on the icon's first child.
            _notificationIcon.transform.GetChild(0).GetComponent<Text>().text = numberNotification.ToString();
            _notificationIcon.SetActive(true);
        }
    }
    public void OnItemButtonClicked(string buttonName)
    {
        HideMenu();
        SceneController.Instance.ChangeScene(buttonName, true, null);
    }

    public void OnBlackShieldClicked()
    {
        HideMenu();
    }

    private void UploadUserprofileIntoParse(UserProfille userProfile)
    {
        // Writes the profile to the local file named by SharedData.userInLocal.
        GenericSaveLoad.SaveObjectToFile(userProfile, SharedData.userInLocal);
    }
}
