using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Manages the user History Panel
/// </summary>
public class HistoryPanel : MonoBehaviour
{
    /// <summary>
    /// Changing this also changes the zero-padding threshold in SetCurrentSelected.
    /// </summary>
    private const int MaxItemsPerPage = 10;
	public UIToggle practiceButton;
	public UIToggle challengesButton;
	public UIToggle gameImprovementButton;

	public GameObject practiceButtonHighlight;
	public GameObject challengeButtonHighlight;

	public SessionGraph sessionHistoryPanel;
	public GameObject parentPanel;
	public GameObject headerObject;
	public GameObject historyRow;

	public int headerObjectHieght;
	public int historyRowHeight;

	public UILabel SpecialLabel;// Label for the 4th column so far

	public TargetPracticePerformancePanelMenuView PerformancePanelMenuView;
	public CGFinalResultsUIManager ChallengeLeaderboardView;
    public SkillsAssessmentSetupView SAPerformanceView;

	private float currentYPosition;

    // stores the current selected table type.
    public DatabaseManager.QueryType _selectedHistoryType  = DatabaseManager.QueryType.Practices;

	[SerializeField]
	private List<GameObject> rowObjects = new List<GameObject> ();
	private bool currentIsPracticeSelected;

	
	private string currentYearSelected = String.Empty;
	private string currentMonthDaySelected = String.Empty;
	
	private bool clearedOnDisable = false;

    #region Paging Fields

    /// <summary>
    ///     Button being clicked to go to previous page
    /// </summary>
    public UIButton PrevButton;

    /// <summary>
    ///     Button being clicked to advance to next page 
    /// </summary>
    public UIButton NextButton;

    /// <summary>
    ///     Display pages vs total pages
    /// </summary>
    public UILabel PagesLabel;

    /// <summary>
    ///     Current Page since load
    /// </summary>
    private int _currentPage;

    /// <summary>
    ///     ToTal size of the pages vs records per page
    /// </summary>
    private int _totalPages;

    /// <summary>
    ///     Object used to load the HistoryActivitiesData
    /// </summary>
    private HistoryActivityData[] _historyActivityDatas;

    #endregion
    /// <summary>
    ///     Static instance for this class, although CAUTION: its created
    ///     only when this class is Awaked
    /// </summary>
    private static HistoryPanel instance = null;

    /// <summary>
    ///     Access to the only class instance
    /// </summary>
    public static HistoryPanel Instance()
    {
        // Null until an instance has run Awake.
        return instance;
    }

    // Called when you load the scene
    private void Awake()
    {
        // The first instance to wake is kept, and later ones never replace it.
        if (instance == null)
        {
            instance = this;
        }
    }
    void OnEnable()
    {
        // PopulateTables recalculates the page count afterwards, so this only covers the case with
        // no reload.
        ResetPages();
        // Rows are destroyed on disable, so they are rebuilt only after a disable and not on the
        // first enable.
        if (clearedOnDisable == true)
        {
            clearedOnDisable = false;
            //reset back in database mode
            PopulateTables();
        }
    }

    void OnDisable()
	{
		clearedOnDisable = true;
		ClearData();
	}

    // UI REQUEST TO SWITCH TO PRACTICE TABLE TYPE
	public void UICall_OpenPracticeHistory()
	{
		if (practiceButton.value)
		{
		    _selectedHistoryType = DatabaseManager.QueryType.Practices;
		    SpecialLabel.text = "GREEN PERFORMANCE";
			PopulateTables();
		}
	}

    // UI REQUEST TO SWITCH TO CHALLENGES TABLE TYPE
	public void UICall_OpenChallengesHistory()
	{
		if (challengesButton.value)
		{
		    _selectedHistoryType = DatabaseManager.QueryType.Challenges;
			SpecialLabel.text = "LEADERBOARD";
			PopulateTables();
		}
	}

    // UI REQUEST TO SWITCH TO IMPROVEMENT TABLE TYPE
    public void UICall_OpenGameImprovementHistory()
    {
        if (gameImprovementButton.value)
        {
            _selectedHistoryType = DatabaseManager.QueryType.GameImprovements;
            SpecialLabel.text = "SKILLS PERFORMANCE";
            PopulateTables();
        }
    }

    /// <summary>
    ///     Gets HistoryActivitiesData
    /// </summary>
    public void PopulateTables()
	{
        // When no user is logged in, nothing changes and any existing rows stay.
        if(ApplicationDataManager.instance.isUserLoggedIn)
        {
            // GET DATA
            _historyActivityDatas = DatabaseManager.GetHistoryActivityDataByUser(ApplicationDataManager.instance.currentPlayerProfile.customerID, _selectedHistoryType);

            // This also returns paging to the first page.
            CalculateTotalPages(_historyActivityDatas.Length);

            if (_historyActivityDatas.Length == 0)
            {
                ClearData();
                // EMPTY DATABASE state ...
            }
            else
            {
                CreateHistoryTable();
            }
        }
    }

    /// <summary>
    ///     Initializes and populates the History Table
    /// </summary>
    public void CreateHistoryTable()
	{
		ClearData();
		CreateRows();
	}

	// MAKE TABLE AS LOG AS THEIR SHOTS
	private List<TFlightData> GetShotsHistory(DateTime sessionDate, int activityId)
	{
	    // Stores the date so that DeleteSession targets this session.
	    SetCurrentSelected(sessionDate.Year.ToString(), sessionDate.Month, sessionDate.Day);

		return GetHistoryShotsAsFlightData(activityId);
	}

    private static List<TFlightData> GetHistoryShotsAsFlightData(int activityId)
    {
        return DatabaseManager.GetHistoryShotsAsFlightData(activityId).ToList();
    }

	private void SetCurrentSelected(string year, int month, int day)
	{
		currentYearSelected = year;

		var dayText = day.ToString();
		var monthText = month.ToString();

		if (day < MaxItemsPerPage)
		{
			dayText = "0" + day.ToString();
		}

		if (month < MaxItemsPerPage)
		{
			monthText = "0" + month.ToString();
		}

		// Zero-padded, e.g. month 3 and day 7 give "03-07".
		currentMonthDaySelected = monthText + "-" + dayText;
	}

	public void DeleteSession()
	{
        // Deletion is keyed by table type, year and "MM-dd", so every session on that date is
        // affected.
        DatabaseManager.MarkSessionDeleted(_selectedHistoryType, currentYearSelected, currentMonthDaySelected);
        // Reloads the table and returns to the first page.
        PopulateTables();
    }

    /// <summary>
    ///     Actually Creates rows in the table
    /// </summary>
    private void CreateRows()
	{
		MakeSessionRows();
	}

	private void MakeSessionRows()
	{
	    // the rowIndex is what row were in on the ui table. +1 because we start at 1, not zero
		var rowIndex = 1;
	    
	    for (int i = 0; i < MaxItemsPerPage; i++)
	    {
	        // E.g. page 2 (zero-based) with slot 4 gives item 24.
	        var itemIndex = ItemIndexOnCurrentPage(i);

	        if (itemIndex >= _historyActivityDatas.Length)
	        {
	            break;
	        }

            var item = _historyActivityDatas[itemIndex];
            var clone = UnityEngine.GameObject.Instantiate(historyRow);
            var label = clone.GetComponent<HistoryRowLabels>();

            clone.transform.parent = parentPanel.transform;
            clone.transform.localScale = Vector3.one;
            // Row n sits (n-1) row heights below the top. With a height of 40, row 3 lands at 552
            // - 80 = 472.
            clone.transform.localPosition = new Vector3
            (
                -77f,
                (rowIndex - 1) * (-historyRowHeight) + currentYPosition,
                0f
            );

	        var numberShots = 0;
            // GET SHOTS FOR EACH SESSION
            // AKA SHOTS IN SESSION
	        if (item.ShotsData == null)
	        {
	            //------/ no shots fetched (when pages are loaded) /------
                item.ShotsData = GetHistoryShotsAsFlightData(item.MainActivityId);
	        }

            // Fetched shots stay on the item, so revisiting a page or opening the session reuses
            // them without another query.
            if (item.ShotsData != null && item.ShotsData.Count > 0)
	        {
	            numberShots = item.ShotsData.Count;
	        }
	        else
	        {
	            // A session with no shots is logged as an error; its row shows 0 shots.
	            String error = "Error! While fill History row data, Master activity shots <= 0";
                AppLog.Log(error, isError:true);
	        }

	        label.HistoryActivityData = item;
	        label.dateTime = item.StartTime;
	        // "g" gives the short date and time in the current culture.
	        label.SetLabels(label.dateTime.ToString("g"), CreateFormattedTimeEntry(item.DurationInSeconds), item.ClubsUsed.Length.ToString(), numberShots.ToString());
	        label.ActivityId = item.MainActivityId;
	        label.HistoryManager = this;

            switch (_selectedHistoryType)
            {
                case DatabaseManager.QueryType.Practices:
                    label.SetPGAvailable(DatabaseManager.QueryExistsSubActivity(item.MainActivityId));
                    break;
                case DatabaseManager.QueryType.Challenges:
                    var isTrackedCGAvailable = DatabaseManager.DoesChallengeHaveLeaderboard(item.MainActivityId);
                    label.SetChallengeIcon(item.ActivityType, 
                                           !isTrackedCGAvailable);
                    break;
                case DatabaseManager.QueryType.GameImprovements:
                    label.SetSkillsAssessmentIcon(false);
                    break;
            }
            // Lets a drag that starts on a row scroll the whole list.
            UIDragScrollView dragScrollView = clone.GetComponentInChildren<UIDragScrollView>();
            dragScrollView.scrollView = parentPanel.GetComponent<UIScrollView>();

            rowObjects.Add(clone);
	        rowIndex++;
		}

		currentYPosition -= (historyRowHeight * _historyActivityDatas.Length);
	}

	public void OpenSessionHistory()
	{
		sessionHistoryPanel.OpenTable();
		this.transform.gameObject.SetActive(false);
	}

	public void OpenSessionHistory (int activityId, DateTime sessionDate, string uiLabel, HistoryActivityData historyActivityData)
    {
        List<TFlightData> shotData;

        if (historyActivityData.ShotsData == null)
        {
            shotData = GetShotsHistory(sessionDate, activityId);
        }
        else
        {
            shotData = historyActivityData.ShotsData;
            SetCurrentSelected(sessionDate.Year.ToString(), sessionDate.Month, sessionDate.Day);
        }

        // The shots list is passed by ref, along with whether the practice tab is selected.
        sessionHistoryPanel.OpenTable (ref shotData, practiceButton.value, uiLabel);
		GameObject movable  = sessionHistoryPanel.transform.FindChild ("HistoryToggleObject").gameObject;
		var slider = NGUITools.AddMissingComponent <SlideInAndOut>(movable);
		MenuManager.SlideIn (slider);
	}

	private void ClearData()
	{
		foreach (GameObject rowObject in rowObjects)
		{
			// Rows are destroyed immediately so they are gone before new rows are created in the
			// same frame.
			DestroyImmediate (rowObject);
		}
		rowObjects.Clear ();
		// Rows are placed from this top position downward.
		currentYPosition = 552f;
		parentPanel.GetComponent<UIScrollView>().ResetPosition();
	}

    /// <summary>
    ///     Returns formatted seconds string to either Mins/hrs/days
    /// </summary>
    private string CreateFormattedTimeEntry(int seconds)
	{
		var mins = seconds / 60;

        // NOTE: 0 min logged means it really 1 whole minute(not 59.5 just round up)
        if (mins == 0)
        {
            // Anything under 60 seconds, including zero, shows as 1 MIN.
            mins = 1;
        }

        // Up to 60 minutes stays in minutes. E.g. 61 minutes gives "1:1 HRS", with minutes not
        // zero-padded.
        if (mins > 60)
        {
            if (mins > 1440)
            {
                // E.g. 1500 minutes gives "1 DAYS / 1:0 HRS".
                var days = mins / 1440;
                var remainMin = mins % 1440;

                return days.ToString() + " DAYS / " + (remainMin / 60) + ":" + (remainMin % 60) + " HRS"; 
            }

            return (mins / 60) + ":" + mins % 60 + " HRS";
        }
        else
        {
            return mins + " MIN"; 
        }
	}

    /// <summary>
    ///     Called when someone clicks on the Pg of a selected row on a history table
    ///     NOTE: Assumes _selectedHistoryType eq to DatabaseManager.QueryType.Practices
    /// </summary>
    public void ShowPGPerformance(int activityId, DateTime activityStartTime)
    {
        // The date is always formatted in en-US, e.g. "Monday, Mar 07", whatever the device
        // culture.
        PerformancePanelMenuView.Show
        (
            DatabaseManager.GetTargetGreenPerformanceForParentActivity(activityId).ToList(),
            activityStartTime.ToString("dddd, MMM dd", CultureInfo.CreateSpecificCulture("en-US"))
        );
    }

    /// <summary>
    ///     Called when someone clicks on the challenges icon of a selected row on a history table
    /// </summary>
    public void ShowChallengeLeaderboard(int activityId, CGameManager.GAME_RULES_TYPE challengeType)
    {

        // Challenge types not listed below fall back to yards.
        CGameScoreCard.POINTS_TYPE pointsType = CGameScoreCard.POINTS_TYPE.YARDS;

        switch (challengeType) 
        {
            case CGameManager.GAME_RULES_TYPE.LongDrive:
                pointsType = CGameScoreCard.POINTS_TYPE.YARDS;

                break;
            case CGameManager.GAME_RULES_TYPE.ClosestToPin:
                pointsType = CGameScoreCard.POINTS_TYPE.INCHES;

                break;
            case CGameManager.GAME_RULES_TYPE.Bullseye:
                pointsType = CGameScoreCard.POINTS_TYPE.POINTS;

                break;
        } 


        var challengeHistoryData = DatabaseManager.GetChallengeHistory(activityId);

        var rounds = challengeHistoryData.AllShotScores.Length;

        string allShots = "(";

        foreach (var i in challengeHistoryData.AllShotScores)
        {
            allShots = allShots + i.ToString("F0") + ", ";
        }

        //remove the last comma
        allShots = allShots.TrimEnd(',',' ') + ")";

        Debug.Log(string.Format("rounds:{0}, bestShot:{1}, all shots:{2}", rounds, challengeHistoryData.BestScore,
            allShots));

        // The shot panel count is rounded up to 3 or 6: 1–2 become 3 and 4–5 become 6. Exactly 3,
        // or 6 and above, stay as they are.
        if (rounds < 3)
        {
            rounds = 3;
        }
        else if (rounds > 3 && rounds < 6)
        {
             rounds = 6;
        }

        ChallengeLeaderboardView.CleanShotPanels();

        ChallengeLeaderboardView.SetUp(rounds, pointsType);

        for (int i = 0; i < challengeHistoryData.AllShotScores.Length; i++)
        {
            // Scores are compared as whole-number strings, so every shot that rounds to the best
            // score is marked.
            bool isBestScore = challengeHistoryData.AllShotScores[i].ToString("F0").Equals(challengeHistoryData.BestScore.ToString("F0"));
            string shotScoreFormatted = GetFormattedScoreString(challengeHistoryData.AllShotScores[i], pointsType);
            ChallengeLeaderboardView.UpdateHistoryShot(i, shotScoreFormatted, isBestScore);
        }

        // Fetches up to 8 scores. The last flag is true only for ClosestToPin.
        var topScores = DatabaseManager.GetChallengeTopScores(activityId, CGFinalResultsUIManager.topScoreEntries, challengeType == CGameManager.GAME_RULES_TYPE.ClosestToPin);

        for(int i = 0; i < topScores.Length; i++)
        {
            string scoreFormatted = GetFormattedScoreString(topScores[i].Score, pointsType);
            ChallengeLeaderboardView.UpdateHistoryRow(i, topScores[i].Date, scoreFormatted, false);
        }

        ChallengeLeaderboardView.Show();
    }

    /// <summary>
    ///     Score formatting depending on pointsType
    /// </summary>
    private string GetFormattedScoreString(float score, CGameScoreCard.POINTS_TYPE pointsType)
    {
        switch (pointsType)
        {
            case CGameScoreCard.POINTS_TYPE.YARDS:
                return string.Format("{0:F0} YDS", score);
            case CGameScoreCard.POINTS_TYPE.POINTS:
                // Points are not rounded, so fractional scores show their decimals.
                return string.Format("{0} PTS", score);
            case CGameScoreCard.POINTS_TYPE.INCHES:
                // Float extremes stand in for no result and display as "-".
                if (score >= float.MaxValue || score <= float.MinValue)
                {
                    return "-";
                }

                // Converts yards to inches, e.g. 0.5 yards becomes 18 inches, shown as 1'6".
                score = score * 36;
                int feet = (int)score / 12;
                int inch = (int)score - (feet * 12);

                return string.Empty + feet + "'" + inch + "\"";
            default:
                return string.Empty;
        }
    }

    public void ShowSkillsAssessmentPerformance(int activityId, DateTime activityStartTime)
    {
        var saData = DatabaseManager.GetHistorySkillAssessments(activityId, activityStartTime);
        SAPerformanceView.Init(saData);
        SAPerformanceView.Show();
    }

    #region Pagination
    /// <summary>
    ///     Calculates How many total pages and how many records per page
    ///     eg. 10 totalRecords / 10 recordsPerPage = 1 total pages
    /// </summary>
    private void CalculateTotalPages(int totalRecords)
    {
        //---------/ reset on update /---------
        _currentPage = 0;

        if (totalRecords == 0)
        {
            _totalPages = 1;
        }
        
        // Holds the zero-based index of the last page. E.g. 25 records give 24 / 10 = 2, shown as
        // "Page 1 of 3". Zero records give -1 / 10 = 0, because integer division truncates toward
        // zero.
        _totalPages = (totalRecords-1) / MaxItemsPerPage;

        UpdatePagesLabel();
    }

    /// <summary>
    /// Returns current given index - on current page
    /// </summary>
    private int ItemIndexOnCurrentPage(int index)
    {
        return _currentPage * MaxItemsPerPage + index;
    }
    #region Events
    public void NextPageClicked()
    {
        //------/ Make sure we have something to skip to /------
        if (_currentPage >= _totalPages)
        {
            return;
        }

        _currentPage++;
        UpdatePagesLabel();
        CreateHistoryTable();
    }

    public void PrevPageClicked()
    {
        //------/ Make sure we go back on limit /------
        if (_currentPage <= 0)
        {
            return;
        }

        _currentPage--;
        UpdatePagesLabel();
        CreateHistoryTable();
    }
    #endregion
    private void UpdatePagesLabel()
    {
        // Both numbers are stored zero-based and shown one-based.
        PagesLabel.text = string.Format("Page {0} of {1}", _currentPage + 1,_totalPages + 1);
    }

    private void ResetPages()
    {
        _currentPage = 0;
        _totalPages = 0;
        UpdatePagesLabel();
    }

    #endregion
}
