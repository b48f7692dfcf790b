/*
 * Runs an in-game info dialog whose tabs show rules, pay slips, ticket history, unclaimed tickets,
 * draw results, a report and a daily summary, switching between them with TabsActivate and marking
 * the pressed tab button. The history, unclaimed, result and summary tabs each build a GET URL on
 * SFSConnect.Instance.baseURL, wait for a WWW request in a coroutine, parse the JSON with LitJson
 * into GameController.Instance.gameHistory or the private result list, then destroy and re-create
 * row prefabs under the matching container. Those four tabs share one set of paging fields
 * (currentpageNumber, currentOffset, totalPages); their entry methods reset it to page 1 and
 * offset 0, and the page arrows move it by 100 entries. Ticket actions (claim, claim all, cancel,
 * reprint) work on selectedTicket, which GHClicked sets from a clicked row, and go to the server
 * as SmartFoxServer extension requests. A group of helpers turns result and seat codes into card
 * sprites or text labels for the rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using GameUtil;
using LitJson;
using Sfs2X.Entities.Data;
using UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MonoBehaviour whose public fields are wired in the Inspector. Every list container is expected
/// to hold its scroll content as the first child of its first child, which the Clear and Populate
/// methods reach through GetChild(0).GetChild(0).
/// </summary>
public class InfoPanel : MonoBehaviour
{
    /// <summary>
    /// Game id stored by EnablePanel and sent as the game parameter of every list request built
    /// below.
    /// </summary>
    public string currentGameID;
    /// <summary>
    /// Active tab. GHClicked, DetailsPressed and RefreshInfoPanel branch on it, and in those three
    /// only the HISTORY and UNCLAIM states lead to any action.
    /// </summary>
    public InfoPanelState infoState;

    public Button closeBtn;

    //Info panel tabs
    public GameObject rulesTab;
    public GameObject payCheckTab;
    public GameObject historyTab;
    public GameObject unclaimTab;
    public GameObject reportTab;
    public GameObject ResultTab;
    public GameObject summaryTab;

    //BetDetails Panel
    public GameObject betDetailsTab;
    /// <summary>
    /// Bet-detail overlay of the unclaimed tab. EnablePanel and OnInfoPressed hide both overlays;
    /// DetailsPressed shows the one that matches infoState.
    /// </summary>
    public GameObject betDetailsUNTab;

    //Calenders
    [Header("Calenders")]
    public CalendarController resultCalendar;
    /// <summary>
    /// From and to calendars of the history tab. Their date strings go out as fromDate and toDate,
    /// and AllClaimTicket parses them with long.Parse, so there they must hold a plain integer.
    /// </summary>
    public CalendarController gameHistory0;
    public CalendarController gameHistory1;
    /// <summary>
    /// From and to calendars of the unclaimed tab, read by ViewUnclaimTicketPressed,
    /// ChangeUnclaimedPage, and OnUnclaimedPressed when it is called with useDate.
    /// </summary>
    [Space]
    public CalendarController unclaimed0;
    public CalendarController unclaimed1;

    /// <summary>
    /// View buttons are turned off when a request starts and back on by the matching load coroutine
    /// once the response is parsed, so a second click cannot start another request for that list
    /// meanwhile.
    /// </summary>
    [Space]
    public Button resultViewButton;
    public Button historyViewButton;
    public Button unclaimedViewButton;
    //Prefabs
    [Header("Prefabs")]
    public GameObject paySlipSlotPrefab;
    /// <summary>
    /// Row prefab shared by the history and unclaimed lists. The Populate methods find its children
    /// by name (TicketID, BetTxt, ResultTxt and the rest), so renaming a child in the prefab makes
    /// those Find calls return null and the fill throws.
    /// </summary>
    public GameObject gameHistoryPrefab;
    public GameObject resultPrefab;
    /// <summary>
    /// Row prefab for DetailsPressed: child 0 is the label text with an image under it, child 1
    /// shows the chips and child 2 the prize.
    /// </summary>
    public GameObject BetDetailsItem;
    public GameObject summaryPrefab;

    //Constants
    [Space]
    [Header("Contants")]
    public GameObject singlePaySlipCont;
    /// <summary>
    /// Containers (the single pay slip one above included) whose GetChild(0).GetChild(0) is the
    /// scroll content that rows are parented to; the Populate methods resize it and move it back to
    /// the origin before filling.
    /// </summary>
    public GameObject doublePaySlipCont;
    public GameObject triplePaySlipCont;
    public GameObject resultCont;
    public GameObject gameHistoryCont;
    public GameObject unclaimedCont;
    public GameObject summaryCont;
    /// <summary>
    /// Content holders of the history and unclaimed bet-detail overlays, filled by DetailsPressed.
    /// </summary>
    public GameObject betDetailsConstant;
    public GameObject betDetailsUNConstant;


    //Buttons
    [Space]
    [Header("Buttons")]
    public Button rulesBtn;
    /// <summary>
    /// Tab buttons. Each tab handler puts TabPressedSprite on its own button's Image and
    /// TabNormalSprite on the other six, so one tab looks pressed at a time.
    /// </summary>
    public Button historyBtn;
    public Button unclaimedBtn;
    public Button payBtn;
    public Button ReportBtn;
    public Button ResultBtn;
    public Button summaryBtn;
    /// <summary>
    /// Action buttons of the history tab: GHClicked enables them per selected row and
    /// PopulateGameHistory resets them for each new page.
    /// </summary>
    [Space]
    [Header("Game History Buttons")]
    public Button claimButtonGH;
    public Button cancelButtonGH;
    public Button allClaimButtonGH;
    public Button detailsButtonGH;
    /// <summary>
    /// The same four actions for the unclaimed tab, driven by GHClicked in the UNCLAIM state and by
    /// PopulateUnclaimTickets.
    /// </summary>
    [Space]
    [Header("Game History Buttons")]
    public Button claimButton_UC_GH;
    public Button cancelButton_UC_GH;
    public Button allClaimButton_UC_GH;
    public Button detailsButton_UC_GH;

    /// <summary>
    /// Loading overlays: turned on when a request starts and off by the matching Populate method
    /// after the rows are built, so a request that fails to parse leaves its overlay showing.
    /// </summary>
    [Space]
    [Header("Loading Panels")]
    public GameObject resultLoadingPanel;
    public GameObject gameHistoryLoadingPanel;
    public GameObject unclaimedLoadingPanel;
    public GameObject summaryLoadingPanel;

    //Tab Button Sprites
    [Space]
    public Sprite TabPressedSprite;
    /// <summary>
    /// The two looks of a tab button, swapped onto the buttons' Image components by the tab
    /// handlers.
    /// </summary>
    public Sprite TabNormalSprite;

    [Space]

    //Info Panel headers
    public Image rulesImg;
    /// <summary>
    /// Ticket id as text, set by GHClicked. ClaimTicket, PrintTicket, DeleteTicket and
    /// DetailsPressed compare it with int.Parse, so it must be a decimal integer when they run; the
    /// first three do nothing when it is empty or null.
    /// </summary>
    public string selectedTicket;
    /// <summary>
    /// Raw body of the last response, overwritten by each load coroutine before it is parsed.
    /// </summary>
    private string jsonData_S;

    //Check where print the ticket
    public Toggle claimPrintT;
    /// <summary>
    /// The claim and cancel print toggles of the history tab mirror UIManager.Instance.claimPrint
    /// and cancelPrint: OnHistoryPressed copies the flags into them and ClaimPrint and CancelPrint
    /// copy them back.
    /// </summary>
    public Toggle cancelPrintT;
    /// <summary>
    /// Mirrors showAllHistory: AllHistory reads it into the field and OnHistoryPressed writes the
    /// field back to it.
    /// </summary>
    public Toggle allHistory;

    [Space]
    //Check where print the ticket Unclaim
    public Toggle unclaimClaimPrintT;
    /// <summary>
    /// Print toggles of the unclaimed tab, set from the same UIManager flags by OnUnclaimedPressed.
    /// </summary>
    public Toggle unclaimCancelPrintT;
    public Toggle unclaimAllHistory;

    /// <summary>
    /// When true, PopulateGameHistory draws every loaded entry instead of only live current-spin
    /// tickets and pending wins; the unclaimed list does not read it.
    /// </summary>
    public bool showAllHistory = false;
    /// <summary>
    /// Paging state shared by the history, unclaimed, result and summary tabs: totalPages is
    /// recomputed from totalCount by each load coroutine, currentpageNumber is 1 after a fresh
    /// request, and currentOffset is the server offset, moved in steps of 100.
    /// </summary>
    public int totalPages = 0;
    public int currentpageNumber = 0;
    /// <summary>
    /// Set to 0 by the load coroutines and otherwise only written to the log by the page handlers.
    /// </summary>
    public int totalCurrentEntry = 0;
    public int currentOffset = 0;

    /// <summary>
    /// Each page control has increase and decrease buttons wired in Start, a page number label, and
    /// a blocker shown while its page request is running.
    /// </summary>
    public PageControl historyPageControl;
    public PageControl unclaimedPageControl;
    public PageControl resultPageControl;
    public PageControl summaryPageControl;

    [Space]
    public Sprite[] powerValSprites;
    /// <summary>
    /// Status line written by UpdateStatusMsg when a claim or cancel is refused; OnInfoPressed
    /// clears it in its default case.
    /// </summary>
    public Text infoTextMsg;
    public int[] tempI;
    /// <summary>
    /// Ticket to cancel. DeleteTicket sets it to 0 first and fills it only for a ticket of the
    /// current spin.
    /// </summary>
    private long ticketID;
    /// <summary>
    /// Rows parsed by loadResult and drawn by PopulateResultHistory; cleared at the start of every
    /// result load, and separate from the shared gameHistory list.
    /// </summary>
    List<ResultHistory> resulthistory = new List<ResultHistory>();

    //Report Data
    public Text playTotalT;
    /// <summary>
    /// Footer labels written by both PopulateGameHistory and PopulateUnclaimTickets, so they show
    /// the totals of whichever of the two lists was built last.
    /// </summary>
    public Text wonTotalT;
    public Text endPTotalT;
    public Text commTotalTxt;

    /// <summary>
    /// Running totals reset to zero at the start of PopulateGameHistory, PopulateUnclaimTickets and
    /// PopulateSummary; commTotal is a double because each ticket's comm value is a double.
    /// </summary>
    private int playTotal = 0;
    private int wonTotal = 0;
    private int endPTotal = 0;
    private double commTotal = 0;

    //Result Images
    public Sprite[] resultImages;
    /// <summary>
    /// Card sprites looked up by name: resultImages by JJResultProcess, resultImagesFC by
    /// ResultProcess52C and ResultProcess24C, resultImagesAB by ABC_CResultProcess.
    /// </summary>
    [Space]
    public Sprite[] resultImagesFC;
    public Sprite[] resultImagesAB;
    /// <summary>
    /// Sprites picked by position: resultImagesRashi[n - 1] for a result or seat n, and
    /// resultImagesJM[d - 1] for each digit d of a result.
    /// </summary>
    [Space]
    public Sprite[] resultImagesRashi;
    public Sprite[] resultImagesJM; // Jhandi Munda

    //Summary
    public Text summPlayTotalT;
    /// <summary>
    /// Footer labels of the summary tab, written only by PopulateSummary.
    /// </summary>
    public Text summWonTotalT;
    public Text summEndPTotalT;
    public Text summCommTotalTxt;
    /// <summary>
    /// Ids gathered by AllClaimTicket from pending winning tickets of the loaded page; the claim
    /// request itself does not include them.
    /// </summary>
    public List<int> allClaimTickets = new List<int>();

    /// <summary>
    /// Wires the tab buttons and the page arrows. RemoveAllListeners removes only listeners added
    /// from code, so any handlers set in the Inspector stay attached alongside these.
    /// </summary>
    void Start()
    {
        rulesBtn.onClick.RemoveAllListeners();
        historyBtn.onClick.RemoveAllListeners();
        unclaimedBtn.onClick.RemoveAllListeners();
        payBtn.onClick.RemoveAllListeners();
        ReportBtn.onClick.RemoveAllListeners();
        ResultBtn.onClick.RemoveAllListeners();
        summaryBtn.onClick.RemoveAllListeners();

        rulesBtn.onClick.AddListener(OnRulesPressed);
        historyBtn.onClick.AddListener(() => { OnHistoryPressed (); });
        unclaimedBtn.onClick.AddListener(() => { OnUnclaimedPressed(); });
        payBtn.onClick.AddListener(OnPayCheckPressed);
        ReportBtn.onClick.AddListener(OnReportPressed);
        ResultBtn.onClick.AddListener(OnResultPressed);

        summaryBtn.onClick.AddListener(OnSummaryPressed);

        //Disbale blocker in loading panels
        resultLoadingPanel.SetActive(false);
        summaryLoadingPanel.SetActive(false);

        //Disbale blocker in pagecontrols
        summaryPageControl.blocker.SetActive(false);
        summaryPageControl.increaseBtn.onClick.RemoveAllListeners();
        summaryPageControl.decreaseBtn.onClick.RemoveAllListeners();
        summaryPageControl.increaseBtn.onClick.AddListener(() => { ChangeSummaryPage(true); });
        summaryPageControl.decreaseBtn.onClick.AddListener(() => { ChangeSummaryPage(false); });

        historyPageControl.blocker.SetActive(false);
        historyPageControl.increaseBtn.onClick.RemoveAllListeners();
        historyPageControl.decreaseBtn.onClick.RemoveAllListeners();
        historyPageControl.increaseBtn.onClick.AddListener(() => { ChangeReportPage(true); });
        historyPageControl.decreaseBtn.onClick.AddListener(() => { ChangeReportPage(false); });

        // The result and unclaimed page arrows are wired the same way, each pointing at its own
        // page handler.
        resultPageControl.increaseBtn.onClick.RemoveAllListeners();
        resultPageControl.decreaseBtn.onClick.RemoveAllListeners();
        resultPageControl.increaseBtn.onClick.AddListener(() => { ChangeResultPage(true); });
        resultPageControl.decreaseBtn.onClick.AddListener(() => { ChangeResultPage(false); });


        unclaimedPageControl.increaseBtn.onClick.RemoveAllListeners();
        unclaimedPageControl.decreaseBtn.onClick.RemoveAllListeners();
        unclaimedPageControl.increaseBtn.onClick.AddListener(() => { ChangeUnclaimedPage(true); });
        unclaimedPageControl.decreaseBtn.onClick.AddListener(() => { ChangeUnclaimedPage(false); });

    }

    /// <summary>
    /// Shows or hides the panel for one game, storing the game id for later requests and the rules
    /// sprite for the rules tab. It empties the pay slip, history, result and summary containers so
    /// rows from another game do not stay visible, and when v is true it opens the history tab,
    /// which sends the first request. Hiding runs OnDisable as well.
    /// </summary>
    internal void EnablePanel(bool v, string cGameID, Sprite rules)
    {
        rulesImg.sprite = rules;
        currentGameID = cGameID;
        gameObject.SetActive(v);

        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        ClearGameHistory(gameHistoryCont);
        ClearResultHistory(resultCont);
        // ClearGameHistory works on any container with the same child layout, so it also clears
        // the summary list.
        ClearGameHistory(summaryCont);

        // Both bet-detail overlays are closed so a newly opened game does not show an old ticket's
        // bets.
        betDetailsUNTab.SetActive(false);
        betDetailsTab.SetActive(false);

        // OnHistoryPressed activates the panel again and starts the history load, so the panel
        // opens on that tab.
        if (v)
        {
            OnHistoryPressed();
        }
    }

    /// <summary>
    /// Moves the history list one page forward or back and refetches it for the range in the
    /// history calendars. For example, on page 2 of 3 a forward step moves the offset from 100 to
    /// 200 and the page to 3; on page 3 of 3 the guard fails, nothing moves and the same page is
    /// requested again.
    /// </summary>
    public void ChangeReportPage(bool increase)
    {
        historyViewButton.interactable = false;
        // Midnight today in local time minus 1970-01-01, as milliseconds; for a day two days after
        // that start it is 172800000. Here it feeds only the time parameter.
        DateTime start = new DateTime(1970, 1, 1);
        DateTime now = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day);
        
        TimeSpan diff = now - start;

        // Calendar values are sent as they are; only OnHistoryPressed and OnUnclaimedPressed
        // replace an empty one with today.
        var from = gameHistory0.date;
        var to = gameHistory1.date;
        Debug.Log(from+" "+to);

        // Page moves happen before the URL is built, so the request already carries the new
        // offset.
        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber += 1;
            }
        }
        else
        {
            // The back step is allowed from page 1 up to totalPages; the load coroutines turn the
            // back arrow off on page 1.
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber -= 1;
            }
        }
        // The #### custom format prints the whole-millisecond value as digits only, with no group
        // separators or decimals.
        string _time = diff.TotalMilliseconds.ToString("####");
        // Same index endpoint that OnHistoryPressed and viewResultPressed call; only the range and
        // offset differ.
        var _baseUrl = SFSConnect.Instance.baseURL + "printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + from + "&toDate=" + to + "&time=" + _time + "&offset=" + currentOffset.ToString();

        Debug.Log(_baseUrl);
        // WWW starts the download when constructed. The blocker switched on after StartCoroutine
        // is still in place in time, because loadData stops at its first yield until the download
        // is done, and it hides the blocker at the end.
        WWW url = new WWW(_baseUrl);
        StartCoroutine(loadData(url));
        historyPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Pages the result list. The request's fromDate, toDate and time all carry resultCalendar's
    /// date; the history calendar values read below go only to the log.
    /// </summary>
    public void ChangeResultPage(bool increase)
    {
        resultLoadingPanel.SetActive(true);
        resultViewButton.interactable = false;

        var from = gameHistory0.date;
        var to = gameHistory1.date;
        Debug.Log(from + " " + to);

        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber += 1;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber -= 1;
            }
        }
        // One selected date stands for the whole range of the result request.
        string _date = resultCalendar.date;

        var _baseUrl = SFSConnect.Instance.baseURL + "printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + _date + "&toDate=" + _date + "&time=" + _date + "&offset=" + currentOffset.ToString();

        WWW url = new WWW(_baseUrl);
        StartCoroutine(loadResult(url));

        resultPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Pages the unclaimed list for the range in the unclaimed calendars with the same 100-entry
    /// step as the other page handlers, then loadUnclaimedData rebuilds the rows and hides the
    /// blocker.
    /// </summary>
    public void ChangeUnclaimedPage(bool increase)
    {
        unclaimedViewButton.interactable = false;
        DateTime start = new DateTime(1970, 1, 1);
        DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

        TimeSpan diff = now - start;

        var from = unclaimed0.date;
        var to = unclaimed1.date;
        Debug.Log(from + " " + to);

        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber += 1;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber -= 1;
            }
        }
        // Same epoch-millisecond value for today as in ChangeReportPage, sent as the time
        // parameter.
        string _time = diff.TotalMilliseconds.ToString("####");
        
        var _baseUrl = SFSConnect.Instance.baseURL + "printerGameResultREST/unclaimedList?username=" + GameController.Instance.userName + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + from + "&toDate=" + to + "&time=" + _time + "&offset=" + currentOffset.ToString();

        Debug.Log(_baseUrl);
        WWW url = new WWW(_baseUrl);
        StartCoroutine(loadUnclaimedData(url));
        unclaimedPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Hides the panel; if it was active this also runs OnDisable.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches to the rules tab, whose image EnablePanel set; no request is made.
    /// </summary>
    public void OnRulesPressed()
    {
        infoState = InfoPanelState.RULES;
        ReportBtn.interactable = true;
        rulesBtn.GetComponent<Image>().sprite = TabPressedSprite;
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;

        gameObject.SetActive(true);
        TabsActivate(true, false, false, false, false, false, false);
    }

    /// <summary>
    /// Row-click handler that the Populate methods subscribe on every row. It stores the ticket and
    /// enables Details, then sets Claim and Cancel from the matching loaded entry: an empty luckyNo
    /// enables Cancel alone and any known result disables both, after which a positive, unclaimed,
    /// uncancelled win switches to Claim alone. Clicks in other states are ignored.
    /// </summary>
    internal void GHClicked(string ticket)
    {
        Debug.Log("Game History Clicked");
        switch (infoState)
        {
            case InfoPanelState.UNCLAIM:
                {
                    Debug.Log("Game History Clicked : Unclaim Section");
                    selectedTicket = ticket;
                    detailsButton_UC_GH.interactable = true;
                    if (ticket != string.Empty && ticket != null)
                    {
                        GameController _gameController = GameController.Instance;

                        // If no loaded entry has this id, Claim and Cancel keep the state they had
                        // before the click.
                        foreach (GameHistory _gh in _gameController.gameHistory)
                        {
                            // int.Parse runs for each entry; a ticket string that is not a decimal
                            // integer throws FormatException here.
                            if (_gh.ticketId == int.Parse(ticket))
                            {
                                if (_gh.luckyNo == string.Empty)
                                {
                                    claimButton_UC_GH.interactable = false;
                                    cancelButton_UC_GH.interactable = true;
                                }
                                else
                                {
                                    claimButton_UC_GH.interactable = false;
                                    cancelButton_UC_GH.interactable = false;
                                }

                                // A win that is already claimed keeps both buttons off, the same
                                // as a known result without a win.
                                if (_gh.winChips > 0 && _gh.claimed == false && _gh.cancelled == false)
                                {
                                    claimButton_UC_GH.interactable = true;
                                    cancelButton_UC_GH.interactable = false;
                                }
                                else if (_gh.winChips > 0 && _gh.claimed == true && _gh.cancelled == false)
                                {
                                    claimButton_UC_GH.interactable = false;
                                    cancelButton_UC_GH.interactable = false;
                                }
                            }
                        }
                    }
                    break;
                }
            // Same rules as the unclaimed branch, applied to the history tab's buttons.
            case InfoPanelState.HISTORY:
                {
                    Debug.Log("Game History Clicked : History Section");
                    selectedTicket = ticket;
                    detailsButtonGH.interactable = true;
                    if (ticket != string.Empty && ticket != null)
                    {
                        GameController _gameController = GameController.Instance;

                        foreach (GameHistory _gh in _gameController.gameHistory)
                        {
                            if (_gh.ticketId == int.Parse(ticket))
                            {
                                if (_gh.luckyNo == string.Empty)
                                {
                                    claimButtonGH.interactable = false;
                                    cancelButtonGH.interactable = true;
                                }
                                else
                                {
                                    claimButtonGH.interactable = false;
                                    cancelButtonGH.interactable = false;
                                }

                                if (_gh.winChips > 0 && _gh.claimed == false && _gh.cancelled == false)
                                {
                                    claimButtonGH.interactable = true;
                                    cancelButtonGH.interactable = false;
                                }
                                else if (_gh.winChips > 0 && _gh.claimed == true && _gh.cancelled == false)
                                {
                                    claimButtonGH.interactable = false;
                                    cancelButtonGH.interactable = false;
                                }
                            }
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Toggle handler that copies the history tab's claim toggle into the shared UIManager flag;
    /// OnCloseInfoDialog later saves that flag to PlayerPrefs.
    /// </summary>
    public void ClaimPrint()
    {
        UIManager.Instance.claimPrint = claimPrintT.isOn;
    }

    public void CancelPrint()
    {
        UIManager.Instance.cancelPrint = cancelPrintT.isOn;
    }

    /// <summary>
    /// Takes effect on the next PopulateGameHistory; rows already on screen are not redrawn.
    /// </summary>
    public void AllHistory()
    {
        showAllHistory = allHistory.isOn;
    }

    /// <summary>
    /// Switches to the pay slip tab without a request; its slots are added by PopulatePaySlip.
    /// </summary>
    public void OnPayCheckPressed()
    {
        infoState = InfoPanelState.PAYSLIP;
        ReportBtn.interactable = true;
        payBtn.GetComponent<Image>().sprite = TabPressedSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
        gameObject.SetActive(true);
        TabsActivate(false, true, false, false, false, false, false);
    }

    /// <summary>
    /// Returns the response body once the request is finished and the literal text not loaded
    /// otherwise; the load coroutines call it only after isDone turns true, so they receive the
    /// body.
    /// </summary>
    string jsonData(WWW url)
    {
        if (url.isDone)
        {
            return url.text;
        }
        else
        {
            return "not loaded";
        }

    }

    /// <summary>
    /// Waits for the history request, replaces the shared GameController.Instance.gameHistory list
    /// with the parsed page, sets totalPages from totalCount, updates the page arrows and redraws
    /// the list through PrepareGameHistory. A body that does not parse, or an entry without one of
    /// the expected keys, throws inside the coroutine and stops it, which leaves the blocker and
    /// loading overlay showing.
    /// </summary>
    IEnumerator loadData(WWW url)
    {
        Debug.Log(url.url);
        // The braces after the loop form a plain block that runs once, on the first frame where
        // isDone is true.
        while (url.isDone == false)
            yield return null;
        {
            jsonData_S = jsonData(url);
            var N = JsonMapper.ToObject(jsonData_S);

            // GHClicked and the ticket actions look tickets up in this shared list, so after the
            // load they see only this page.
            GameController.Instance.gameHistory.Clear();
            totalCurrentEntry = 0;

            JsonData dataArr = N["data"];
            var totalEntrys = (int)N["totalCount"];
            totalPages = 0;
            Debug.Log(totalEntrys + " total entrys");
            // totalPages counts blocks of 100 entries, rounding up. With 250 entries the loop
            // removes 100 twice, then the 50 left add one page: 3 in all. Exactly 200 also gives
            // 2, because the loop stops at 100 and the remainder adds the second page. With 0
            // entries there are 0 pages.
            while (totalEntrys > 100)
            {
                totalPages++;
                totalEntrys -= 100;
            }
            if (totalEntrys > 0)
                totalPages++;
            for (int i = 0; i < dataArr.Count; i++)
            {
                // winChips, startChips and endChips are read as doubles and truncated toward zero
                // by the int cast, so 12.9 becomes 12; the other numbers are cast to int directly.
                int tId = (int)dataArr[i]["ticketId"];
                int pCs = (int)dataArr[i]["playedChips"];
                int wCs = (int)(double)dataArr[i]["winChips"];
                bool claimed = (bool)dataArr[i]["claimed"];
                int gameId = (int)dataArr[i]["gameId"];
                double comm = (double)dataArr[i]["stokezPoints"];
                string LN = (string)dataArr[i]["luckyNo"];
                int PSV = (int)dataArr[i]["bonusSpinVal"];
                string drawTime = (string)dataArr[i]["spinTime"];
                string ticketTime = (string)dataArr[i]["ticketTime"];
                bool canceled = (bool)dataArr[i]["cancelled"];
                bool hasBonus = (bool)dataArr[i]["bonusSpin"];
                int sPoint = (int)(double) dataArr[i]["startChips"];
                int ePoint = (int)(double) dataArr[i]["endChips"];

                var betSingle = new List<Bets>();
                var betDouble = new List<Bets>();
                var betTriple = new List<Bets>();

                string g_id = gameId.ToString();
                for (int j = 0; j < dataArr[i]["bets"].Count; j++)
                {
                    var seatNo = (string)dataArr[i]["bets"][j]["seatNo"];
                    var chips = (int)dataArr[i]["bets"][j]["chips"];
                    var prize = (double)dataArr[i]["bets"][j]["prize"];

                    Bets _bets = new Bets(seatNo, chips, prize);
                    // Bets are split by seat length into the single, double and triple lists; a
                    // seat of any other length is dropped.
                    if (seatNo.Length == 1)
                    {
                        betSingle.Add(_bets);
                    }
                    else if (seatNo.Length == 2)
                    {
                        betDouble.Add(_bets);
                    }
                    else if (seatNo.Length == 3)
                    {
                        betTriple.Add(_bets);
                    }
                }

                // Within one list every seat has the same length, so string comparison gives
                // numeric order for digit seats, e.g. 07 before 12. For DC_AB1 single bets are
                // ordered by the character at index 1 instead.
                switch (UIManager.Instance.gameType)
                {
                    case GameType.DC_AB1:
                        {
                            betSingle.Sort((Bets x, Bets y) => { return x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1)); });
                            betDouble.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                            betTriple.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                            break;
                        }
                    default:
                        {
                            betSingle.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                            betDouble.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                            betTriple.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                            break;
                        }
                }
                // Group bets keep the server's order here; DetailsPressed sorts them later for
                // some game types.
                var groupbets = new List<GroupBets>();

                for (int j = 0; j < dataArr[i]["groupBets"].Count; j++)
                {
                    var group = (string)dataArr[i]["groupBets"][j]["group"];
                    var seatNo = (string)dataArr[i]["groupBets"][j]["seatNo"];
                    var chips = (int)dataArr[i]["groupBets"][j]["chips"];
                    var prize = (double)dataArr[i]["groupBets"][j]["prize"];

                    GroupBets gbets = new GroupBets(group, seatNo, chips, prize);
                    groupbets.Add(gbets);
                }

                GameHistory gh = new GameHistory(g_id, pCs, wCs, claimed, tId, betSingle, betDouble, betTriple, LN, PSV, drawTime, ticketTime, canceled, comm, groupbets, hasBonus, sPoint, ePoint);
                GameController.Instance.gameHistory.Add(gh);
            }

            // Arrow rules: first page with more after it enables only forward; a single page
            // disables both; the last of several pages enables only back; a middle page enables
            // both. With one or no entries both arrows are off.
            if (GameController.Instance.gameHistory.Count > 1)
            {

                if (currentpageNumber == 1 && totalPages > 1)
                {
                    historyPageControl.decreaseBtn.interactable = false;
                    historyPageControl.increaseBtn.interactable = true;
                    
                }
                else if (currentpageNumber == 1 && currentpageNumber == totalPages)
                {
                    historyPageControl.decreaseBtn.interactable = false;
                    historyPageControl.increaseBtn.interactable = false;
                }
                else if (currentpageNumber == totalPages && currentpageNumber > 1)
                {
                    historyPageControl.decreaseBtn.interactable = true;
                    historyPageControl.increaseBtn.interactable = false;
                }
                else
                {
                    historyPageControl.decreaseBtn.interactable = true;
                    historyPageControl.increaseBtn.interactable = true;
                }
            }
            else
            {
                historyPageControl.decreaseBtn.interactable = false;
                historyPageControl.increaseBtn.interactable = false;
                historyPageControl.pageNumberTxt.text = "0";
            }

            // The label ends up showing currentpageNumber in both branches, since this line
            // replaces the 0 written above.
            historyPageControl.pageNumberTxt.text = currentpageNumber.ToString();
            historyPageControl.blocker.SetActive(false);


            historyViewButton.interactable = true;

            // Rows are built after the paging UI is set; PopulateGameHistory hides the loading
            // overlay at its end.
            PrepareGameHistory();
        }
    }

    /// <summary>
    /// Same parsing and paging as loadData, including 100-entry pages, but it fills the unclaimed
    /// tab.
    /// </summary>
    IEnumerator loadUnclaimedData(WWW url)
    {
        Debug.Log(url.url);
        while (url.isDone == false)
            yield return null;
        {
            jsonData_S = jsonData(url);
            var N = JsonMapper.ToObject(jsonData_S);

            // Uses the same shared gameHistory list as the history tab, so loading either list
            // replaces the other's entries.
            GameController.Instance.gameHistory.Clear();
            totalCurrentEntry = 0;

            JsonData dataArr = N["data"];
            var totalEntrys = (int)N["totalCount"];
            totalPages = 0;
            Debug.Log(totalEntrys + " total entrys");
            // 100 entries per page, rounded up: 101 entries give 2 pages.
            while (totalEntrys > 100)
            {
                totalPages++;
                totalEntrys -= 100;
            }
            if (totalEntrys > 0)
                totalPages++;
            for (int i = 0; i < dataArr.Count; i++)
            {
                // Fields are read exactly as in loadData, with the same truncation of the chip
                // values read as doubles.
                int tId = (int)dataArr[i]["ticketId"];
                int pCs = (int)dataArr[i]["playedChips"];
                int wCs = (int)(double)dataArr[i]["winChips"];
                bool claimed = (bool)dataArr[i]["claimed"];
                int gameId = (int)dataArr[i]["gameId"];
                double comm = (double)dataArr[i]["stokezPoints"];
                string LN = (string)dataArr[i]["luckyNo"];
                int PSV = (int)dataArr[i]["bonusSpinVal"];
                string drawTime = (string)dataArr[i]["spinTime"];
                string ticketTime = (string)dataArr[i]["ticketTime"];
                bool canceled = (bool)dataArr[i]["cancelled"];
                bool hasBonus = (bool)dataArr[i]["bonusSpin"];
                int sPoint = (int)(double)dataArr[i]["startChips"];
                int ePoint = (int)(double)dataArr[i]["endChips"];

                var betSingle = new List<Bets>();
                var betDouble = new List<Bets>();
                var betTriple = new List<Bets>();

                string g_id = gameId.ToString();

                for (int j = 0; j < dataArr[i]["bets"].Count; j++)
                {
                    var seatNo = (string)dataArr[i]["bets"][j]["seatNo"];
                    var chips = (int)dataArr[i]["bets"][j]["chips"];
                    var prize = (double)dataArr[i]["bets"][j]["prize"];

                    Bets _bets = new Bets(seatNo, chips, prize);
                    if(seatNo.Length == 1)
                    {
                        betSingle.Add(_bets);
                    }
                    else if(seatNo.Length == 2)
                    {
                        betDouble.Add(_bets);
                    }
                    else if(seatNo.Length == 3)
                    {
                        betTriple.Add(_bets);
                    }
                }

                // Here only the single-bet order depends on the game type; doubles and triples are
                // sorted below the same way for every type.
                switch (UIManager.Instance.gameType)
                {
                    case GameType.DC_AB1:
                        {
                            betSingle.Sort((Bets x, Bets y) => { return x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1)); });
                            break;
                        }
                    default:
                        {
                            betSingle.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                            break;
                        }
                }
                
                betDouble.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                betTriple.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });

                var groupbets = new List<GroupBets>();

                for (int j = 0; j < dataArr[i]["groupBets"].Count; j++)
                {
                    var group = (string)dataArr[i]["groupBets"][j]["group"];
                    var seatNo = (string)dataArr[i]["groupBets"][j]["seatNo"];
                    var chips = (int)dataArr[i]["groupBets"][j]["chips"];
                    var prize = (double)dataArr[i]["groupBets"][j]["prize"];

                    GroupBets gbets = new GroupBets(group, seatNo, chips, prize);
                    groupbets.Add(gbets);
                }

                GameHistory gh = new GameHistory(g_id, pCs, wCs, claimed, tId, betSingle, betDouble, betTriple, LN, PSV, drawTime, ticketTime, canceled, comm, groupbets, hasBonus, sPoint, ePoint);
                GameController.Instance.gameHistory.Add(gh);
            }

            // Same arrow rules as loadData, applied to the unclaimed page control.
            if (GameController.Instance.gameHistory.Count > 1)
            {

                if (currentpageNumber == 1 && totalPages > 1)
                {
                    unclaimedPageControl.decreaseBtn.interactable = false;
                    unclaimedPageControl.increaseBtn.interactable = true;

                }
                else if (currentpageNumber == 1 && currentpageNumber == totalPages)
                {
                    unclaimedPageControl.decreaseBtn.interactable = false;
                    unclaimedPageControl.increaseBtn.interactable = false;
                }
                else if (currentpageNumber == totalPages && currentpageNumber > 1)
                {
                    unclaimedPageControl.decreaseBtn.interactable = true;
                    unclaimedPageControl.increaseBtn.interactable = false;
                }
                else
                {
                    unclaimedPageControl.decreaseBtn.interactable = true;
                    unclaimedPageControl.increaseBtn.interactable = true;
                }
            }
            else
            {
                unclaimedPageControl.decreaseBtn.interactable = false;
                unclaimedPageControl.increaseBtn.interactable = false;
                unclaimedPageControl.pageNumberTxt.text = "0";
            }

            unclaimedPageControl.pageNumberTxt.text = currentpageNumber.ToString();
            unclaimedPageControl.blocker.SetActive(false);


            unclaimedViewButton.interactable = true;

            // PopulateUnclaimTickets hides the unclaimed loading overlay when it is done.
            PrepareUnclaimTickets();
        }
    }

    /// <summary>
    /// Opens or refreshes the unclaimed tab: syncs its print toggles from UIManager, resets paging,
    /// picks the date range and starts loadUnclaimedData. Without useDate both ends of the range
    /// are today's local midnight in epoch milliseconds; with it the calendar strings are used, and
    /// either one that is empty falls back to today.
    /// </summary>
    public void OnUnclaimedPressed(bool useDate = false)
    {
        ClearGameHistory(unclaimedCont);

        infoState = InfoPanelState.UNCLAIM;

        // Without useDate the calendars go back to today; with it, the range chosen in them is kept.
        if (!useDate)
        {
            unclaimed0.Reset();
            unclaimed1.Reset();
        }

        ReportBtn.interactable = true;
        unclaimedViewButton.interactable = false;

        var start = new DateTime(1970, 1, 1);
        var now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

        var diff = now - start;
        if (UIManager.Instance.claimPrint)
        {
            unclaimClaimPrintT.isOn = true;
        }
        else
        {
            unclaimClaimPrintT.isOn = false;
        }

        if (UIManager.Instance.cancelPrint)
        {
            unclaimCancelPrintT.isOn = true;
        }
        else
        {
            unclaimCancelPrintT.isOn = false;
        }

        var from = diff.TotalMilliseconds.ToString("####");
        var to = diff.TotalMilliseconds.ToString("####");

        if (useDate)
        {
            from = unclaimed0.date;
            to = unclaimed1.date;
        }

        if (from == string.Empty)
        {
            from = diff.TotalMilliseconds.ToString("####");
        }

        if (to == string.Empty)
        {
            to = diff.TotalMilliseconds.ToString("####");
        }
        // A request from this method starts at offset 0 and page 1, so a page reached on another
        // tab does not carry over.
        currentOffset = 0;
        currentpageNumber = 1;
        unclaimedPageControl.pageNumberTxt.text = "0";

        Debug.Log(from + " " + to);
        unclaimedLoadingPanel.SetActive(true);
        string _time_ = diff.TotalMilliseconds.ToString("####");
        var _baseUrl = SFSConnect.Instance.baseURL + "printerGameResultREST/unclaimedList?username=" + GameController.Instance.userName + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + from + "&toDate=" + to + "&time=" + _time_ + "&offset=" + currentOffset.ToString();
        WWW url = new WWW(_baseUrl);
        // The panel is activated before StartCoroutine because Unity cannot start a coroutine on
        // an inactive GameObject; hiding the panel later stops the running load.
        gameObject.SetActive(true);
        StartCoroutine(loadUnclaimedData(url));

        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabPressedSprite;
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;

        TabsActivate(false, false, false, false, false, true,false);
    }

    /// <summary>
    /// Same flow as OnUnclaimedPressed for the history tab, with the all-history toggle set from
    /// showAllHistory first. It starts loadData against the index endpoint and marks the history
    /// tab button as pressed.
    /// </summary>
    public void OnHistoryPressed(bool useDate = false)
    {
        ClearGameHistory(gameHistoryCont);
        allHistory.isOn = showAllHistory;
        infoState = InfoPanelState.HISTORY;
        if (!useDate)
        {
            gameHistory0.Reset();
            gameHistory1.Reset();
        }

        ReportBtn.interactable = true;
        historyViewButton.interactable = false;

        var start = new DateTime(1970, 1, 1);
        var now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

        var diff = now - start;
        if (UIManager.Instance.claimPrint)
        {
            claimPrintT.isOn = true;
        }
        else
        {
            claimPrintT.isOn = false;
        }

        if (UIManager.Instance.cancelPrint)
        {
            cancelPrintT.isOn = true;
        }
        else
        {
            cancelPrintT.isOn = false;
        }

        var from = diff.TotalMilliseconds.ToString("####");
        var to = diff.TotalMilliseconds.ToString("####");

        if (useDate)
        {
            from = gameHistory0.date;
            to = gameHistory1.date;
        }

        if (from == string.Empty)
        {
            from = diff.TotalMilliseconds.ToString("####");
        }

        if (to == string.Empty)
        {
            to = diff.TotalMilliseconds.ToString("####");
        }
        currentOffset = 0;
        currentpageNumber = 1;
        historyPageControl.pageNumberTxt.text = "0";

        // PopulateGameHistory hides this overlay once the rows are built.
        gameHistoryLoadingPanel.SetActive(true);
        string _time_ = diff.TotalMilliseconds.ToString("####");
        var _baseUrl = SFSConnect.Instance.baseURL + "printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + from + "&toDate=" + to + "&time=" + _time_ + "&offset=" + currentOffset.ToString();
        WWW url = new WWW(_baseUrl);
        gameObject.SetActive(true);
        StartCoroutine(loadData(url));

        historyBtn.GetComponent<Image>().sprite = TabPressedSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;

        TabsActivate(false, false, true, false, false, false,false);
    }

    /// <summary>
    /// Handler of the view buttons: true reloads history page 1 for the history calendars' range,
    /// false reloads result page 1 for resultCalendar's date. In both cases the first child of each
    /// calendar involved is hidden and paging restarts at offset 0.
    /// </summary>
    public void viewResultPressed(bool history)
    {
        if (history)
        {
            gameHistoryLoadingPanel.SetActive(true);
            historyViewButton.interactable = false;
            gameHistory0.transform.GetChild(0).gameObject.SetActive(false);
            gameHistory1.transform.GetChild(0).gameObject.SetActive(false);

            var from = gameHistory0.date;
            var to = gameHistory1.date;
            currentOffset = 0;
            currentpageNumber = 1;
            historyPageControl.pageNumberTxt.text = "0";
            DateTime start = new DateTime(1970, 1, 1);
            DateTime now = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day);

            TimeSpan diff = now - start;

            string _time = diff.TotalMilliseconds.ToString("####");
            var _baseUrl = SFSConnect.Instance.baseURL + "printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + from + "&toDate=" + to + "&time=" + _time + "&offset=" + currentOffset.ToString();
            WWW url = new WWW(_baseUrl);
            StartCoroutine(loadData(url));


        }
        else
        {
            resultViewButton.interactable = false;
            resultLoadingPanel.SetActive(true);

            // The result endpoint gets the one selected date as fromDate, toDate and time.
            var from = resultCalendar.date;
            resultCalendar.transform.GetChild(0).gameObject.SetActive(false);
            currentOffset = 0;
            currentpageNumber = 1;
            resultPageControl.pageNumberTxt.text = "0";

            //listTodayGames GET  username  game  gametype fromDate toDate  time offset
            var _baseUrl = SFSConnect.Instance.baseURL + "printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + from + "&toDate=" + from + "&time=" + from + "&offset=" + currentOffset.ToString();

            WWW url = new WWW(_baseUrl);
            StartCoroutine(loadResult(url));
        }
    }

    /// <summary>
    /// Reloads unclaimed page 1 for the range in the unclaimed calendars, taken as they are, with
    /// no fallback to today for an empty value.
    /// </summary>
    public void ViewUnclaimTicketPressed()
    {
        unclaimedLoadingPanel.SetActive(true);
        unclaimedViewButton.interactable = false;
        unclaimed0.transform.GetChild(0).gameObject.SetActive(false);
        unclaimed1.transform.GetChild(0).gameObject.SetActive(false);

        var from = unclaimed0.date;
        var to = unclaimed1.date;
        currentOffset = 0;
        currentpageNumber = 1;
        unclaimedPageControl.pageNumberTxt.text = "0";
        DateTime start = new DateTime(1970, 1, 1);
        DateTime now = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day);

        TimeSpan diff = now - start;

        string _time = diff.TotalMilliseconds.ToString("####");

        var _baseUrl = SFSConnect.Instance.baseURL + "printerGameResultREST/unclaimedList?username=" + GameController.Instance.userName + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + from + "&toDate=" + to + "&time=" + _time + "&offset=" + currentOffset.ToString();
        WWW url = new WWW(_baseUrl);
        StartCoroutine(loadUnclaimedData(url));
    }

    /// <summary>
    /// Waits for the result request, rebuilds resulthistory from the data array and draws it, then
    /// sets the result page arrows. It does not touch GameController.Instance.gameHistory, so the
    /// ticket lists keep their entries.
    /// </summary>
    IEnumerator loadResult(WWW url)
    {
        while (url.isDone == false)
            yield return null;
        Debug.Log(url.url);
        resulthistory.Clear();
        jsonData_S = jsonData(url);
        var N = JsonMapper.ToObject(jsonData_S);

        totalCurrentEntry = 0;
        JsonData dataArr = N["data"];
        var totalEntrys = (int)N["totalCount"];
        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");
        // Same rounded-up page count as the ticket loads: 300 entries make 3 pages, 301 make 4.
        while (totalEntrys > 100)
        {
            totalPages++;
            totalEntrys -= 100;
        }
        if (totalEntrys > 0)
            totalPages++;

        for (int i = 0; i < dataArr.Count; i++)
        {
            string DrawDateTime = (string)dataArr[i]["spinTime"];
            string LN = (string)dataArr[i]["luckyNo"];
            int PSV = (int)dataArr[i]["bonusSpinVal"];

            // Each result keeps the spin time, the lucky number and the bonus spin value, passed
            // in that order.
            ResultHistory resultH = new ResultHistory(DrawDateTime, LN, PSV);

            resulthistory.Add(resultH);
        }

        // Rows are drawn before the arrows are set, the reverse of the ticket loads;
        // PopulateResultHistory hides the loading overlay.
        PrepareResultHistory();

        if (resulthistory.Count > 1)
        {

            if (currentpageNumber == 1 && totalPages > 1)
            {
                resultPageControl.decreaseBtn.interactable = false;
                resultPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                resultPageControl.decreaseBtn.interactable = false;
                resultPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                resultPageControl.decreaseBtn.interactable = true;
                resultPageControl.increaseBtn.interactable = false;
            }
            else
            {
                resultPageControl.decreaseBtn.interactable = true;
                resultPageControl.increaseBtn.interactable = true;
            }
        }
        else
        {
            resultPageControl.decreaseBtn.interactable = false;
            resultPageControl.increaseBtn.interactable = false;
            resultPageControl.pageNumberTxt.text = "0";
        }
        resultPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        resultPageControl.blocker.SetActive(false);

        resultViewButton.interactable = true;
    }

    /// <summary>
    /// Opens the result tab on today: resets resultCalendar and paging, and requests listTodayGames
    /// with only time and offset, without the fromDate and toDate that viewResultPressed and
    /// ChangeResultPage send.
    /// </summary>
    public void OnResultPressed()
    {
        infoState = InfoPanelState.RESULT;
        resultCalendar.Reset();

        ReportBtn.interactable = true;
        resultViewButton.interactable = false;
        resultLoadingPanel.SetActive(true);

        TabsActivate(false, false, false, false, true, false, false);
        DateTime start = new DateTime(1970, 1, 1);
        DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

        TimeSpan diff = now - start;

        string _time = diff.TotalMilliseconds.ToString("####");

        currentOffset = 0;
        currentpageNumber = 1;
        resultPageControl.pageNumberTxt.text = "0";
        // The time value is today's local midnight in epoch milliseconds, whereas the other result
        // requests send the calendar's date string.
        string _baseUrl = SFSConnect.Instance.baseURL + "printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&time=" + _time + "&offset=" + currentOffset.ToString();

        WWW url = new WWW(_baseUrl);
        StartCoroutine(loadResult(url));

        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabPressedSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
    }

    /// <summary>
    /// Sends a claim for the selected ticket when it belongs to an earlier spin and has a positive,
    /// unclaimed, uncancelled win. Otherwise the status line explains the refusal:
    /// LAST_SPIN_CANT_CLAIM for a ticket of the current spin, NO_RESULT when luckyNo is empty,
    /// INVALID_CLAIM in any other case. The server's reply is not handled in this class.
    /// </summary>
    public void ClaimTicket()
    {
        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            GameController _gameController = GameController.Instance;

            foreach (GameHistory _gh in _gameController.gameHistory)
            {
                Debug.Log(_gh.ticketId);
                Debug.Log(selectedTicket);
                if (_gh.ticketId == int.Parse(selectedTicket))
                {
                    if (_gh.gameId != _gameController.spinID)
                    {
                        if (_gh.winChips > 0 && _gh.claimed == false && _gh.cancelled == false)
                        {
                            SFSObject data = new SFSObject();
                            data.PutUtfString("cmd", "claim_ticket");
                            // The id goes through its decimal string into Convert.ToInt64 so it
                            // can be sent with PutLong.
                            data.PutLong("ticket_id", Convert.ToInt64(_gh.ticketId.ToString()));
                            SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", data);
                        }
                        else if (_gh.luckyNo == string.Empty)
                        {
                            UpdateStatusMsg(Constants.NO_RESULT);
                        }
                        else
                        {
                            UpdateStatusMsg(Constants.INVALID_CLAIM);
                        }
                    }
                    else
                    {
                        UpdateStatusMsg(Constants.LAST_SPIN_CANT_CLAIM);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Asks the server to claim tickets over the history calendars' range. The local
    /// allClaimTickets list is rebuilt from the loaded page and only its count is logged; the
    /// request carries just from_date and to_date.
    /// </summary>
    public void AllClaimTicket()
    {
        allClaimTickets.Clear();
        foreach (GameHistory _gh in GameController.Instance.gameHistory)
        {
            if (_gh.winChips > 0 && _gh.claimed == false && _gh.cancelled == false)
            {
                allClaimTickets.Add(_gh.ticketId);
            }
        }
        Debug.Log(allClaimTickets.Count + " all claim length");
        // long.Parse throws if a calendar date is empty or not a plain integer, and then no
        // request is sent.
        long _from = long.Parse(gameHistory0.date);
        long _to = long.Parse(gameHistory1.date);
        SFSObject data = new SFSObject();
        data.PutUtfString("cmd", "claim_today_tickets");
        data.PutLong("from_date", _from);
        data.PutLong("to_date", _to);
        SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TODAY_TICKETS", data);
    }

    /// <summary>
    /// Reprints the selected ticket through UIManager's print job when printTicket is on; nothing
    /// happens if the ticket is not in the loaded page.
    /// </summary>
    public void PrintTicket()
    {
        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            if (UIManager.Instance.printTicket && GameController.Instance.gameHistory.Count > 0)
            {

                foreach (GameHistory _gh in GameController.Instance.gameHistory)
                {
                    if (_gh.ticketId == int.Parse(selectedTicket))
                    {
                        UIManager.Instance.printJob.CreateData(_gh, PrinterComponents.PrintType.REPRINT);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cancels the selected ticket only while its game id equals GameController.Instance.spinID,
    /// the spin still open; a ticket of an earlier spin shows TICKET_CANCEL_FAILED and nothing is
    /// sent.
    /// </summary>
    public void DeleteTicket()
    {
        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            SFSObject data = new SFSObject();
            ticketID = 0;

            foreach (GameHistory item in GameController.Instance.gameHistory)
            {
                if (item.ticketId == int.Parse(selectedTicket))
                {
                    if (item.gameId == GameController.Instance.spinID)
                    {
                        // Parsing the int's own decimal text as a long succeeds, so ticketID
                        // becomes the ticket id widened to long. A ticket id of 0 cannot be told
                        // apart from no match and sends nothing.
                        long.TryParse(item.ticketId.ToString(), out ticketID);
                    }
                    else
                    {
                        UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
                    }
                }
            }
            // Nothing is sent unless the selection is a ticket of the current spin.
            if (ticketID == 0)
                return;
            data.PutLong("ticket_id", ticketID);
            data.PutUtfString("cmd", "delete");
            SFSConnect.Instance.SendExtensionRequest("PRINTER_DELETE", data);
        }
    }

    void UpdateStatusMsg(string data)
    {
        infoTextMsg.text = data;
    }

    /// <summary>
    /// Maps current linearly between min and max, e.g. (5, 0, 10) gives 0.5 and (15, 0, 10) gives
    /// 1.5; results are not clamped, and equal min and max divide by zero, giving infinity or NaN
    /// instead of an exception.
    /// </summary>
    public static float Normalize(float current, float min, float max)
    {
        return (current - min) / (max - min);
    }

    /// <summary>
    /// Opens the dialog, blocks the header buttons and picks the first tab by game type: history
    /// for the default case and for STW1 and STW2, results for DC1, JJ1, FC1, SC1, TFC1 and TWC1,
    /// and for RT1 the history tab with every entry shown.
    /// </summary>
    public void OnInfoPressed()
    {
        // The all-history toggle is cleared here, but OnHistoryPressed sets it again from
        // showAllHistory, which this method leaves as it is.
        allHistory.isOn = false;
        ReportBtn.interactable = true;
        switch (UIManager.Instance.gameType)
        {
            default:
                {
                    // OnHistoryPressed below sets all seven tab sprites again, so the history
                    // button ends up pressed rather than the pay button set here.
                    payBtn.GetComponent<Image>().sprite = TabPressedSprite;
                    rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    UIManager.Instance.header.headerButtonBlocker.SetActive(true);
                    // Only this branch clears the status line.
                    infoTextMsg.text = string.Empty;
                    gameObject.SetActive(true);
                    TabsActivate(false, false, true, false, false, false,false);

                    betDetailsTab.SetActive(false);
                    betDetailsUNTab.SetActive(false);
                    OnHistoryPressed();
                    break;
                }
            // STW1 and STW2 open the history tab like the default case but keep the status line.
            case GameType.STW1:
            case GameType.STW2:
                {
                    rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    historyBtn.GetComponent<Image>().sprite = TabPressedSprite;
                    ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    UIManager.Instance.header.headerButtonBlocker.SetActive(true);
                    gameObject.SetActive(true);
                    TabsActivate(false, false, true, false, false, false,false);

                    betDetailsTab.SetActive(false);
                    betDetailsUNTab.SetActive(false);
                    OnHistoryPressed();
                    break;
                }
            // These types open on the result tab; OnResultPressed repeats the tab switch and
            // starts today's result request.
            case GameType.DC1:
            case GameType.JJ1:
            case GameType.FC1:
            case GameType.SC1:
            case GameType.TFC1:
            case GameType.TWC1:
                {
                    rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    UIManager.Instance.header.headerButtonBlocker.SetActive(true);
                    gameObject.SetActive(true);
                    TabsActivate(false, false, false, false, true, false,false);

                    betDetailsTab.SetActive(false);
                    betDetailsUNTab.SetActive(false);
                    OnResultPressed();
                    break;
                }
            // RT1 first shows the result tab, which OnHistoryPressed then replaces with the
            // history tab.
            case GameType.RT1:
                {
                    rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
                    UIManager.Instance.header.headerButtonBlocker.SetActive(true);
                    gameObject.SetActive(true);
                    TabsActivate(false, false, false, false, true, false,false);

                    betDetailsTab.SetActive(false);
                    betDetailsUNTab.SetActive(false);
                    // showAllHistory stays true for later history loads until AllHistory copies
                    // the toggle back into it.
                    showAllHistory = true;
                    OnHistoryPressed();
                    break;
                }
        }
    }

    /// <summary>
    /// Saves the claim and cancel print flags to PlayerPrefs as 1 or 0 under two keys, hides the
    /// panel, which runs OnDisable and stops any running load, and frees the header buttons.
    /// PlayerPrefs.Save is not called here, so the values reach disk when Unity next saves its
    /// preferences.
    /// </summary>
    public void OnCloseInfoDialog()
    {
        if (UIManager.Instance.claimPrint)
        {
            PlayerPrefs.SetInt("PJPGDcl", 1);
        }
        else
        {
            PlayerPrefs.SetInt("PJPGDcl", 0);
        }

        if (UIManager.Instance.cancelPrint)
        {
            PlayerPrefs.SetInt("PJPGDccl", 1);
        }
        else
        {
            PlayerPrefs.SetInt("PJPGDccl", 0);
        }

        gameObject.SetActive(false);
        UIManager.Instance.header.headerButtonBlocker.SetActive(false);
    }

    /// <summary>
    /// Shows the tabs whose flags are true and hides the rest; every call in this class passes
    /// exactly one true flag. Argument order is rules, pay check, history, report, result, unclaim,
    /// summary, which differs from the order of the assignments below.
    /// </summary>
    void TabsActivate(bool rules, bool payCheck, bool history, bool report, bool result, bool unclaim, bool summ)
    {
        summaryTab.SetActive(summ);
        rulesTab.SetActive(rules);
        payCheckTab.SetActive(payCheck);
        historyTab.SetActive(history);
        unclaimTab.SetActive(unclaim);
        ResultTab.SetActive(result);
        reportTab.SetActive(report);
    }

    /// <summary>
    /// Destroys every row under the container's content. Destroy is deferred to the end of the
    /// frame, so the loop does not change the child list it walks and the old rows still exist
    /// until then.
    /// </summary>
    void ClearPayslip(GameObject payslipContainer)
    {
        foreach (Transform child in payslipContainer.transform.GetChild(0).GetChild(0))
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Clears the result container and refills it from resulthistory.
    /// </summary>
    void PrepareResultHistory()
    {
        ClearResultHistory(resultCont);
        PopulateResultHistory(resulthistory);
    }

    /// <summary>
    /// Same removal as ClearPayslip, for the result container.
    /// </summary>
    void ClearResultHistory(GameObject resultConstant)
    {
        foreach (Transform child in resultConstant.transform.GetChild(0).GetChild(0))
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// PrepareGameHistory and PrepareUnclaimTickets draw from the same shared gameHistory list into
    /// their own containers.
    /// </summary>
    void PrepareGameHistory()
    {
        ClearGameHistory(gameHistoryCont);
        PopulateGameHistory(GameController.Instance.gameHistory);
    }

    void PrepareUnclaimTickets()
    {
        ClearGameHistory(unclaimedCont);
        PopulateUnclaimTickets(GameController.Instance.gameHistory);
    }

    /// <summary>
    /// General row removal, used for the history, unclaimed, summary and bet-detail containers.
    /// </summary>
    void ClearGameHistory(GameObject gameHistoryContainer)
    {
        foreach (Transform child in gameHistoryContainer.transform.GetChild(0).GetChild(0))
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Opens the bet-detail overlay for selectedTicket in the history or unclaimed state and adds
    /// one row per single, double, triple and group bet, in that order. Rows stack downward from y
    /// = -20, each its height plus 10 below the last, and the content height is set to the row
    /// count times the prefab height plus 10. An exception while building, such as no matching
    /// ticket or a sprite index out of range, is logged and the rows made so far stay.
    /// </summary>
    public void DetailsPressed()
    {
        switch (infoState)
        {
            case InfoPanelState.HISTORY:
                {
                    betDetailsTab.SetActive(true);
                    ClearGameHistory(betDetailsConstant);
                    // If no entry matches, _gh stays null and the first foreach throws into the
                    // catch below, leaving the overlay empty.
                    GameHistory _gh = null;
                    foreach (GameHistory entry in GameController.Instance.gameHistory)
                    {
                        if (entry.ticketId == int.Parse(selectedTicket))
                        {
                            _gh = entry;
                        }
                    }

                    int i = 0;

                    // Row pitch: the prefab's height plus 10, so a 60-unit row steps by 70; the
                    // width comes from the content object.
                    Vector2 _itemSIze = new Vector2(betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, BetDetailsItem.GetComponent<RectTransform>().sizeDelta.y + 10);

                    var totalObj = new List<GameObject>();
                    // The content is moved back to its origin so the new list starts scrolled to
                    // the top.
                    betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                    try
                    {
                        foreach (Bets _b in _gh.BetS)
                        {
                            GameObject betDetailItem = Instantiate(BetDetailsItem);
                            betDetailItem.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                            var heading = string.Empty;
                            // Heading by seat length; a seat of any other length gets no heading.
                            if (_b.seatNo.Length == 1)
                            {
                                heading = "Single : ";
                            }
                            else if (_b.seatNo.Length == 2)
                            {
                                heading = "Double : ";
                            }
                            else if (_b.seatNo.Length == 3)
                            {
                                heading = "Triple :";
                            }

                            // LC12_2 and JM1 show a picture instead of text: seat n picks sprite n
                            // - 1, so seat 1 uses the first sprite.
                            switch (UIManager.Instance.gameType)
                            {
                                case GameType.LC12_2:
                                    {

                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                        betDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(_b.seatNo) - 1];
                                        break;
                                    }
                                case GameType.JM1:
                                    {

                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                        betDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesJM[int.Parse(_b.seatNo) - 1];
                                        break;
                                    }
                                default:
                                    {

                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = heading + _b.seatNo;
                                        break;
                                    }
                            }
                            betDetailItem.transform.GetChild(1).GetComponent<Text>().text = _b.chips.ToString();
                            betDetailItem.transform.GetChild(2).GetComponent<Text>().text = _b.prize.ToString();

                            betDetailItem.name = _b.seatNo + "D";

                            totalObj.Add(betDetailItem);

                            switch (UIManager.Instance.gameType)
                            {
                                default:
                                    {
                                        betDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                                        // x is fixed at 322 and y = -(i × height + i × 10 + 20),
                                        // so with 60-unit rows the third row (i = 2) sits at -160.
                                        betDetailItem.transform.localPosition = new Vector3(322f, -(i * betDetailItem.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0);
                                        break;
                                    }
                            }

                            i++;
                        }
                        foreach (Bets _b in _gh.BetD)
                        {
                            GameObject betDetailItem = Instantiate(BetDetailsItem);
                            betDetailItem.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                            var heading = string.Empty;

                            if (_b.seatNo.Length == 1)
                            {
                                heading = "Single : ";
                            }
                            else if (_b.seatNo.Length == 2)
                            {
                                // In the history overlay a double seat starting with A or B is
                                // labelled Andar or Bahar; the unclaimed overlay labels every
                                // two-character seat Double.
                                if (_b.seatNo.Substring(0, 1) == "A")
                                {
                                    heading = "Andar : ";
                                }
                                else if (_b.seatNo.Substring(0, 1) == "B")
                                {
                                    heading = "Bahar : ";
                                }
                                else
                                {
                                    heading = "Double : ";
                                }
                            }
                            else if (_b.seatNo.Length == 3)
                            {
                                heading = "Triple :";
                            }

                            switch (UIManager.Instance.gameType)
                            {
                                case GameType.LC12_2:
                                    {

                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                        betDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(_b.seatNo) - 1];
                                        break;
                                    }
                                default:
                                    {

                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = heading + _b.seatNo;
                                        break;
                                    }
                            }
                            betDetailItem.transform.GetChild(1).GetComponent<Text>().text = _b.chips.ToString();
                            betDetailItem.transform.GetChild(2).GetComponent<Text>().text = _b.prize.ToString();

                            betDetailItem.name = _b.seatNo + "D";

                            totalObj.Add(betDetailItem);

                            switch (UIManager.Instance.gameType)
                            {
                                default:
                                    {
                                        betDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                                        betDetailItem.transform.localPosition = new Vector3(322f, -(i * betDetailItem.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0);
                                        break;
                                    }

                            }
                            i++;
                        }
                        // Triple rows always use the text label, with no picture case by game
                        // type.
                        foreach (Bets _b in _gh.BetT)
                        {
                            GameObject betDetailItem = Instantiate(BetDetailsItem);
                            betDetailItem.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                            var heading = string.Empty;

                            if (_b.seatNo.Length == 1)
                            {
                                heading = "Single : ";
                            }
                            else if (_b.seatNo.Length == 2)
                            {
                                heading = "Double : ";
                            }
                            else if (_b.seatNo.Length == 3)
                            {
                                heading = "Triple :";
                            }

                            betDetailItem.transform.GetChild(0).GetComponent<Text>().text = heading + _b.seatNo;
                            betDetailItem.transform.GetChild(1).GetComponent<Text>().text = _b.chips.ToString();
                            betDetailItem.transform.GetChild(2).GetComponent<Text>().text = _b.prize.ToString();

                            betDetailItem.name = _b.seatNo + "D";

                            totalObj.Add(betDetailItem);

                            betDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                            betDetailItem.transform.localPosition = new Vector3(322f, -(i * betDetailItem.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0);
                            i++;
                        }

                        // Sorts the ticket's own GroupBs list in place, so the new order stays in
                        // the loaded entry. SC1 and JJ1 compare the first character, TFC1 and TWC1
                        // the second, and FC1 the integer after the first character, so a tail of
                        // 9 comes before 12.
                        switch (UIManager.Instance.gameType)
                        {
                            case GameType.SC1:
                            case GameType.JJ1:
                                {
                                    _gh.GroupBs.Sort((GroupBets x, GroupBets y) => { return x.seatNo.Substring(0, 1).CompareTo(y.seatNo.Substring(0, 1)); });
                                    break;
                                }
                            case GameType.TFC1:
                            case GameType.TWC1:
                                {
                                    _gh.GroupBs.Sort((GroupBets x, GroupBets y) => { return x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1)); });
                                    break;
                                }
                            case GameType.FC1:
                                {
                                    _gh.GroupBs.Sort((GroupBets x, GroupBets y) => { return (int.Parse(x.seatNo.Substring(1, x.seatNo.Length - 1)).CompareTo(int.Parse(y.seatNo.Substring(1, y.seatNo.Length - 1)))); });
                                    break;
                                }
                        }
                        foreach (GroupBets _b in _gh.GroupBs)
                        {
                            GameObject betDetailItem = Instantiate(BetDetailsItem);
                            betDetailItem.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);

                            // Group labels by game type: the card types get a sprite from the
                            // result decoders, the roulette types text from RouletteGroupsName,
                            // the ABC types text from ABCResultProcessC; any other type keeps the
                            // prefab's label.
                            switch (UIManager.Instance.gameType)
                            {
                                case GameType.JJ1:
                                case GameType.SC1:
                                    {
                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                        betDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = JJResultProcess(_b.seatNo, UIManager.Instance.gameType);
                                        break;
                                    }
                                case GameType.TFC1:
                                case GameType.TWC1:
                                    {
                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                        betDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(_b.seatNo);
                                        break;
                                    }
                                case GameType.FC1:
                                    {
                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                        betDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(_b.seatNo);
                                        break;
                                    }
                                case GameType.RT1:
                                case GameType.RT2:
                                    {
                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = RouletteGroupsName(_b.groupID, _b.seatNo);
                                        break;
                                    }
                                case GameType.ABC1:
                                case GameType.ABC2:
                                    {
                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                                        // The text is cleared and the picture hidden first, then
                                        // the group's name is written as text.
                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = ABCResultProcessC(_b.seatNo, _b.groupID);
                                        break;
                                    }
                                
                            }
                            betDetailItem.transform.GetChild(1).GetComponent<Text>().text = _b.chips.ToString();
                            betDetailItem.transform.GetChild(2).GetComponent<Text>().text = _b.prize.ToString();

                            betDetailItem.name = _b.seatNo + "D";

                            totalObj.Add(betDetailItem);

                            betDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                            betDetailItem.transform.localPosition = new Vector3(322f, -(i * betDetailItem.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0);
                            i++;
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.Log(ex.Message);
                    }
                    // The height uses the rows that reached totalObj, and it is set even when the
                    // build stopped early in the catch.
                    betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(_itemSIze.x, totalObj.Count * _itemSIze.y);
                    break;
                }
            // Same build for the unclaimed overlay with two differences: group bets keep their
            // loaded order, and roulette rows also hide the label picture.
            case InfoPanelState.UNCLAIM:
                {
                    betDetailsUNTab.SetActive(true);
                    ClearGameHistory(betDetailsUNConstant);
                    GameHistory _gh = null;
                    foreach (GameHistory entry in GameController.Instance.gameHistory)
                    {
                        if (entry.ticketId == int.Parse(selectedTicket))
                        {
                            _gh = entry;
                        }
                    }

                    int i = 0;

                    Vector2 _itemSIze = new Vector2(betDetailsUNConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, BetDetailsItem.GetComponent<RectTransform>().sizeDelta.y + 10);

                    var totalObj = new List<GameObject>();
                    betDetailsUNConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                    try
                    {
                        foreach (Bets _b in _gh.BetS)
                        {
                            GameObject betDetailItem = Instantiate(BetDetailsItem);
                            betDetailItem.transform.SetParent(betDetailsUNConstant.transform.GetChild(0).GetChild(0), false);
                            var heading = string.Empty;

                            if (_b.seatNo.Length == 1)
                            {
                                heading = "Single : ";
                            }
                            else if (_b.seatNo.Length == 2)
                            {
                                heading = "Double : ";
                            }
                            else if (_b.seatNo.Length == 3)
                            {
                                heading = "Triple :";
                            }

                            switch (UIManager.Instance.gameType)
                            {
                                case GameType.LC12_2:
                                    {

                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                        betDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(_b.seatNo) - 1];
                                        break;
                                    }
                                case GameType.JM1:
                                    {

                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                        betDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesJM[int.Parse(_b.seatNo) - 1];
                                        break;
                                    }
                                default:
                                    {

                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = heading + _b.seatNo;
                                        break;
                                    }
                            }
                            betDetailItem.transform.GetChild(1).GetComponent<Text>().text = _b.chips.ToString();
                            betDetailItem.transform.GetChild(2).GetComponent<Text>().text = _b.prize.ToString();

                            betDetailItem.name = _b.seatNo + "D";

                            totalObj.Add(betDetailItem);

                            switch (UIManager.Instance.gameType)
                            {
                                default:
                                    {
                                        betDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                                        betDetailItem.transform.localPosition = new Vector3(322f, -(i * betDetailItem.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0);
                                        break;
                                    }
                            }

                            i++;
                        }
                        foreach (Bets _b in _gh.BetD)
                        {
                            GameObject betDetailItem = Instantiate(BetDetailsItem);
                            betDetailItem.transform.SetParent(betDetailsUNConstant.transform.GetChild(0).GetChild(0), false);
                            var heading = string.Empty;

                            if (_b.seatNo.Length == 1)
                            {
                                heading = "Single : ";
                            }
                            else if (_b.seatNo.Length == 2)
                            {
                                heading = "Double : ";
                            }
                            else if (_b.seatNo.Length == 3)
                            {
                                heading = "Triple :";
                            }

                            switch (UIManager.Instance.gameType)
                            {
                                case GameType.LC12_2:
                                    {

                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                        betDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(_b.seatNo) - 1];
                                        break;
                                    }
                                default:
                                    {

                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = heading + _b.seatNo;
                                        break;
                                    }
                            }
                            betDetailItem.transform.GetChild(1).GetComponent<Text>().text = _b.chips.ToString();
                            betDetailItem.transform.GetChild(2).GetComponent<Text>().text = _b.prize.ToString();

                            betDetailItem.name = _b.seatNo + "D";

                            totalObj.Add(betDetailItem);

                            switch (UIManager.Instance.gameType)
                            {
                                default:
                                    {
                                        betDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                                        betDetailItem.transform.localPosition = new Vector3(322f, -(i * betDetailItem.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0);
                                        break;
                                    }

                            }
                            i++;
                        }
                        foreach (Bets _b in _gh.BetT)
                        {
                            GameObject betDetailItem = Instantiate(BetDetailsItem);
                            betDetailItem.transform.SetParent(betDetailsUNConstant.transform.GetChild(0).GetChild(0), false);
                            var heading = string.Empty;

                            if (_b.seatNo.Length == 1)
                            {
                                heading = "Single : ";
                            }
                            else if (_b.seatNo.Length == 2)
                            {
                                heading = "Double : ";
                            }
                            else if (_b.seatNo.Length == 3)
                            {
                                heading = "Triple :";
                            }

                            betDetailItem.transform.GetChild(0).GetComponent<Text>().text = heading + _b.seatNo;
                            betDetailItem.transform.GetChild(1).GetComponent<Text>().text = _b.chips.ToString();
                            betDetailItem.transform.GetChild(2).GetComponent<Text>().text = _b.prize.ToString();

                            betDetailItem.name = _b.seatNo + "D";

                            totalObj.Add(betDetailItem);

                            betDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                            betDetailItem.transform.localPosition = new Vector3(322f, -(i * betDetailItem.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0);
                            i++;
                        }

                        // Group rows use the same label choice as the history overlay, without the
                        // sort.
                        foreach (GroupBets _b in _gh.GroupBs)
                        {
                            GameObject betDetailItem = Instantiate(BetDetailsItem);
                            betDetailItem.transform.SetParent(betDetailsUNConstant.transform.GetChild(0).GetChild(0), false);

                            switch (UIManager.Instance.gameType)
                            {
                                case GameType.JJ1:
                                case GameType.SC1:
                                    {
                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                        betDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = JJResultProcess(_b.seatNo, UIManager.Instance.gameType);
                                        break;
                                    }
                                case GameType.TFC1:
                                case GameType.TWC1:
                                    {
                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                        betDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(_b.seatNo);
                                        break;
                                    }
                                case GameType.FC1:
                                    {
                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                        betDetailItem.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(_b.seatNo);
                                        break;
                                    }
                                case GameType.RT1:
                                case GameType.RT2:
                                    {
                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = RouletteGroupsName(_b.groupID, _b.seatNo);
                                        break;
                                    }
                                case GameType.ABC1:
                                case GameType.ABC2:
                                    {
                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                        betDetailItem.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                                        betDetailItem.transform.GetChild(0).GetComponent<Text>().text = ABCResultProcessC(_b.seatNo, _b.groupID);
                                        break;
                                    }
                            }
                            betDetailItem.transform.GetChild(1).GetComponent<Text>().text = _b.chips.ToString();
                            betDetailItem.transform.GetChild(2).GetComponent<Text>().text = _b.prize.ToString();

                            betDetailItem.name = _b.seatNo + "D";

                            totalObj.Add(betDetailItem);

                            betDetailItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                            betDetailItem.transform.localPosition = new Vector3(322f, -(i * betDetailItem.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0);
                            i++;
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.Log(ex.Message);
                    }
                    betDetailsUNConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(_itemSIze.x, totalObj.Count * _itemSIze.y);
                    break;
                }
        }
    }

    /// <summary>
    /// Adds one slot per entry to the single, double or triple pay slip strip chosen by section 1,
    /// 2 or 3. The strip is sized 89 × count by 69, and slot i goes to x = 20 + i × (slot width +
    /// 10), y = -50, so with 89-wide slots the third lands at 218. Any other section leaves
    /// payslipItem null and the first Find throws. Old slots are not removed here; EnablePanel and
    /// OnDisable clear them.
    /// </summary>
    public void PopulatePaySlip(List<GameUtil.PayslipSlot> payslipSlots, int section)
    {
        int i = 0;
        var _itemSIze = new Vector2(89, 69);
        switch (section)
        {
            case 1:
                {
                    singlePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(_itemSIze.x * payslipSlots.Count, _itemSIze.y);
                    break;
                }
            case 2:
                {
                    doublePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(_itemSIze.x * payslipSlots.Count, _itemSIze.y);
                    break;
                }
            case 3:
                {
                    triplePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(_itemSIze.x * payslipSlots.Count, _itemSIze.y);
                    break;
                }
        }

        foreach (GameUtil.PayslipSlot _p in payslipSlots)
        {
            GameObject payslipItem = null;

            switch (section)
            {
                case 1:
                    {
                        payslipItem = Instantiate(paySlipSlotPrefab);
                        payslipItem.transform.SetParent(singlePaySlipCont.transform.GetChild(0).GetChild(0), false);
                        break;
                    }
                case 2:
                    {
                        payslipItem = Instantiate(paySlipSlotPrefab);
                        payslipItem.transform.SetParent(doublePaySlipCont.transform.GetChild(0).GetChild(0), false);
                        break;
                    }
                case 3:
                    {
                        payslipItem = Instantiate(paySlipSlotPrefab);
                        payslipItem.transform.SetParent(triplePaySlipCont.transform.GetChild(0).GetChild(0), false);
                        break;
                    }
            }
            // Slot children are found by name: NumberTxt, BetTxt and PrizeTxt.
            payslipItem.transform.Find("NumberTxt").GetComponent<Text>().text = _p.seat;
            payslipItem.transform.Find("BetTxt").GetComponent<Text>().text = _p.chip.ToString();
            payslipItem.transform.Find("PrizeTxt").GetComponent<Text>().text = _p.winPrize.ToString();

            payslipItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            payslipItem.transform.localPosition = new Vector3(20f + i * payslipItem.GetComponent<RectTransform>().sizeDelta.x + (i * 10), -50, 0);
            i++;
        }
    }

    /// <summary>
    /// Hands the report tab to its Report component and switches to it; this class does no loading
    /// for the report.
    /// </summary>
    public void OnReportPressed()
    {
        infoState = InfoPanelState.REPORT;
        reportTab.GetComponent<Report>().OnReportPressed();
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabPressedSprite;
        summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;

        TabsActivate(false, false, false, true, false, false,false);

    }

    /// <summary>
    /// Draws the history rows and the footer totals. A row is drawn for an uncancelled ticket of
    /// the current spin, for a pending win (unclaimed, uncancelled, winChips not 0), or for any
    /// entry when showAllHistory is on. Current-spin rows show no outcome and add nothing to the
    /// totals; other rows add to them only when not cancelled.
    /// </summary>
    void PopulateGameHistory(List<GameHistory> gameHistoryList)
    {
        int i = 0,
        end = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;

        // An empty page turns all four history actions off.
        if (gameHistoryList.Count == 0)
        {
            allClaimButtonGH.interactable = false;
            claimButtonGH.interactable = false;
            detailsButtonGH.interactable = false;
            cancelButtonGH.interactable = false;
        }

        // Content height is 70 per entry of the whole list, while rows are spaced at their own
        // height plus 10 and only entries that pass the filter get a row.
        var _itemSIze = new Vector2(gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70);

        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(_itemSIze.x, _itemSIze.y * gameHistoryList.Count);

        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        var _gc = GameController.Instance;

        // Claim All starts off and is turned on by the first PENDING row below; Details is on for
        // any non-empty page.
        allClaimButtonGH.interactable = false;
        detailsButtonGH.interactable = false;

        if (gameHistoryList.Count > 0)
        {
            detailsButtonGH.interactable = true;
        }

        foreach (GameHistory _gh in gameHistoryList)
        {
            if ((_gh.gameId == GameController.Instance.spinID && _gh.cancelled == false)||(_gh.claimed == false && _gh.cancelled == false && _gh.winChips != 0) || showAllHistory == true)
            {
                GameObject gameHistoryItem = Instantiate(gameHistoryPrefab);
                gameHistoryItem.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);
            
                gameHistoryItem.transform.Find("TicketID").GetComponent<Text>().text = _gh.ticketId.ToString();
                gameHistoryItem.transform.Find("startPTxt").GetComponent<Text>().text = _gh.startChip.ToString();
                gameHistoryItem.transform.Find("BetTxt").GetComponent<Text>().text = _gh.playedChips.ToString();
                gameHistoryItem.transform.Find("GameIdTxt").GetComponent<Text>().text = _gh.gameId;
                // A ticket of the current spin has no outcome yet, so its win, end and result
                // columns are blanked.
                if (_gh.gameId == _gc.spinID)
                {
                    gameHistoryItem.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                    gameHistoryItem.transform.Find("endPTxt").GetComponent<Text>().text = string.Empty;
                    gameHistoryItem.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                    if (_gh.cancelled)
                    {
                        gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }
                    else
                    {
                        gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                    }
                    gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                    gameHistoryItem.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                    gameHistoryItem.transform.Find("ResultTxt").GetChild(1).gameObject.SetActive(false);
                    gameHistoryItem.transform.Find("ResultTxt").GetChild(2).gameObject.SetActive(false);
                    gameHistoryItem.transform.Find("DrawTimeTxt").GetComponent<Text>().text = _gh.DrawTime;
                }
                else
                {
                    gameHistoryItem.transform.Find("WonTxt").GetComponent<Text>().text = _gh.winChips.ToString();
                    gameHistoryItem.transform.Find("endPTxt").GetComponent<Text>().text = _gh.endChip.ToString();
                    // Cancelled tickets add nothing to any total.
                    if (_gh.cancelled == false)
                    {
                        playTotal += _gh.playedChips;
                        commTotal += _gh.comm;
                        gameHistoryItem.transform.Find("CommTxt").GetComponent<Text>().text = _gh.comm.ToString();
                    }
                    if (_gh.winChips > 0 && _gh.cancelled == false)
                    {
                        wonTotal += _gh.winChips;
                    }
                     
                    if (_gh.cancelled == false)
                    {
                        // End points per ticket are played minus won, e.g. 100 played and 180 won
                        // give -80, which is also added to endPTotal.
                        end = _gh.playedChips - _gh.winChips;
                        endPTotal = endPTotal + end;
                        gameHistoryItem.transform.Find("EndPTxt").GetComponent<Text>().text = end.ToString();

                        // Status for uncancelled tickets: NO WIN for zero winnings, DONE once
                        // claimed, otherwise PENDING, which also enables Claim All.
                        if (_gh.winChips == 0)
                        {
                            gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                            gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                        }
                        else if (_gh.claimed)
                        {
                            gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                            gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                        }
                        else
                        {
                            gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                            gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                            allClaimButtonGH.interactable = true;
                        }
                    }
                    else
                    {
                        gameHistoryItem.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                        gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }

                    // Child 2 of ResultTxt holds the per-digit pictures and is turned on only for
                    // JM1.
                    gameHistoryItem.transform.Find("ResultTxt").GetChild(2).gameObject.SetActive(false);
                    switch (UIManager.Instance.gameType)
                    {
                        default:
                            {
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                                gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                                // Bonus suffix: a bonusSpinVal of 1, or no bonus, prints -N; a
                                // bonus prints the multiplier, e.g. lucky number 7 with value 3
                                // shows 7 -3X.
                                if (_gh.bonusSpinVal == 1)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = _gh.luckyNo + " -N";
                                }
                                else if (_gh.hasBonus == true)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = _gh.luckyNo + " -" + _gh.bonusSpinVal + "X";
                                }
                                else
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = _gh.luckyNo + " -N";
                                }
                                break;
                            }
                        case GameType.ABC1:
                        case GameType.ABC2:
                            {
                                gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ABC_CResultProcess(_gh.luckyNo);
                                if (_gh.bonusSpinVal == 1)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                else if (_gh.hasBonus == true)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + _gh.bonusSpinVal + "X";
                                }
                                else
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                break;
                            }
                        case GameType.SC1:
                        case GameType.JJ1:
                            {
                                gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(_gh.luckyNo, UIManager.Instance.gameType);
                                if (_gh.bonusSpinVal == 1)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                else if (_gh.hasBonus == true)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + _gh.bonusSpinVal + "X";
                                }
                                else
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                break;
                            }
                        case GameType.TFC1:
                        case GameType.TWC1:
                            {
                                gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(_gh.luckyNo);
                                if (_gh.bonusSpinVal == 1)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                else if (_gh.hasBonus == true)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + _gh.bonusSpinVal + "X";
                                }
                                else
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                break;
                            }
                        case GameType.FC1:
                            {
                                gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(_gh.luckyNo);
                                if (_gh.bonusSpinVal == 1)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                else if (_gh.hasBonus == true)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + _gh.bonusSpinVal + "X";
                                }
                                else
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                break;
                            }

                        case GameType.LC12_2:
                            {
                                gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                                // luckyNo must be a number from 1 to the Rashi sprite count here;
                                // an empty or non-numeric value throws and stops the fill.
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(_gh.luckyNo) - 1];
                                if (_gh.bonusSpinVal == 1)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                else if (_gh.hasBonus == true)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + _gh.bonusSpinVal + "X";
                                }
                                else
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                break;
                            }
                        case GameType.JM1:
                            {
                                gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(2).gameObject.SetActive(true);

                                // Each digit d of luckyNo sets child i2 of the picture group to
                                // resultImagesJM[d - 1], so 142 uses sprites 0, 3 and 1.
                                for (int i2 = 0; i2 < _gh.luckyNo.Length; i2++)
                                {
                                    int y = int.Parse(_gh.luckyNo.Substring(i2, 1)) - 1;
                                    gameHistoryItem.transform.Find("ResultTxt").GetChild(2).GetChild(i2).GetComponent<Image>().sprite = resultImagesJM[y];
                                }

                                if (_gh.bonusSpinVal == 1)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                else if (_gh.hasBonus == true)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + _gh.bonusSpinVal + "X";
                                }
                                else
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                break;
                            }
                    }
                    // An entry without a result yet is marked UPDATING, replacing the status set
                    // above.
                    if (_gh.luckyNo == null || _gh.luckyNo.Length == 0)
                    {
                        gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().text = "UPDATING";
                    }
                    gameHistoryItem.transform.Find("DrawTimeTxt").GetComponent<Text>().text = _gh.DrawTime;
                }
                gameHistoryItem.transform.Find("TicketTimeTxt").GetComponent<Text>().text = _gh.ticketTime;
                gameHistoryItem.name = _gh.ticketId.ToString() + "H";
                // Every new row subscribes GHClicked, so clicking it selects that ticket for the
                // action buttons.
                gameHistoryItem.GetComponent<GameHistoryItem>().gameHistoryClicked += GHClicked;

                gameHistoryItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                // y = -(i × row height + i × 10); with 60-unit rows the third row (i = 2) sits at
                // -140.
                gameHistoryItem.transform.localPosition = new Vector3(0f, -(i * gameHistoryItem.GetComponent<RectTransform>().sizeDelta.y + i * 10), 0);

                i++;
            }
        }
        // Totals cover only the rows drawn, not entries the filter skipped.
        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        commTotalTxt.text = commTotal.ToString();
        gameHistoryLoadingPanel.SetActive(false);
    }


    /// <summary>
    /// Same row building as PopulateGameHistory for the unclaimed container, without the
    /// showAllHistory override, so only uncancelled tickets of the current spin and pending wins
    /// are drawn.
    /// </summary>
    void PopulateUnclaimTickets(List<GameHistory> gameHistoryList)
    {
        int i = 0,
        end = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;

        if (gameHistoryList.Count == 0)
        {
            allClaimButton_UC_GH.interactable = false;
            claimButton_UC_GH.interactable = false;
            detailsButton_UC_GH.interactable = false;
            cancelButton_UC_GH.interactable = false;
        }

        var _itemSIze = new Vector2(unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70);

        unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(_itemSIze.x, _itemSIze.y * gameHistoryList.Count);

        unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        var _gc = GameController.Instance;

        // With entries present Claim All starts on and the per-row buttons off until GHClicked
        // enables them.
        if (gameHistoryList.Count > 0)
        {
            allClaimButton_UC_GH.interactable = true;
            claimButton_UC_GH.interactable = false;
            detailsButton_UC_GH.interactable = false;
            cancelButton_UC_GH.interactable = false;
        }

        foreach (GameHistory _gh in gameHistoryList)
        {
            // Same filter as the history list minus the showAllHistory case.
            if ((_gh.gameId == GameController.Instance.spinID && _gh.cancelled == false) || (_gh.claimed == false && _gh.cancelled == false && _gh.winChips != 0))
            {
                GameObject gameHistoryItem = Instantiate(gameHistoryPrefab);
                gameHistoryItem.transform.SetParent(unclaimedCont.transform.GetChild(0).GetChild(0), false);

                gameHistoryItem.transform.Find("TicketID").GetComponent<Text>().text = _gh.ticketId.ToString();
                gameHistoryItem.transform.Find("startPTxt").GetComponent<Text>().text = _gh.startChip.ToString();
                gameHistoryItem.transform.Find("BetTxt").GetComponent<Text>().text = _gh.playedChips.ToString();
                gameHistoryItem.transform.Find("GameIdTxt").GetComponent<Text>().text = _gh.gameId;
                if (_gh.gameId == _gc.spinID)
                {
                    gameHistoryItem.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                    gameHistoryItem.transform.Find("endPTxt").GetComponent<Text>().text = string.Empty;
                    gameHistoryItem.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;
                    if (_gh.cancelled)
                    {
                        gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }
                    else
                    {
                        gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                    }
                    gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                    gameHistoryItem.transform.Find("DrawTimeTxt").GetComponent<Text>().text = _gh.DrawTime;
                }
                else
                {
                    gameHistoryItem.transform.Find("WonTxt").GetComponent<Text>().text = _gh.winChips.ToString();
                    gameHistoryItem.transform.Find("endPTxt").GetComponent<Text>().text = _gh.endChip.ToString();
                    if (_gh.cancelled == false)
                    {
                        playTotal += _gh.playedChips;
                        commTotal += _gh.comm;
                        gameHistoryItem.transform.Find("CommTxt").GetComponent<Text>().text = _gh.comm.ToString();
                    }

                    if (_gh.winChips > 0 && _gh.cancelled == false)
                    {
                        wonTotal += _gh.winChips;
                    }
                    if (_gh.cancelled == false)
                    {
                        end = _gh.playedChips - _gh.winChips;
                        endPTotal = endPTotal + end;
                        gameHistoryItem.transform.Find("EndPTxt").GetComponent<Text>().text = end.ToString();

                        if (_gh.winChips == 0)
                        {
                            gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                            gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                        }
                        else if (_gh.claimed)
                        {
                            gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                            gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                        }
                        else
                        {
                            gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                            gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                            allClaimButton_UC_GH.interactable = true;
                        }
                    }
                    else
                    {
                        gameHistoryItem.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                        gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }

                    gameHistoryItem.transform.Find("ResultTxt").GetChild(2).gameObject.SetActive(false);
                    switch (UIManager.Instance.gameType)
                    {
                        default:
                            {
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                                gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                                if (_gh.bonusSpinVal == 1)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = _gh.luckyNo + " -N";
                                }
                                else if (_gh.hasBonus == true)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = _gh.luckyNo + " -" + _gh.bonusSpinVal + "X";
                                }
                                else
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = _gh.luckyNo + " -N";
                                }
                                break;
                            }
                        case GameType.ABC1:
                        case GameType.ABC2:
                            {
                                gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ABC_CResultProcess(_gh.luckyNo);
                                if (_gh.bonusSpinVal == 1)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                else if (_gh.hasBonus == true)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + _gh.bonusSpinVal + "X";
                                }
                                else
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                break;
                            }
                        case GameType.SC1:
                        case GameType.JJ1:
                            {
                                gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(_gh.luckyNo, UIManager.Instance.gameType);
                                if (_gh.bonusSpinVal == 1)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                else if (_gh.hasBonus == true)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + _gh.bonusSpinVal + "X";
                                }
                                else
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                break;
                            }
                        case GameType.TFC1:
                        case GameType.TWC1:
                            {
                                gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(_gh.luckyNo);
                                if (_gh.bonusSpinVal == 1)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                else if (_gh.hasBonus == true)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + _gh.bonusSpinVal + "X";
                                }
                                else
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                break;
                            }
                        case GameType.FC1:
                            {
                                gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(_gh.luckyNo);
                                if (_gh.bonusSpinVal == 1)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                else if (_gh.hasBonus == true)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + _gh.bonusSpinVal + "X";
                                }
                                else
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                break;
                            }
                        case GameType.JM1:
                            {
                                gameHistoryItem.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(2).gameObject.SetActive(true);

                                for (int i2 = 0; i2 < _gh.luckyNo.Length; i2++)
                                {
                                    int y = int.Parse(_gh.luckyNo.Substring(i2, 1)) - 1;
                                    gameHistoryItem.transform.Find("ResultTxt").GetChild(2).GetChild(i2).GetComponent<Image>().sprite = resultImagesJM[y];
                                }
                                gameHistoryItem.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(_gh.luckyNo);
                                if (_gh.bonusSpinVal == 1)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                else if (_gh.hasBonus == true)
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + _gh.bonusSpinVal + "X";
                                }
                                else
                                {
                                    gameHistoryItem.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                                }
                                break;
                            }
                    }
                    if (_gh.luckyNo == null || _gh.luckyNo.Length == 0)
                    {
                        gameHistoryItem.transform.Find("ClaimTxt").GetComponent<Text>().text = "UPDATING";
                    }
                    gameHistoryItem.transform.Find("DrawTimeTxt").GetComponent<Text>().text = _gh.DrawTime;
                }
                gameHistoryItem.transform.Find("TicketTimeTxt").GetComponent<Text>().text = _gh.ticketTime;
                gameHistoryItem.name = _gh.ticketId.ToString() + "H";
                gameHistoryItem.GetComponent<GameHistoryItem>().gameHistoryClicked += GHClicked;

                gameHistoryItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                gameHistoryItem.transform.localPosition = new Vector3(0f, -(i * gameHistoryItem.GetComponent<RectTransform>().sizeDelta.y + i * 10), 0);

                i++;
            }
        }
        // Writes the same footer labels as PopulateGameHistory.
        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        commTotalTxt.text = commTotal.ToString();
        unclaimedLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Turns a roulette group bet into a label. Seat 37 is shown as 00, both for a single seat in
    /// R_GRP1 and inside the comma list of any group not named below, e.g. 0,37 becomes 0,00.
    /// R_GRPC12 and R_GRPR12 keep the seat text, and the range, colour and parity groups map to
    /// fixed words.
    /// </summary>
    string RouletteGroupsName(string groupID, string seatNo)
    {
        string betName = seatNo;
        switch (groupID)
        {
            default:
                {
                    // Unlisted groups carry a comma-separated seat list; each item is checked on
                    // its own and the list is joined back with commas.
                    string[] seats = seatNo.Split(new char[] {','});
                    for (var i = 0; i < seats.Length; i++)
                    {
                        if (seats[i] == "37")
                        {
                            seats[i] = "00";
                        }
                    }
                    betName = string.Join(",", seats);
                    break;
                }
            case "R_GRP1":
                {
                    betName = seatNo == "37" ? "00" : seatNo;
                    break;
                }
            case "R_GRPC12":
                {
                    betName = seatNo;
                    break;
                }
            case "R_GRPR12":
                {
                    betName = seatNo;
                    break;
                }
            case "R_GRP1-18":
                {
                    betName = "1 - 18";
                    break;
                }
            case "R_GRP19-36": 
                {
                    betName = "19 - 36";
                    break;
                }
            case "R_GRPR":
                {
                    betName = "RED";
                    break;
                }
            case "R_GRPB":
                {
                    betName = "BLACK";
                    break;
                }
            case "R_GRPO":
                {
                    betName = "ODD";
                    break;
                }
            case "R_GRPE":
                {
                    betName = "EVEN";
                    break;
                }
        }
        return betName;
    }

    /// <summary>
    /// Returns the resultImagesAB sprite whose name equals the result string, for strings of three
    /// or more characters; shorter input, or no sprite of that name, returns null.
    /// </summary>
    Sprite ABC_CResultProcess(string data)
    {
        Sprite _sprite = null;
        if (data != string.Empty)
        {
            if (data.Length > 2)
            {
                foreach (var item in resultImagesAB)
                {
                    if (item.name == data)
                    {
                        _sprite = item;
                        break;
                    }
                }
            }
        }
        return _sprite;
    }

    /// <summary>
    /// Names an ABC group bet by finding the GroupButtonAB whose connectButtons hold the same seats
    /// as the comma list. A button matches when both arrays have the same length and none of its
    /// seats is missing from the list. The name comes from the button type, and for SINGLE from the
    /// button name with 1, 11, 12 and 13 shown as A, J, Q and K. With no match the result is empty.
    /// </summary>
    string ABCResultProcessC(string data, string groupID)
    {
        string result = string.Empty;
        if (data != string.Empty)
        {
            string[] seatNos = data.Split(new char[] {','});
            // FindObjectsOfType returns only active objects, so the ABC betting buttons must be
            // active in the loaded scene for any match.
            ABC1.GroupButtonAB[] buttons = FindObjectsOfType<ABC1.GroupButtonAB>();

            foreach (ABC1.GroupButtonAB btn in buttons)
            {
                // A later matching button can overwrite the name set by an earlier one.
                if (btn.connectButtons.Length == seatNos.Length)
                {
                    string[] uncommonSeats = btn.connectButtons.Except(seatNos).ToArray();
                    if (uncommonSeats.Length == 0)
                    {
                        switch (btn._groupBetTypes)
                        {
                            case ABC1.GroupButtonAB.GroupBetType.SINGLE:
                                {
                                    switch (btn.name)
                                    {
                                        default:
                                            {
                                                result = btn.name;
                                                break;
                                            }
                                        case "1":
                                            {
                                                result = "A";
                                                break;
                                            }

                                        // Seat 7 gets a name only for group AB_GRP4; for any other
                                        // group the result keeps its earlier value.
                                        case "7":
                                            {
                                                if (groupID == "AB_GRP4")
                                                {
                                                    result = "7";
                                                }
                                                break;
                                            }
                                        case "11":
                                            {
                                                result = "J";
                                                break;
                                            }
                                        case "12":
                                            {
                                                result = "Q";
                                                break;
                                            }
                                        case "13":
                                            {
                                                result = "K";
                                                break;
                                            }
                                    }
                                    break;
                                }
                            case ABC1.GroupButtonAB.GroupBetType.SMALL:
                                {
                                    result = "Small";
                                    break;
                                }
                            case ABC1.GroupButtonAB.GroupBetType.PERFECT:
                                {
                                    // PERFECT gets a name only for group AB_GRPP.
                                    if (groupID == "AB_GRPP")
                                    {
                                        result = "Perfect";
                                    }
                                    break;
                                }
                            case ABC1.GroupButtonAB.GroupBetType.BIG:
                                {
                                    result = "Big";
                                    break;
                                }
                            case ABC1.GroupButtonAB.GroupBetType.SPADE:
                                {
                                    result = "Spade";
                                    break;
                                }
                            case ABC1.GroupButtonAB.GroupBetType.HEART:
                                {
                                    result = "Heart";
                                    break;
                                }
                            case ABC1.GroupButtonAB.GroupBetType.CLUB:
                                {
                                    result = "Club";
                                    break;
                                }
                            case ABC1.GroupButtonAB.GroupBetType.DIAMOND:
                                {
                                    result = "Diamond";
                                    break;
                                }
                            case ABC1.GroupButtonAB.GroupBetType.RED:
                                {
                                    result = "Red";
                                    break;
                                }
                            case ABC1.GroupButtonAB.GroupBetType.BLACK:
                                {
                                    result = "Black";
                                    break;
                                }
                            case ABC1.GroupButtonAB.GroupBetType.ANDAR:
                                {
                                    result = "Andar";
                                    break;
                                }
                            case ABC1.GroupButtonAB.GroupBetType.BAHAR:
                                {
                                    result = "Bahar";
                                    break;
                                }
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Turns a code into card text plus side: a first character 0 means Andar and anything else
    /// Bahar, and the next two characters, or three when the code has four, go to
    /// ResultProcess52CTxt. For 0112 the card part is 112, giving SQ Andar. Codes shorter than
    /// three characters throw.
    /// </summary>
    string ABCResultProcess(string data)
    {
        string result = string.Empty;
        if (data != string.Empty)
        {
            string andarBahar = (data.Substring(0, 1) == "0") ? "Andar" : "Bahar";
            string card = data.Substring(1, 2);
            if (data.Length == 4)
            {
                card = data.Substring(1, 3);
            }
            result = ResultProcess52CTxt(card) + " " + andarBahar;
        }
        return result;
    }

    /// <summary>
    /// The first character picks the suit letter from 0 to 3, the rest the rank counted from 1: 1
    /// is A, 2 to 10 stand for themselves, 11 to 13 are J, Q and K. A three-character input reads a
    /// two-digit rank, so 312 gives CQ; an unknown digit leaves its part empty.
    /// </summary>
    string ResultProcess52CTxt(string data)
    {
        string _ft = string.Empty;
        string _lt = string.Empty;
        string d01 = data.Substring(0, 1);
        string d02 = data.Substring(1, 1);
        if (data.Length == 3)
        {
            d02 = data.Substring(1, 2);
        }

        switch (d01)
        {
            case "0":
                {
                    _ft = "H";
                    break;
                }
            case "1":
                {
                    _ft = "S";
                    break;
                }
            case "2":
                {
                    _ft = "D";
                    break;
                }
            case "3":
                {
                    _ft = "C";
                    break;
                }
        }

        switch (d02)
        {
            case "1":
                {
                    _lt = "A";
                    break;
                }
            case "2":
                {
                    _lt = "2";
                    break;
                }
            case "3":
                {
                    _lt = "3";
                    break;
                }
            case "4":
                {
                    _lt = "4";
                    break;
                }
            case "5":
                {
                    _lt = "5";
                    break;
                }
            case "6":
                {
                    _lt = "6";
                    break;
                }
            case "7":
                {
                    _lt = "7";
                    break;
                }
            case "8":
                {
                    _lt = "8";
                    break;
                }
            case "9":
                {
                    _lt = "9";
                    break;
                }
            case "10":
                {
                    _lt = "10";
                    break;
                }
            case "11":
                {
                    _lt = "J";
                    break;
                }
            case "12":
                {
                    _lt = "Q";
                    break;
                }
            case "13":
                {
                    _lt = "K";
                    break;
                }
        }
        return _ft + _lt;
    }

    /// <summary>
    /// Picks a card sprite from resultImages for a two-character code: the first character is the
    /// rank (J, Q, K from 0 to 2 for JJ1; A, J, Q, K from 0 to 3 for SC1) and the second the suit,
    /// so JJ1 code 12 gives QD. Other lengths return null.
    /// </summary>
    Sprite JJResultProcess(string data, GameType gType)
    {
        Sprite _sprite = null;
        if (data.Length == 2)
        {
            string _ft = string.Empty;
            string _lt = string.Empty;
            switch (gType)
            {
                case GameType.JJ1:
                    {
                        switch (data.Substring(0, 1))
                        {
                            case "0":
                                {
                                    _ft = "J";
                                    break;
                                }
                            case "1":
                                {
                                    _ft = "Q";
                                    break;
                                }
                            case "2":
                                {
                                    _ft = "K";
                                    break;
                                }
                        }
                        break;
                    }
                case GameType.SC1:
                    {
                        switch (data.Substring(0, 1))
                        {
                            case "0":
                                {
                                    _ft = "A";
                                    break;
                                }
                            case "1":
                                {
                                    _ft = "J";
                                    break;
                                }
                            case "2":
                                {
                                    _ft = "Q";
                                    break;
                                }
                            case "3":
                                {
                                    _ft = "K";
                                    break;
                                }
                        }
                        break;
                    }
            }

            switch (data.Substring(1, 1))
            {
                case "0":
                    {
                        _lt = "H";
                        break;
                    }
                case "1":
                    {
                        _lt = "S";
                        break;
                    }
                case "2":
                    {
                        _lt = "D";
                        break;
                    }
                case "3":
                    {
                        _lt = "C";
                        break;
                    }
            }

            // The loop has no break, so if several sprites share the name the last one wins.
            foreach (var item in resultImages)
            {
                if (item.name == _ft + _lt)
                {
                    _sprite = item;
                }
            }
        }
        return _sprite;
    }

    /// <summary>
    /// Same suit digits as ResultProcess52CTxt, but ranks count from 0: 0 is A, 1 to 9 are 2 to 10,
    /// and 10 to 12 are J, Q and K. So 09 names sprite H10 and 312 names CK, looked up in
    /// resultImagesFC.
    /// </summary>
    Sprite ResultProcess52C(string data)
    {
        string _ft = string.Empty;
        string _lt = string.Empty;
        if (data != string.Empty)
        {
            string d01 = data.Substring(0, 1);
            string d02 = data.Substring(1, 1);
            if (data.Length == 3)
            {
                d02 = data.Substring(1, 2);
            }

            switch (d01)
            {
                case "0":
                    {
                        _ft = "H";
                        break;
                    }
                case "1":
                    {
                        _ft = "S";
                        break;
                    }
                case "2":
                    {
                        _ft = "D";
                        break;
                    }
                case "3":
                    {
                        _ft = "C";
                        break;
                    }
            }

            switch (d02)
            {
                case "0":
                    {
                        _lt = "A";
                        break;
                    }
                case "1":
                    {
                        _lt = "2";
                        break;
                    }
                case "2":
                    {
                        _lt = "3";
                        break;
                    }
                case "3":
                    {
                        _lt = "4";
                        break;
                    }
                case "4":
                    {
                        _lt = "5";
                        break;
                    }
                case "5":
                    {
                        _lt = "6";
                        break;
                    }
                case "6":
                    {
                        _lt = "7";
                        break;
                    }
                case "7":
                    {
                        _lt = "8";
                        break;
                    }
                case "8":
                    {
                        _lt = "9";
                        break;
                    }
                case "9":
                    {
                        _lt = "10";
                        break;
                    }
                case "10":
                    {
                        _lt = "J";
                        break;
                    }
                case "11":
                    {
                        _lt = "Q";
                        break;
                    }
                case "12":
                    {
                        _lt = "K";
                        break;
                    }
            }
        }
        Sprite _sprite = null;
        // As in JJResultProcess the last sprite with the built name wins.
        foreach (var item in resultImagesFC)
        {
            if (item.name == _ft + _lt)
            {
                _sprite = item;
            }
        }

        return _sprite;
    }

    /// <summary>
    /// Reads the code the other way round: the second character is the suit (0 to 3 as H, S, D, C)
    /// and the first the rank from 0 to 5 as A, K, Q, J, 10, 9. Code 21 gives SQ, looked up in
    /// resultImagesFC.
    /// </summary>
    Sprite ResultProcess24C(string data)
    {
        string _ft = string.Empty;
        string _lt = string.Empty;
        if (data != string.Empty)
        {
            string d01 = data.Substring(1, 1);
            string d02 = data.Substring(0, 1);

            switch (d01) // Suit left to right
            {
                case "0":
                    {
                        _ft = "H";
                        break;
                    }
                case "1":
                    {
                        _ft = "S";
                        break;
                    }
                case "2":
                    {
                        _ft = "D";
                        break;
                    }
                case "3":
                    {
                        _ft = "C";
                        break;
                    }
            }

            switch (d02) // Card Rank left to right
            {
                case "0":
                    {
                        _lt = "A";
                        break;
                    }
                case "1":
                    {
                        _lt = "K";
                        break;
                    }
                case "2":
                    {
                        _lt = "Q";
                        break;
                    }
                case "3":
                    {
                        _lt = "J";
                        break;
                    }
                case "4":
                    {
                        _lt = "10";
                        break;
                    }
                case "5":
                    {
                        _lt = "9";
                        break;
                    }
            }
        }
        Sprite _sprite = null;
        foreach (var item in resultImagesFC)
        {
            if (item.name == _ft + _lt)
            {
                _sprite = item;
            }
        }

        return _sprite;
    }

    /// <summary>
    /// Splits a time string into two lines: characters 0 to 8, then 10 to 14, dropping character 9;
    /// input shorter than 15 characters throws.
    /// </summary>
    public string timeTxtDivider(string data)
    {
        string firstLine = data.Substring(0, 9);
        string secondLine = data.Substring(10, 5);
        return firstLine + "\n" + secondLine;
    }

    /// <summary>
    /// Draws one row per result. Content is sized 1103 wide and 70 per row, rows are stepped by
    /// their own height plus 10, the first column gets the time and a bonus badge, and the second
    /// the result as text or as a picture chosen by game type.
    /// </summary>
    void PopulateResultHistory(List<ResultHistory> resultHis)
    {
        int i = 0;

        var _itemSIze = new Vector2(1103, 70);

        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(_itemSIze.x, _itemSIze.y * resultHis.Count);

        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        foreach (var _resultHis in resultHis)
        {
            GameObject resultHistoryItem = Instantiate(resultPrefab);
            resultHistoryItem.transform.SetParent(resultCont.transform.GetChild(0).GetChild(0), false);

            #region Result Data & First Column
            resultHistoryItem.transform.Find("Time").GetComponent<Text>().text = _resultHis.date;

            int pwrVal = _resultHis.lucky;
            // The badge shows only when the player has bonus enabled and the value is above 1.
            if (GameController.Instance.playerBonus)
            {
                resultHistoryItem.transform.Find("Bonus").gameObject.SetActive(pwrVal > 1);
            }
            else
            {
                resultHistoryItem.transform.Find("Bonus").gameObject.SetActive(false);
            }
            // The badge sprite is powerValSprites[value - 1] even when hidden, so a value of 0, or
            // one above the array length, throws here.
            resultHistoryItem.transform.Find("Bonus").GetComponent<Image>().sprite = powerValSprites[pwrVal - 1];

            #endregion Result Data & First Column

            #region Second Column
            resultHistoryItem.transform.Find("Result").GetChild(2).gameObject.SetActive(false);
            switch (UIManager.Instance.gameType)
            {
                default:
                    {
                        resultHistoryItem.transform.Find("Result").GetComponent<Text>().text = _resultHis.result;
                        resultHistoryItem.transform.Find("Result").GetChild(0).gameObject.SetActive(false);
                        resultHistoryItem.transform.Find("Result").GetChild(1).gameObject.SetActive(false);
                        break;
                    }
                case GameType.ABC1:
                case GameType.ABC2:
                    {
                        resultHistoryItem.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                        resultHistoryItem.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ABC_CResultProcess(_resultHis.result);
                        resultHistoryItem.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        break;
                    }
                case GameType.SC1:
                case GameType.JJ1:
                    {
                        resultHistoryItem.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                        resultHistoryItem.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(_resultHis.result, UIManager.Instance.gameType);
                        resultHistoryItem.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        break;
                    }
                case GameType.TFC1:
                case GameType.TWC1:
                    {
                        resultHistoryItem.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                        resultHistoryItem.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(_resultHis.result);
                        resultHistoryItem.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        break;
                    }
                case GameType.FC1:
                    {
                        resultHistoryItem.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                        resultHistoryItem.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(_resultHis.result);
                        resultHistoryItem.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        break;
                    }
                case GameType.LC12_2:
                    {
                        resultHistoryItem.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                        resultHistoryItem.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(_resultHis.result) - 1];
                        resultHistoryItem.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        break;
                    }
                case GameType.JM1:
                    {
                        resultHistoryItem.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                        resultHistoryItem.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                        resultHistoryItem.transform.Find("Result").GetChild(2).gameObject.SetActive(true);
                        // One picture per digit, as in the history rows; the single picture is
                        // disabled and the text child hidden.
                        for (int i1 = 0; i1 < _resultHis.result.Length; i1++)
                        {
                            int y = int.Parse(_resultHis.result.Substring(i1, 1)) - 1;
                            resultHistoryItem.transform.Find("Result").GetChild(2).GetChild(i1).GetComponent<Image>().sprite = resultImagesJM[y];
                        }
                        resultHistoryItem.transform.Find("Result").GetChild(0).GetComponent<Image>().enabled = false;
                        resultHistoryItem.transform.Find("Result").GetChild(1).gameObject.SetActive(false);
                        break;
                    }
            }
            // Rows are named by index plus R because results have no ticket id.
            resultHistoryItem.name = i + "R";
            resultHistoryItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            resultHistoryItem.transform.localPosition = new Vector3(0f, -(i * resultHistoryItem.GetComponent<RectTransform>().sizeDelta.y + i * 10), 0);
            #endregion Result Data & Second Column
            i++;
        }
        resultLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Runs whenever the panel is hidden: resets the history calendars and removes pay slip,
    /// history and result rows so the next opening starts without them.
    /// </summary>
    void OnDisable()
    {
        gameHistory0.Reset();
        gameHistory1.Reset();
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        ClearGameHistory(gameHistoryCont);
        ClearResultHistory(resultCont);
    }

    /// <summary>
    /// Removes the pay slip and history rows when the panel is destroyed.
    /// </summary>
    void OnDestroy()
    {
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        ClearGameHistory(gameHistoryCont);
    }

    /// <summary>
    /// Reloads the visible list when the history or unclaimed tab is active, passing useDate
    /// through; in other states nothing happens.
    /// </summary>
    internal void RefreshInfoPanel(bool useDate)
    {
        switch (infoState)
        {
            case InfoPanelState.HISTORY:
                {
                    OnHistoryPressed(useDate);
                    break;
                }
            case InfoPanelState.UNCLAIM:
                {
                    OnUnclaimedPressed(useDate);
                    break;
                }
        }
    }

    #region Summary
    //Summary
    /// <summary>
    /// Summary
    /// </summary>
    /// <param name="increase"></param>
    public void ChangeSummaryPage(bool increase)
    {
        // Summary pages cover today: from and to are both today's local midnight in epoch
        // milliseconds, and only the offset changes between pages.
        DateTime start = new DateTime(1970, 1, 1);
        DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

        TimeSpan diff = now - start;

        var from = diff.TotalMilliseconds.ToString("####");
        var to = diff.TotalMilliseconds.ToString("####");
        Debug.Log(from + " " + to);

        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber += 1;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber -= 1;
            }
        }
        string _time = diff.TotalMilliseconds.ToString("####");
        // The summary uses gameHistoryREST/playerGamesNew instead of the printerGameResultREST
        // paths of the other tabs.
        var _baseUrl = SFSConnect.Instance.baseURL + "gameHistoryREST/playerGamesNew?username=" + GameController.Instance.userName + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + from + "&toDate=" + to + "&time=" + _time + "&offset=" + currentOffset.ToString();

        Debug.Log(_baseUrl);
        WWW url = new WWW(_baseUrl);
        StartCoroutine(LoadSummaryData(url));
        summaryPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Opens the summary tab, resets paging to page 1 and requests today's games through
    /// LoadSummaryData.
    /// </summary>
    public void OnSummaryPressed()
    {
        infoState = InfoPanelState.SUMMARY;
        TabsActivate(false, false, false, false, false, false, true);
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        summaryBtn.GetComponent<Image>().sprite = TabPressedSprite;
        DateTime start = new DateTime(1970, 1, 1);
        DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

        TimeSpan diff = now - start;

        var from = diff.TotalMilliseconds.ToString("####");
        var to = diff.TotalMilliseconds.ToString("####");
        currentOffset = 0;
        currentpageNumber = 1;
        summaryLoadingPanel.SetActive(true);
        string _time = diff.TotalMilliseconds.ToString("####");
        var _baseUrl = SFSConnect.Instance.baseURL + "gameHistoryREST/playerGamesNew?username=" + GameController.Instance.userName + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + from + "&toDate=" + to + "&time=" + _time + "&offset=" + currentOffset.ToString();
        WWW url = new WWW(_baseUrl);
        gameObject.SetActive(true);
        StartCoroutine(LoadSummaryData(url));
    }

    /// <summary>
    /// Fills the shared gameHistory list from the summary response, sets the arrows as loadData
    /// does, then draws through PrepareSummary. Each entry also carries device type, timer type and
    /// game name, which PopulateSummary uses to pick a result decoder.
    /// </summary>
    IEnumerator LoadSummaryData(WWW url)
    {
        Debug.Log(url.url);
        while (url.isDone == false)
            yield return null;
        {
            jsonData_S = jsonData(url);
            var N = JsonMapper.ToObject(jsonData_S);
            int tId = 0;
            GameController.Instance.gameHistory.Clear();
            totalCurrentEntry = 0;

            JsonData dataArr = N["data"];
            var totalEntrys = (int)N["totalCount"];
            totalPages = 0;
            Debug.Log(totalEntrys + " total entrys");
            while (totalEntrys > 100)
            {
                totalPages++;
                totalEntrys -= 100;
            }
            if (totalEntrys > 0)
                totalPages++;
            for (int i = 0; i < dataArr.Count; i++)
            {
                int pCs = (int)dataArr[i]["playedChips"];
                int wCs = (int)(double)dataArr[i]["winChips"];
                int gameId = (int)dataArr[i]["gameId"];
                string deviceType = (string)dataArr[i]["deviceType"];
                int timerType = (int)dataArr[i]["gameType"];
                string gameName = (string)dataArr[i]["gameName"];
                bool claimed;
                bool canceled;
                bool hasBonus;

                // Device types P and MP carry ticket fields; for any other device the entry gets
                // ticket id 0, claimed, not cancelled and a bonus flag.
                if (deviceType == "P" || deviceType == "MP")
                {
                    tId = (int)dataArr[i]["ticketId"];
                    claimed = (bool)dataArr[i]["claimed"];
                    canceled = (bool)dataArr[i]["cancelled"];
                    hasBonus = (bool)dataArr[i]["bonusSpin"];
                }
                else
                {
                    tId = 0;
                    hasBonus = true;
                    claimed = true;
                    canceled = false;
                }
                
                double comm = (double)dataArr[i]["stokezPoints"];
                string LN = (string)dataArr[i]["luckyNo"];
                int PSV = (int)dataArr[i]["bonusSpinVal"];
                string drawTime = (string)dataArr[i]["spinTime"];
                string ticketTime = (string)dataArr[i]["ticketTime"];
                int sPoint = (int)(double)dataArr[i]["startChips"];
                int ePoint = (int)(double)dataArr[i]["endChips"];

                var betSingle = new List<Bets>();
                var betDouble = new List<Bets>();
                var betTriple = new List<Bets>();

                string g_id = gameId.ToString();

                // No bets are read from this response, so these sorts run on empty lists and the
                // entries have no bet details.
                switch (UIManager.Instance.gameType)
                {
                    case GameType.DC_AB1:
                        {
                            betSingle.Sort((Bets x, Bets y) => { return x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1)); });
                            betDouble.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                            betTriple.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                            break;
                        }
                    default:
                        {
                            betSingle.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                            betDouble.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                            betTriple.Sort((Bets x, Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                            break;
                        }
                }

                var groupbets = new List<GroupBets>();

                GameHistory gh = new GameHistory(g_id, pCs, wCs, claimed, tId, betSingle, betDouble, betTriple, LN, PSV, drawTime, ticketTime, canceled, comm, groupbets, hasBonus, sPoint, ePoint, deviceType, timerType, gameName);
                GameController.Instance.gameHistory.Add(gh);
            }

            if (GameController.Instance.gameHistory.Count > 1)
            {

                if (currentpageNumber == 1 && totalPages > 1)
                {
                    summaryPageControl.decreaseBtn.interactable = false;
                    summaryPageControl.increaseBtn.interactable = true;
                }
                else if (currentpageNumber == 1 && currentpageNumber == totalPages)
                {
                    summaryPageControl.decreaseBtn.interactable = false;
                    summaryPageControl.increaseBtn.interactable = false;
                }
                else if (currentpageNumber == totalPages && currentpageNumber > 1)
                {
                    summaryPageControl.decreaseBtn.interactable = true;
                    summaryPageControl.increaseBtn.interactable = false;
                }
                else
                {
                    summaryPageControl.decreaseBtn.interactable = true;
                    summaryPageControl.increaseBtn.interactable = true;
                }
            }
            else
            {
                summaryPageControl.decreaseBtn.interactable = false;
                summaryPageControl.increaseBtn.interactable = false;
                summaryPageControl.pageNumberTxt.text = "0";
            }

            summaryPageControl.pageNumberTxt.text = currentpageNumber.ToString();
            summaryPageControl.blocker.SetActive(false);
            PrepareSummary();
        }
    }

    void PrepareSummary()
    {
        ClearGameHistory(summaryCont);
        PopulateSummary(GameController.Instance.gameHistory);
    }

    /// <summary>
    /// Draws every summary entry with no filter and sums the totals over uncancelled entries of
    /// earlier spins. For those entries gameName picks how the result appears: the plain lucky
    /// number by default, or a sprite from one of the decoders; entries of the current spin get an
    /// empty result and no sprite.
    /// </summary>
    void PopulateSummary(List<GameHistory> gameHistoryList)
    {
        int i = 0,
        end = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;

        var _itemSIze = new Vector2(summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70);

        summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(_itemSIze.x, _itemSIze.y * gameHistoryList.Count);

        summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);

        var _gc = GameController.Instance;

        foreach (GameHistory _gh in gameHistoryList)
        {
            string result = string.Empty;
            Sprite resultImg = null;
            GameObject gameSummaryItem = Instantiate(summaryPrefab);
            gameSummaryItem.transform.SetParent(summaryCont.transform.GetChild(0).GetChild(0), false);

            // Entries of the current spin have no outcome yet, so they skip both the totals and
            // the result decoding.
            if (_gh.gameId != _gc.spinID)
            {
                if (_gh.cancelled == false)
                {
                    playTotal += _gh.playedChips;
                    commTotal += _gh.comm;
                }
               
                if (_gh.winChips > 0 && _gh.cancelled == false)
                {
                    wonTotal += _gh.winChips;
                }

                if (_gh.cancelled == false)
                {
                    end = _gh.playedChips - _gh.winChips;
                    endPTotal = endPTotal + end;
                }

                switch (_gh.gameName)
                {
                    default:
                        {
                            result = _gh.luckyNo;
                            break;
                        }
                    // Both Andar Bahar name pairs use the same sprite lookup.
                    case "ANDHAR BAHAR TIMER":
                    case "ANDHAR BAHAR MOBILE TIMER":
                        {
                            resultImg = ABC_CResultProcess(_gh.luckyNo);
                            break;
                        }
                    case "ANDAR BAHAR CLASSIC TIMER":
                    case "ANDAR BAHAR CLASSIC MOBILE TIMER":
                        {
                            resultImg = ABC_CResultProcess(_gh.luckyNo);
                            break;
                        }
                    case "JEETO JOKER TIMER":
                    case "JEETO JOKER MOBILE TIMER":
                        {
                            resultImg = JJResultProcess(_gh.luckyNo, GameType.JJ1);
                            break;
                        }
                    case "16 CARDS TIMER":
                    case "16 CARDS MOBILE TIMER":
                        {
                            resultImg = JJResultProcess(_gh.luckyNo, GameType.SC1);
                            break;
                        }
                    case "24 CARDS TIMER":
                    case "24 CARDS MOBILE TIMER":
                        {
                            resultImg = ResultProcess24C(_gh.luckyNo);
                            break;
                        }
                    // The 20-card names share the 24-card decoder.
                    case "20 CARDS TIMER":
                    case "20 CARDS MOBILE TIMER":
                        {
                            resultImg = ResultProcess24C(_gh.luckyNo);
                            break;
                        }
                    case "52 CARDS TIMER":
                    case "52 CARDS MOBILE TIMER":
                        {
                            resultImg = ResultProcess52C(_gh.luckyNo);
                            break;
                        }
                    case "RASHI TIMER":
                    case "RASHI MOBILE TIMER":
                        {
                            // An empty result gives no sprite; otherwise result n picks
                            // resultImagesRashi[n - 1].
                            resultImg = _gh.luckyNo == string.Empty ? null : resultImagesRashi[int.Parse(_gh.luckyNo) - 1];
                            break;
                        }
                    case "JHANDI MUNDA TIMER":
                    case "JHANDI MUNDA MOBILE TIMER":
                        {
                            // No single picture: each digit of the result gets its own, handed on below.
                            resultImg = null;
                            break;
                        }
                }
            }

            // Jhandi Munda rows also receive the whole resultImagesJM array for their per-digit
            // pictures; every other row receives null.
            switch (_gh.gameName)
            {
                default:
                    {
                        gameSummaryItem.GetComponent<GameSummaryItem>().UpdateData(_gh, result, resultImg, null);
                        break;
                    }
                case "JHANDI MUNDA TIMER":
                case "JHANDI MUNDA MOBILE TIMER":
                    {
                        gameSummaryItem.GetComponent<GameSummaryItem>().UpdateData(_gh, result, resultImg, resultImagesJM);
                        break;
                    }
            }
            // Entries from other device types all have ticket id 0, so their rows share the name
            // 0GS.
            gameSummaryItem.name = _gh.ticketId.ToString() + "GS";
            gameSummaryItem.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            gameSummaryItem.transform.localPosition = new Vector3(0f, -(i * gameSummaryItem.GetComponent<RectTransform>().sizeDelta.y + i * 10), 0);

            i++;
        }
        // Summary totals go to their own footer labels, apart from the history footer.
        summPlayTotalT.text = playTotal.ToString();
        summWonTotalT.text = wonTotal.ToString();
        summEndPTotalT.text = endPTotal.ToString();
        summCommTotalTxt.text = commTotal.ToString();
        summaryLoadingPanel.SetActive(false);
    }


    #endregion Summary
}
