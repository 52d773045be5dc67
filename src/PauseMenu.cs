/*
 * Pause menu that tracks whether it is showing and handles returning to the main menu, registering
 * itself with the offline panel auto-hide while it exists.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public static PauseMenu Instance { get; private set; }
    public GameObject HUDOfflineGraph;
    public bool IsActive;

    public void LoadMainMenu()
    {
        // Skills assessments leave through the assessment's exit popup, so the shutdown and queue
        // resume below are skipped.
        if (CGameManager.instance != null && CGameManager.instance.currentGameType == CGameManager.GAME_RULES_TYPE.SkillsAssessment)
        {
            MenuManager.SlideOutAll();
            SkillsAssessmentController.Instance.ShowExitPopup();
        }
        else
        {
            if (CGameManager.instance != null)
            {
                CGameManager.instance.RequestShutdown(false);
            }
            else
            {
                // With no game manager there is no shutdown to request, so the scene loads
                // directly.
                Application.LoadLevel("Main");
            }

            APIBaseClass.ResumeRequestsQueue();
        }
    }

    void Awake()
    {      
        // A second copy destroys itself, so Instance keeps the first.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            UIOfflinePanelAutoHide.Instance.AddAutoHideTriggerPanel(gameObject);      
        }  
    }

    void OnEnable()
    {
        IsActive = true;
    }

    void OnDisable()
    {
        IsActive = false;
        // The offline label is refreshed only when a graph is assigned.
        if(HUDOfflineGraph != null) NumericDisplays.instance.SetOfflineLabel();
    }

    void OnDestroy ()
    {
        UIOfflinePanelAutoHide.Instance.RemoveAutoHideTriggerPanel(gameObject);
    }

}
