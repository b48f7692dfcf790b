/*
 * Runs an information panel with tabs for rules, pay check, game history, results, a report, bet
 * details and a summary. The history, result and summary tabs fetch pages of JSON from endpoints
 * under SFSConnect.Instance.baseURL and build rows from prefabs. Each tab handler highlights its
 * button, switches the visible tab through TabsActivate, resets paging and starts a coroutine.
 * That coroutine waits on a WWW request, parses the reply with LitJson, counts pages from
 * totalCount and refills a scroll content object. History and summary loads both rebuild the
 * shared GameController.Instance.gameHistory list, and DetailsPressed reads whichever filled it
 * last. The three pagers share currentOffset, currentpageNumber and totalPages, which move 100
 * entries per page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Aptitude;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using GameUtil;

public class InfoPanelNormal : MonoBehaviour {
	/// <summary>
	/// Set by EnablePanel. It is sent as gameName or game in every request URL, so it has to be set
	/// before any tab loads data.
	/// </summary>
	public string currentGameID;

	/// <summary>
	/// Tab roots switched by TabsActivate. betDetailsTab is handled on its own: DetailsPressed
	/// shows it, and EnablePanel and OnInfoPressed hide it. reportPanel must carry a ReportNormal
	/// component, because EnablePanel and OnReportPressed fetch one from it with no null check.
	/// </summary>
	public GameObject rulesTab, payCheckTab, historyTab, resultTab,betDetailsTab,reportPanel;

	[Header ("Calenders")]
	public CalendarController resultCalendar;

	[Space]
	public Button resultViewBtn;

	[Header ("Prefabs")]
	public GameObject paySlipSlotPrefab;

	/// <summary>
	/// Each instance must carry a HistoryItem, whose resultTxt needs at least three children: an
	/// Image, a Text and a holder for per-digit images.
	/// </summary>
	public GameObject gameHistoryPrefab;
	/// <summary>
	/// Rows need children named Time, Bonus (with an Image) and Result. Result is a Text with at
	/// least three children, used for a picture, a second text and per-digit images.
	/// </summary>
	public GameObject resultPrefab;
	/// <summary>
	/// A detail row: child 0 is a Text with an Image child for picture results, child 1 shows chips
	/// and child 2 shows prize.
	/// </summary>
	public GameObject BetDetailsItem;
	[Space]
	public GameObject singlePaySlipCont;

	[Space]
	public Image rulesImg;

	public GameObject doublePaySlipCont, triplePaySlipCont, gameHistoryCont, resultCont,betDetailsConstant;

	/// <summary>
	/// Shown when a request starts and hidden by the matching populate method once rows are built.
	/// </summary>
	public GameObject resultLoadingPanel, gameHistoryloadingPanel;

	public Button rulesBtn, historyBtn, resultBtn, detailsBtn, reportBtn, closeBtn;

	[Space]
	public Transform buttonBG;

	[Space]
	public Sprite pressedSprite;

	public Sprite normalSprite;

	/// <summary>
	/// Written by GHClicked when a history row is clicked. DetailsPressed parses it as an index
	/// into GameController.Instance.gameHistory.
	/// </summary>
	public string selectedTicket;
	/// <summary>
	/// Result rows of the last result page. loadResult clears it after each response arrives and
	/// refills it.
	/// </summary>
	List<ResultHistory> resulthistory = new List<ResultHistory> ();

	[Header ("Roulette")]
	public Image infoBG;

	public Sprite historyBG, helpBG;

	/// <summary>
	/// Paging state shared by the history, result and summary pagers. totalPages is recomputed from
	/// each reply's totalCount. currentpageNumber starts at 1 on a fresh tab load, and
	/// currentOffset moves 100 per page, so page 3 asks for offset 200. totalCurrentEntry is only
	/// reset to 0 and logged.
	/// </summary>
	public int totalPages = 0,currentpageNumber = 0,totalCurrentEntry =0,currentOffset = 0;
	/// <summary>
	/// Each one supplies increase and decrease buttons, a blocker object raised while a page loads,
	/// and a page number text.
	/// </summary>
	public PageControl historyPageControl,resultPageControl;
	[Space]
	public Sprite[] powerValSprites;
	[Space]
    [Header("Summary Components")]
	public GameObject summaryTab, summaryPrefab , summaryCont;
	public Button summaryBtn;
	public GameObject summaryLoadingPanel;
	public PageControl summaryPageControl;
	/// <summary>
	/// Raw text of the last finished request. Every loader coroutine overwrites it.
	/// </summary>
	string data;

	public Text playTotalT, wonTotalT, endPTotalT;
	/// <summary>
	/// Running sums. PopulateGameHistory and PopulateSummary both restart them from zero, so they
	/// hold whatever the last populate counted.
	/// </summary>
	int playTotal, wonTotal, endPTotal;
	/// <summary>
	/// Searched by sprite name in JJResultProcess.
	/// </summary>
	public Sprite[] resultImages;
	[Space]
	public Sprite[] resultImagesFC;
	/// <summary>
	/// Searched by ABC_CResultProcess, which matches a sprite's name against the whole result
	/// string.
	/// </summary>
	public Sprite[] resultImagesAB;
	/// <summary>
	/// Indexed by a result number minus one, so result "1" uses element 0 and "12" uses element 11.
	/// </summary>
	public Sprite[] resultImagesRashi;
	/// <summary>
	/// Indexed by a single digit minus one. A result's digits each pick their own sprite.
	/// </summary>
	public Sprite[] resultImagesJM;

	public Text summPlayTotalT, summWonTotalT, summEndPTotalT,summCommTotalTxt;
	/// <summary>
	/// Wires every button when the component starts. RemoveAllListeners before each AddListener
	/// stops the same callback being attached twice to those buttons. Only listeners added from
	/// code are removed, as UnityEvent keeps persistent ones.
	/// </summary>
	void Start () {
		//Initializing Callback for ButtonPress
		rulesBtn.onClick.RemoveAllListeners (); historyBtn.onClick.RemoveAllListeners (); reportBtn.onClick.RemoveAllListeners (); resultBtn.onClick.RemoveAllListeners (); resultViewBtn.onClick.RemoveAllListeners ();summaryBtn.onClick.RemoveAllListeners ();

		rulesBtn.onClick.AddListener (OnRulesPressed);
		historyBtn.onClick.AddListener (() => { OnHistoryPressed (); });
		reportBtn.onClick.AddListener (OnReportPressed);
		resultBtn.onClick.AddListener (OnResultPressed);
		resultViewBtn.onClick.AddListener (() => { viewResultPressed (false); });
		summaryBtn.onClick.AddListener (OnSummaryPressed);
		//Disabling the loading panel
		resultLoadingPanel.SetActive (false);
		summaryLoadingPanel.SetActive(false);

		//Disabling blockers on history and result pages
		summaryPageControl.blocker.SetActive(false);
		summaryPageControl.increaseBtn.onClick.RemoveAllListeners ();
		summaryPageControl.decreaseBtn.onClick.RemoveAllListeners ();
		summaryPageControl.increaseBtn.onClick.AddListener (() => { ChangeSummaryPage(true); });
		summaryPageControl.decreaseBtn.onClick.AddListener (() => { ChangeSummaryPage(false); });
		
		historyPageControl.blocker.SetActive (false);
		historyPageControl.increaseBtn.onClick.RemoveAllListeners (); historyPageControl.decreaseBtn.onClick.RemoveAllListeners ();
		historyPageControl.increaseBtn.onClick.AddListener (() => { ChangeReportPage (true); });
		historyPageControl.decreaseBtn.onClick.AddListener (() => { ChangeReportPage (false); });

		resultPageControl.blocker.SetActive (false);
		resultPageControl.increaseBtn.onClick.RemoveAllListeners (); resultPageControl.decreaseBtn.onClick.RemoveAllListeners ();
		resultPageControl.increaseBtn.onClick.AddListener (() => { ChangeResultPage (true); });
		resultPageControl.decreaseBtn.onClick.AddListener (() => { ChangeResultPage (false); });

		closeBtn.onClick.AddListener(OnCloseInfoDialog);
		detailsBtn.onClick.AddListener(DetailsPressed);
	}

	/// <summary>
	/// Prepares the panel for a game, then shows or hides it. It stores the rules sprite and game
	/// id, empties every row container, hides bet details and resets the result calendar and both
	/// ReportNormal calendars. When v is true it opens the history tab at once. The history, result
	/// and summary containers are cleared without null checks, so they must be assigned. The pay
	/// slip containers may be missing.
	/// </summary>
	internal void EnablePanel (bool v,string cGameID,Sprite rules) {
		rulesImg.sprite = rules;
		// Stored before any request is built, since the history request that may follow reads it.
		currentGameID = cGameID;
		gameObject.SetActive (v);
		ClearPayslip (singlePaySlipCont);
		ClearPayslip(doublePaySlipCont);
		ClearPayslip(triplePaySlipCont);
		ClearGameHistory (gameHistoryCont);
		ClearResultHistory (resultCont);
		ClearGameHistory (summaryCont);
		betDetailsTab.SetActive(false);
		resultCalendar.Reset();
		reportPanel.GetComponent<ReportNormal>().gameHistory0.Reset();
		reportPanel.GetComponent<ReportNormal>().gameHistory1.Reset();
		// SetActive(v) above runs first, so the object is already active when OnHistoryPressed
		// starts its coroutine.
		if (v)
			OnHistoryPressed();
	}

    #region PAGINATION

    /// <summary>
    /// Moves the history pager one page and fetches it again. Going up only happens when
    /// currentpageNumber is between 1 and totalPages minus one. On page 1 of 3 the offset goes from
    /// 0 to 100 and the page goes to 2. Going down needs a page between 1 and totalPages, and from
    /// page 1 it steps to page 0 with offset -100. loadData disables the decrease button on page 1.
    /// The request is sent even when neither branch moved the page.
    /// </summary>
    public void ChangeReportPage (bool increase) {
			// Local midnight of today, counted in milliseconds from 1970-01-01. DateTime
			// subtraction ignores Kind, so no time-zone shift is applied. fd and td are equal,
			// which limits the query to today.
			TimeSpan t = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day) - new DateTime(1970, 1, 1);
            // The custom format "####" writes the value as a whole number with no separators. A
            // midnight value is already whole.
            String fd = t.TotalMilliseconds.ToString("####");
            String td = t.TotalMilliseconds.ToString("####");
			if (increase) {
				if (currentpageNumber < totalPages) {
					if (currentpageNumber > 0) {
						currentOffset += 100;
						currentpageNumber++;					
					}
				}
			} else {
				if (currentpageNumber > 0 && currentpageNumber <= totalPages) {
					Debug.Log (currentpageNumber + " page no " + totalCurrentEntry);
					currentOffset -= 100;
					currentpageNumber--;
				}
			}
			// gametype is UIManager.Instance.gameTimerIndex, and offset is the freshly stepped
			// currentOffset.
			string path = SFSConnect.Instance.baseURL + "gameHistoryREST/index?username=" + GameController.Instance.userName +
				"&gameName=" + this.currentGameID +"&gametype="+UIManager.Instance.gameTimerIndex+ "&fromDate=" + fd + "&toDate=" + td +  "&offset=" + currentOffset;
			Debug.Log(path);
			// WWW starts the request when it is constructed. loadData only polls isDone once per
			// frame.
			WWW url = new WWW(path);
			// The blocker raised next is lowered in loadData once the page has been built.
			StartCoroutine(loadData(url));
			//Activating blocker on page history panel while waiting for new history to load
			historyPageControl.blocker.SetActive(true);
	}

	/// <summary>
	/// Same page stepping as ChangeReportPage, but for results. It queries resultCalendar.date and
	/// sends that one value as fromDate, toDate and time. The loading panel is shown first, and
	/// PopulateResultHistory hides it. Because currentpageNumber is shared, OnResultPressed or
	/// viewResultPressed must have reset it to 1 for the bounds to mean this list.
	/// </summary>
	public void ChangeResultPage (bool increase) {
		resultLoadingPanel.SetActive(true);
			if (increase) {
				if (currentpageNumber < totalPages) {
					if (currentpageNumber > 0) {
						currentOffset += 100;
						currentpageNumber++;					
					}
				}
			} else {
				if (currentpageNumber > 0 && currentpageNumber <= totalPages) {
					Debug.Log (currentpageNumber + " page no " + totalCurrentEntry);
					currentOffset -= 100;
					currentpageNumber--;
				}
			}
			string date = resultCalendar.date;
			string pathT = SFSConnect.Instance.baseURL + "printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=" + this.currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate="+ date +"&toDate="+ date + "&time="+date + "&offset=" + (currentOffset);
			Debug.Log(pathT);
			WWW url = new WWW (pathT);
			StartCoroutine (loadResult (url));
			//Activating blocker on page result panel while waiting for new results to load
			resultPageControl.blocker.SetActive (true);
	}

	#endregion PAGINATION
	/// <summary>
	/// Hides the panel. Nothing is cleared or loaded.
	/// </summary>
	public void Init () {
		gameObject.SetActive (false);
	}
	/// <summary>
	/// Shows only the rules tab with the help background. No request is made and buttonBG is not
	/// moved.
	/// </summary>
	public void OnRulesPressed () {
		reportBtn.interactable = true;
		rulesBtn.GetComponent<Image> ().sprite = pressedSprite;
		reportBtn.GetComponent<Image> ().sprite = normalSprite;
		historyBtn.GetComponent<Image> ().sprite = normalSprite;
		resultBtn.GetComponent<Image> ().sprite = normalSprite;
		summaryBtn.GetComponent<Image>().sprite = normalSprite;

		gameObject.SetActive (true);
		// Unity's object truth test is false for unassigned or destroyed references, so a missing
		// infoBG is skipped.
		if (infoBG) {
			infoBG.sprite = helpBG;
		}
		TabsActivate (true, false, false, false, false,false);

	}

	/// <summary>
	/// Shows only the pay-check tab and sets four tab buttons to the normal sprite. It loads
	/// nothing; PopulatePaySlip fills those containers when called from elsewhere.
	/// </summary>
	public void OnPayCheckPressed () {
		rulesBtn.GetComponent<Image> ().sprite = normalSprite;
		historyBtn.GetComponent<Image> ().sprite = normalSprite;
		resultBtn.GetComponent<Image> ().sprite = normalSprite;
		summaryBtn.GetComponent<Image>().sprite = normalSprite;

		gameObject.SetActive (true);
		TabsActivate (false, true, false, false, false,false);

	}

	/// <summary>
	/// Hands the report work to ReportNormal.OnReportPressed, then marks the report button as
	/// pressed. TabsActivate then shows reportPanel and hides every other tab. The ReportNormal
	/// call runs before its panel is activated.
	/// </summary>
	public void OnReportPressed () {
		if (buttonBG) {
			buttonBG.transform.localPosition = new Vector3 (reportBtn.transform.localPosition.x, 5, 0);
		}
		reportPanel.GetComponent<ReportNormal>().OnReportPressed();

		rulesBtn.GetComponent<Image> ().sprite = normalSprite;
		historyBtn.GetComponent<Image> ().sprite = normalSprite;
		resultBtn.GetComponent<Image> ().sprite = normalSprite;
		reportBtn.GetComponent<Image> ().sprite = pressedSprite;
		summaryBtn.GetComponent<Image>().sprite = normalSprite;

		TabsActivate (false, false, false, false, true,false);

	}



    /// <summary>
    /// Returns the body once the request is done, and the literal text "not loaded" otherwise.
    /// Every loader waits for isDone before calling it, so it gets the body. Only completion is
    /// checked, not success.
    /// </summary>
    private string jsonData(WWW url) {
		if (url.isDone) {
			return url.text;
		} else {
			return "not loaded";
		}
    }

    /// <summary>
    /// Waits a frame at a time for the history request. It then replaces
    /// GameController.Instance.gameHistory with this page's tickets, sets the pager buttons and
    /// rebuilds the rows. The reply must have a data array and an integer totalCount. LitJson's
    /// string indexer throws on a missing key, and a throw here stops the coroutine with the
    /// blocker and loading panel still showing.
    /// </summary>
    private IEnumerator loadData(WWW url) {
        Debug.Log(url.url);

        while (!url.isDone) yield return null;
        data = jsonData(url);


        var jsonObject = JsonMapper.ToObject(data);
        // Cleared before parsing, so the shared list holds only this page. Any earlier summary
        // entries are gone too.
        GameController.Instance.gameHistory.Clear();
		totalCurrentEntry = 0;
        var ticketInfo = jsonObject["data"];
		int  totalEntrys = (int)jsonObject["totalCount"];
		totalPages = 0;
        Debug.Log (totalEntrys + " total entrys");
		
		
		// This is a ceiling division by 100. For example a totalCount of 250 gives 3 pages, 200
		// gives 2, and 0 gives 0.
		while (totalEntrys > 100) {
			totalPages += 1;
			totalEntrys -= 100;
		}
		if (totalEntrys > 0) {
			totalPages += 1;
		}

        // Each ticket becomes one GameHistory. LitJson's explicit casts check the stored type:
        // playedChips, gameId and bonusSpinVal must be JSON integers, and winChips, startChips and
        // endChips must be read as doubles, for example 12.0. The int conversion truncates, so
        // 12.9 becomes 12.
        for (int i = 0; i < ticketInfo.Count; i++) {


            int pCs = (int)ticketInfo[i]["playedChips"];
            int wCs = (int)((double)ticketInfo[i]["winChips"]);

            int gameId = (int)ticketInfo[i]["gameId"];

            int PSV = (int)ticketInfo[i]["bonusSpinVal"];
            string LN = (string)ticketInfo[i]["luckyNo"];
			int sPoint = (int)((double)ticketInfo[i]["startChips"]);
			int ePoint = (int)((double)ticketInfo[i]["endChips"]);
			List<Bets> betSingle = new List<Bets>();
			List<Bets> betDouble = new List<Bets>();
			List<Bets> betTriple = new List<Bets>();
            string gameIdText = gameId.ToString();
            // The id's digits are split at half their length, rounded down, and a game tag is
            // inserted between the halves. For example, 123456 under TC1 becomes 123TC456, and
            // 12345 becomes 12TC345. Game types not listed keep the plain number.
            var half = gameIdText.Length / 2;
            var firstHalf = gameIdText.Substring(0, half);
			var secondHalf = gameIdText.Substring (half, gameIdText.Length - half);
			switch (UIManager.Instance.gameType) {
				case GameType.TC1:
					gameIdText = firstHalf + "TC" + secondHalf;
					break;
				case GameType.DC1:
					gameIdText = firstHalf + "DC" + secondHalf;
					break;
				case GameType.STW1:
				case GameType.STW2:
					gameIdText = firstHalf + "SW" + secondHalf;
					break;
				case GameType.JJ1:
					gameIdText = firstHalf + "JJ" + secondHalf;
					break;
				case GameType.SC1 :
					gameIdText = firstHalf + "SC" + secondHalf;
					break;
				case GameType.FC1:
					gameIdText = firstHalf + "FC" + secondHalf;
					break;
				case GameType.RT1 :
					gameIdText = firstHalf + "RT" + secondHalf;
					break;
				case GameType.TFC1 :
					gameIdText = firstHalf + "TFC" + secondHalf;
					break;
				case GameType.TWC1 :
					gameIdText = firstHalf + "TWC" + secondHalf;
					break;
			}

            // Bets are sorted by seat length: 1, 2 or 3 characters go to the single, double or
            // triple list. Seats of any other length are dropped. seatNo must be a non-null
            // string, or .Length throws.
            for (int k = 0; k < ticketInfo[i]["bets"].Count; k++) {

				string seatNo = (string)ticketInfo[i]["bets"][k]["seatNo"];
				int chips = (int)ticketInfo[i]["bets"][k]["chips"];
				double prize = (double)ticketInfo[i]["bets"][k]["prize"];
				Bets bt = new Bets(seatNo,chips,prize);
				if (seatNo.Length == 1)
					betSingle.Add(bt);
				else if (seatNo.Length == 2) {
					betDouble.Add(bt);
				} else if (seatNo.Length == 3) {
					betTriple.Add(bt);
				}
            }
			// Each list holds seats of one length, so the string comparison sorts digit-only seats
			// in numeric order, for example "07" before "12". Under DC_AB1, single seats are
			// ordered by their second character.
			switch (UIManager.Instance.gameType) {
				default :
					betSingle.Sort(delegate(Bets x, Bets y)
					{
						return x.seatNo.CompareTo(y.seatNo);
					});
					betDouble.Sort(delegate(Bets x, Bets y)
					{
						return x.seatNo.CompareTo(y.seatNo);
					});
					betTriple.Sort(delegate(Bets x, Bets y)
					{
						return x.seatNo.CompareTo(y.seatNo);
					});
					break;
				case GameType.DC_AB1:
					betSingle.Sort(delegate(Bets x, Bets y)
					{
						return x.seatNo.Substring (1,1).CompareTo(y.seatNo.Substring (1,1));
					});
					betDouble.Sort(delegate(Bets x, Bets y)
					{
						return x.seatNo.CompareTo(y.seatNo);
					});
					betTriple.Sort(delegate(Bets x, Bets y)
					{
						return x.seatNo.CompareTo(y.seatNo);
					});
					break;
			}
			
            // Group bets stay in server order here. DetailsPressed sorts them later for some game
            // types.
            List<GroupBets> gbets = new List<GroupBets>();
            for (int k = 0; k < ticketInfo[i]["groupBets"].Count; k++) {

                string group = (string)ticketInfo[i]["groupBets"][k]["group"];
                string seatNo = (string)ticketInfo[i]["groupBets"][k]["seatNo"];
                int chips = (int)ticketInfo[i]["groupBets"][k]["chips"];
                double prize = (double)ticketInfo[i]["groupBets"][k]["prize"];
                GroupBets gb = new GroupBets(group, seatNo, chips, prize);
                gbets.Add(gb);
            }

            GameHistory gh = new GameHistory(pCs, wCs, gameIdText, PSV, LN, betSingle,betDouble,betTriple, gbets,sPoint,ePoint);
            GameController.Instance.gameHistory.Add(gh);
        }

		// Button states depend on page position only when this page has more than one ticket. Page
		// 1 of 3 gives decrease off and increase on, page 3 of 3 gives decrease on and increase
		// off, and page 2 of 3 enables both. A page with zero or one ticket disables both buttons.
		if (GameController.Instance.gameHistory.Count > 1) {
			if (currentpageNumber == 1 && totalPages > 1) {
				historyPageControl.decreaseBtn.interactable = false;
				historyPageControl.increaseBtn.interactable = true;
			} else if (currentpageNumber == 1 && currentpageNumber == totalPages) {
				historyPageControl.decreaseBtn.interactable = false;
				historyPageControl.increaseBtn.interactable = false;
			} else if (currentpageNumber == totalPages && currentpageNumber > 1) {
				historyPageControl.decreaseBtn.interactable = true;
				historyPageControl.increaseBtn.interactable = false;
			} else {
				historyPageControl.decreaseBtn.interactable = true;
				historyPageControl.increaseBtn.interactable = true;
			}
		}else{
			historyPageControl.decreaseBtn.interactable = false;
			historyPageControl.increaseBtn.interactable = false;
			
			historyPageControl.pageNumberTxt.text = "0";
		}
		// The page text always ends up as currentpageNumber, whichever branch ran.
		historyPageControl.pageNumberTxt.text = currentpageNumber.ToString();

		//Disabling blocker on history panel
		historyPageControl.blocker.SetActive(false);

        // Clears the old rows and builds new ones. PopulateGameHistory also hides the history
        // loading panel.
        PrepareGameHistory();
    }

    /// <summary>
    /// Opens the history tab at page 1 and requests today's history from offset 0. detailsBtn stays
    /// disabled until GHClicked enables it from a row click. The loading panel is shown here and
    /// hidden when the rows are built.
    /// </summary>
    public void OnHistoryPressed () {
		if (buttonBG) {
			buttonBG.transform.localPosition = new Vector3 (historyBtn.transform.localPosition.x, 5, 0);
		}
		reportBtn.interactable = true;
		detailsBtn.interactable = false;
		gameHistoryloadingPanel.SetActive(true);
		TimeSpan t = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day) - new DateTime(1970, 1, 1);
        String fd = t.TotalMilliseconds.ToString("####");
        String td = t.TotalMilliseconds.ToString("####");

        Debug.Log (fd + " " + td);
		// Fresh tab load: paging restarts at offset 0, page 1, whatever another tab left in these
		// shared fields.
		currentOffset = 0;
		currentpageNumber = 1;
		historyPageControl.pageNumberTxt.text = "0";
        string path = SFSConnect.Instance.baseURL + "gameHistoryREST/index?username=" + GameController.Instance.userName +
            "&gameName=" + this.currentGameID +"&gametype="+UIManager.Instance.gameTimerIndex+ "&fromDate=" + fd + "&toDate=" + td +  "&offset=" + currentOffset;

        historyBtn.GetComponent<Image>().sprite = pressedSprite;
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = normalSprite;
        reportBtn.GetComponent<Image>().sprite = normalSprite;
        summaryBtn.GetComponent<Image>().sprite = normalSprite;
        // Unity will not start a coroutine on an inactive GameObject, so the panel is activated
        // before StartCoroutine.
        gameObject.SetActive(true);
        TabsActivate(false, false, true, false, false,false);

        WWW url = new WWW(path);
		StartCoroutine(loadData(url));

    }


    /// <summary>
    /// Requests results for the calendar's chosen day from offset 0, with the current UTC time as
    /// time. It hides the calendar's first child object. The view button and loading panel stay in
    /// their loading state until loadResult and PopulateResultHistory finish.
    /// </summary>
    public void viewResultPressed (bool history) {
		currentOffset = 0;
		currentpageNumber = 1;
		resultPageControl.pageNumberTxt.text = "0";
		resultViewBtn.interactable = false;
		resultLoadingPanel.SetActive (true);

		string date = resultCalendar.date;
		resultCalendar.transform.GetChild(0).gameObject.SetActive(false);
		// Invariant culture keeps the separators in this UTC timestamp, milliseconds included, the
		// same on every device locale.
		string currTime = System.DateTime.UtcNow.ToString ("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
		string path = SFSConnect.Instance.baseURL +"printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=" + this.currentGameID +"&gametype="+UIManager.Instance.gameTimerIndex+ "&fromDate="+ date +"&toDate="+ date + "&time="+currTime + "&offset=" + (currentOffset);
		WWW url = new WWW (path);
		StartCoroutine (loadResult (url));
    }

    /// <summary>
    /// Waits for the result request, then rebuilds resulthistory from each entry's spinTime,
    /// luckyNo and bonusSpinVal. It draws the rows, sets the pager the same way loadData does, and
    /// enables the view button again. Here the rows are drawn before the pager is updated.
    /// </summary>
    private IEnumerator loadResult (WWW url) {
        while (!url.isDone) yield return null;
		Debug.Log(url.url);
       // The clear happens only after the reply arrives, so the old list stays until then.
       resulthistory.Clear ();
        data = jsonData(url);

        var jsonObject = JsonMapper.ToObject(data);
		totalCurrentEntry = 0;
        var ticketInfo = jsonObject["data"];
		// Ceiling division by 100, the same as in loadData.
		int  totalEntrys = (int)jsonObject["totalCount"];
		totalPages = 0;
        Debug.Log (totalEntrys + " total entrys");
		while (totalEntrys > 100) {
			totalPages += 1;
			totalEntrys -= 100;
		}
		if (totalEntrys > 0) {
			totalPages += 1;
		}
		Debug.Log (totalPages);
        // luckyNo must be a JSON string and bonusSpinVal a JSON integer, or the LitJson cast
        // throws.
        for (int i = 0; i < ticketInfo.Count; i++) {

            string drawTime = (string)ticketInfo[i]["spinTime"];
            string LN = ((string)ticketInfo[i]["luckyNo"]);
            int PSV = (int)ticketInfo[i]["bonusSpinVal"];
            ResultHistory rh = new ResultHistory(drawTime, LN, PSV);
            resulthistory.Add(rh);
        }
        PrepareResultHistory();
		// Same rules as the history pager: with only zero or one result row, both buttons are
		// disabled.
		if (resulthistory.Count > 1) {
			if (currentpageNumber == 1 && totalPages > 1) {
				resultPageControl.decreaseBtn.interactable = false;
				resultPageControl.increaseBtn.interactable = true;
			} else if (currentpageNumber == 1 && currentpageNumber == totalPages) {
				resultPageControl.decreaseBtn.interactable = false;
				resultPageControl.increaseBtn.interactable = false;
			} else if (currentpageNumber == totalPages && currentpageNumber > 1) {
				resultPageControl.decreaseBtn.interactable = true;
				resultPageControl.increaseBtn.interactable = false;
			} else {
				resultPageControl.decreaseBtn.interactable = true;
				resultPageControl.increaseBtn.interactable = true;
			}
		}else{
			resultPageControl.decreaseBtn.interactable = false;
			resultPageControl.increaseBtn.interactable = false;
			
			resultPageControl.pageNumberTxt.text = "0";
		}
		resultPageControl.pageNumberTxt.text = currentpageNumber.ToString();
		resultPageControl.blocker.SetActive(false);

		resultViewBtn.interactable = true;
    }

    /// <summary>
    /// Opens the result tab with the latest results. The calendar is reset, and the URL carries
    /// only time and offset, with no fromDate or toDate. The view button stays disabled until
    /// loadResult ends. This handler does not activate the panel, so it relies on the panel already
    /// being active for StartCoroutine.
    /// </summary>
    public void OnResultPressed () {
		if (buttonBG) {
			buttonBG.transform.localPosition = new Vector3 (resultBtn.transform.localPosition.x, 5, 0);
		}
		resultCalendar.Reset();
		resultViewBtn.interactable = false;
		reportBtn.interactable = true;
		//Activate Loading Bar
		resultLoadingPanel.SetActive (true);
		TabsActivate (false, false, false, true, false,false);
		string currTime = System.DateTime.UtcNow.ToString ("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
		currentOffset = 0;
		currentpageNumber = 1;
		resultPageControl.pageNumberTxt.text = "0";
		string path = SFSConnect.Instance.baseURL +"printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=" + this.currentGameID +"&gametype="+UIManager.Instance.gameTimerIndex+ "&time="+currTime + "&offset=" + (currentOffset);
		WWW url = new WWW(path);
		StartCoroutine(loadResult(url));

        reportBtn.GetComponent<Image>().sprite = normalSprite;
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = pressedSprite;
        summaryBtn.GetComponent<Image>().sprite = normalSprite;
		

	}

    /// <summary>
    /// Sets up the history tab and hides bet details, then calls OnHistoryPressed. That call
    /// repeats the sprite and tab changes, resets paging and starts the history request.
    /// </summary>
    public void OnInfoPressed () {
		reportBtn.interactable = true;
	
		reportBtn.GetComponent<Image> ().sprite = normalSprite;
		rulesBtn.GetComponent<Image> ().sprite = normalSprite;
		historyBtn.GetComponent<Image> ().sprite = pressedSprite;
		resultBtn.GetComponent<Image> ().sprite = normalSprite;
		summaryBtn.GetComponent<Image>().sprite = normalSprite;
	
		gameObject.SetActive (true);
		TabsActivate (false, false, true, false, false,false);
		
		betDetailsTab.SetActive (false);
		detailsBtn.interactable = false;
		OnHistoryPressed ();

	
    }

    public void OnCloseInfoDialog(){
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the bet-details list for the history row last chosen through GHClicked. The rows run
    /// single bets first, then doubles, triples and group bets. Each row sits below the previous
    /// one by the prefab's height plus 10. The content height is set at the end from the row count.
    /// An index past the end of gameHistory throws.
    /// </summary>
    public void DetailsPressed(){

        betDetailsTab.SetActive(true);
        
		ClearGameHistory(betDetailsConstant);

        int j = 0;
        // Height per row is the prefab height plus a 10-unit gap. With a 60-high prefab and 5
        // rows, the content ends 350 high.
        Vector2 size = new Vector2(betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x,BetDetailsItem.GetComponent<RectTransform>().sizeDelta.y + 10);
        List<GameObject> gObjects = new List<GameObject>();


		int index = 0;
		// TryParse sets index to 0 when selectedTicket isn't a number, so the first entry is
		// shown.
		int.TryParse(selectedTicket,out index);

		Debug.Log(index + "selected bet");
		// The content is moved back to the origin, so the new list starts scrolled to its first
		// row.
		betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0,0,0);
		// Only a default case exists, so every game type takes this path.
		switch (UIManager.Instance.gameType) {
				default :
					foreach (Bets bet in GameController.Instance.gameHistory[index].BetS) {
						GameObject detail = Instantiate (BetDetailsItem);
						detail.transform.SetParent (betDetailsConstant.transform.GetChild (0).GetChild (0), false);
						string heading = string.Empty;
					
						if (bet.seatNo.Length == 1) {
							heading = "Single : ";
						} else if (bet.seatNo.Length == 2) {
							heading = "Double : ";
						} else if (bet.seatNo.Length == 3) {
							heading = "Triple :";
						}
						// LC12_2 and JM1 show a picture instead of text. The seat is parsed as a
						// number, and seat "3" picks element 2. The seat must be digits of 1 or
						// more.
						switch (UIManager.Instance.gameType) {
							default :
								detail.transform.GetChild(0).GetComponent<Text> ().text = heading + bet.seatNo;
								break;
							case GameType.LC12_2 :
								detail.transform.GetChild(0).GetComponent<Text> ().text = string.Empty;
								detail.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
								detail.transform.GetChild(0).GetChild(0).GetComponent<Image> ().sprite = resultImagesRashi[int.Parse(bet.seatNo)-1];
								break;
							case GameType.JM1 :
								detail.transform.GetChild(0).GetComponent<Text> ().text = string.Empty;
								detail.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
								detail.transform.GetChild(0).GetChild(0).GetComponent<Image> ().sprite = resultImagesJM[int.Parse(bet.seatNo)-1];
								break;
							}
						detail.transform.GetChild (1).GetComponent<Text> ().text = bet.chips.ToString ();
						detail.transform.GetChild (2).GetComponent<Text> ().text = bet.prize.ToString ();
						detail.name = bet.seatNo + "D";
						gObjects.Add (detail);


						detail.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						// x is fixed at 322. y is -(j × (height + 10) + 20), so with a 60-high
						// prefab the third row (j = 2) sits at -160.
						detail.transform.localPosition = new Vector3 ((322), -(j * detail.GetComponent<RectTransform> ().sizeDelta.y + j * 10+20), 0);

						j++;
					}

					// Two-character seats starting with A or B are labelled Andar or Bahar. Any
					// other two-character seat is labelled Double.
					foreach (Bets bet in GameController.Instance.gameHistory[index].BetD) {
						GameObject detail = Instantiate (BetDetailsItem);
						detail.transform.SetParent (betDetailsConstant.transform.GetChild (0).GetChild (0), false);
						string heading = string.Empty;

						if (bet.seatNo.Length == 1) {
							heading = "Single : ";
						} else if (bet.seatNo.Length == 2) {
							if (bet.seatNo.Substring(0,1) == "A") {
								heading = "Andar : ";
							} else if (bet.seatNo.Substring(0,1) == "B") {
								heading = "Bahar : ";
							} else {
								heading = "Double : ";
							}
						} else if (bet.seatNo.Length == 3) {
							heading = "Triple :";
						}
						switch (UIManager.Instance.gameType) {
							default :
								detail.transform.GetChild(0).GetComponent<Text> ().text = heading + bet.seatNo;
								break;
							case GameType.LC12_2 :
								detail.transform.GetChild(0).GetComponent<Text> ().text = string.Empty;
								detail.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
								detail.transform.GetChild(0).GetChild(0).GetComponent<Image> ().sprite = resultImagesRashi[int.Parse(bet.seatNo)-1];
								break;
							}
						detail.transform.GetChild (1).GetComponent<Text> ().text = bet.chips.ToString ();
						detail.transform.GetChild (2).GetComponent<Text> ().text = bet.prize.ToString ();
						detail.name = bet.seatNo + "D";
						gObjects.Add (detail);
						detail.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						detail.transform.localPosition = new Vector3 ((322), -(j * detail.GetComponent<RectTransform> ().sizeDelta.y + j * 10+20), 0);

						j++;
					}

					// Triples are always shown as text, whatever the game type.
					foreach (Bets bet in GameController.Instance.gameHistory[index].BetT) {
						GameObject detail = Instantiate (BetDetailsItem);
						detail.transform.SetParent (betDetailsConstant.transform.GetChild (0).GetChild (0), false);
						string heading = string.Empty;
					
						if (bet.seatNo.Length == 1) {
							heading = "Single : ";
						} else if (bet.seatNo.Length == 2) {
							heading = "Double : ";
						} else if (bet.seatNo.Length == 3) {
							heading = "Triple :";
						}
						detail.transform.GetChild(0).GetComponent<Text> ().text = heading + bet.seatNo;


						detail.transform.GetChild (1).GetComponent<Text> ().text = bet.chips.ToString ();
						detail.transform.GetChild (2).GetComponent<Text> ().text = bet.prize.ToString ();
						detail.name = bet.seatNo + "D";
						gObjects.Add (detail);

						detail.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						detail.transform.localPosition = new Vector3 ((322), -(j * detail.GetComponent<RectTransform> ().sizeDelta.y + j * 10+20), 0);

						j++;
					}


					// The sort changes the stored GroupBs list of this entry, so the new order
					// stays for later opens. SC1 and JJ1 compare the first character as an
					// integer. TFC1 and TWC1 compare the second character as text. FC1 compares
					// the number after the first character, so "19" (9) comes before "012" (12).
					switch (UIManager.Instance.gameType) {
						case GameType.SC1:
							GameController.Instance.gameHistory [index].GroupBs.Sort (delegate (GroupBets x, GroupBets y) {
								return int.Parse (x.seatNo.Substring (0, 1)).CompareTo (int.Parse (y.seatNo.Substring (0, 1)));
							});
							break;
						case GameType.JJ1:
							GameController.Instance.gameHistory [index].GroupBs.Sort (delegate (GroupBets x, GroupBets y) {
								return int.Parse (x.seatNo.Substring (0, 1)).CompareTo (int.Parse (y.seatNo.Substring (0, 1)));
							});
							break;
						case GameType.TFC1 :
							GameController.Instance.gameHistory [index].GroupBs.Sort (delegate (GroupBets x, GroupBets y) {
								return (x.seatNo.Substring (1, 1)).CompareTo (y.seatNo.Substring (1, 1));
							});
							break;
						case GameType.TWC1 :
							GameController.Instance.gameHistory [index].GroupBs.Sort (delegate (GroupBets x, GroupBets y) {
								return (x.seatNo.Substring (1, 1)).CompareTo (y.seatNo.Substring (1, 1));
							});
							break;
						case GameType.FC1 :
							GameController.Instance.gameHistory [index].GroupBs.Sort (
								delegate (GroupBets x, GroupBets y) {
									return int.Parse(x.seatNo.Substring (1, x.seatNo.Length - 1)).CompareTo (int.Parse(y.seatNo.Substring (1, y.seatNo.Length- 1)));
								});
							break;
					}
				
			    // Each group bet's label comes from its game type. JJ1 and SC1 use
			    // JJResultProcess, TFC1 and TWC1 use the 24-card decoder, and FC1 uses the 52-card
			    // decoder. RT1 and RT2 use roulette names, and ABC1 and ABC2 use
			    // ABCResultProcessC. Other types keep the prefab's own text in column 0.
			    foreach (GroupBets gbet in GameController.Instance.gameHistory[index].GroupBs) {
						GameObject detail = Instantiate (BetDetailsItem);
						detail.transform.SetParent (betDetailsConstant.transform.GetChild (0).GetChild (0), false);
						switch (UIManager.Instance.gameType) {
							case GameType.JJ1:
								detail.transform.GetChild(0).GetComponent<Text> ().text = string.Empty;
								detail.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
								detail.transform.GetChild(0).GetChild(0).GetComponent<Image> ().sprite = JJResultProcess(gbet.seatNo,UIManager.Instance.gameType);
								break;
							case GameType.SC1 :
								detail.transform.GetChild(0).GetComponent<Text> ().text = string.Empty;
								detail.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
								detail.transform.GetChild(0).GetChild(0).GetComponent<Image> ().sprite = JJResultProcess(gbet.seatNo,UIManager.Instance.gameType);
								break;
							case GameType.TFC1:
							case GameType.TWC1:
								detail.transform.GetChild(0).GetComponent<Text> ().text = string.Empty;
								detail.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
								detail.transform.GetChild(0).GetChild(0).GetComponent<Image> ().sprite = ResultProcess24C(gbet.seatNo);
								break;
							case GameType.FC1:
								detail.transform.GetChild(0).GetComponent<Text> ().text = string.Empty;
								detail.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
								detail.transform.GetChild(0).GetChild(0).GetComponent<Image> ().sprite = ResultProcess52C(gbet.seatNo);
								break;
							case GameType.RT1:
							case GameType.RT2:
								detail.transform.GetChild (0).GetComponent<Text>().text = RouletteGroupsName(gbet.groupID,gbet.seatNo);
								break;
							case GameType.ABC1:
							case GameType.ABC2:
								detail.transform.GetChild (0).GetComponent<Text>().text = ABCResultProcessC(gbet.seatNo,gbet.groupID);
								break;
						}
						detail.transform.GetChild (1).GetComponent<Text> ().text = gbet.chips.ToString ();
						detail.transform.GetChild (2).GetComponent<Text> ().text = gbet.prize.ToString ();
						detail.name = gbet.seatNo + "D";
						gObjects.Add (detail);
						detail.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
						detail.transform.localPosition = new Vector3 ((322), -(j * detail.GetComponent<RectTransform> ().sizeDelta.y + j * 10+20), 0);
						j++;
					}
				break;
		}
		 // The content height is the row count times the prefab height plus the gap. It is set
		 // after all rows exist, so the scroll range covers them.
		 betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(size.x,size.y * gObjects.Count);
	}

	/// <summary>
	/// Shows one tab root and hides the rest. Each shown caller passes exactly one true. Every
	/// field is checked first, so unassigned tabs are skipped.
	/// </summary>
	private void TabsActivate (bool rules, bool payCheck, bool history, bool results, bool report, bool summ) {
		if(summaryTab)
			summaryTab.SetActive(summ);
		if (rulesTab)
			rulesTab.SetActive (rules);
		if (payCheckTab)
			payCheckTab.SetActive (payCheck);
		if (historyTab)
		{
			historyTab.SetActive(history);
		}
		if (resultTab)
			resultTab.SetActive (results);
		if(reportPanel) {
			reportPanel.SetActive(report);
		}

	}

	/// <summary>
	/// Every game type reaches the default case, so the pay slip rows of any game are removed.
	/// </summary>
	private void ClearPayslip (GameObject payslipContainer) {
		switch (UIManager.Instance.gameType) {
			default :

				// Unlike the other clear methods, this one skips a missing container.
				if (payslipContainer) {
					// Destroy only takes effect at the end of the frame, so removing children
					// while iterating the Transform doesn't upset the loop.
					foreach (Transform t in payslipContainer.transform.GetChild (0).GetChild (0)) {
						GameObject.Destroy (t.gameObject);
					}
				}
				break;
		}	
	}

	/// <summary>
	/// Clears the old result rows and draws resulthistory.
	/// </summary>
	void PrepareResultHistory () {

		ClearResultHistory (resultCont);
		PopulateResultHistory (resulthistory);
	}
	void ClearResultHistory (GameObject resultConstant) {
		foreach (Transform t in resultConstant.transform.GetChild (0).GetChild (0)) {
			GameObject.Destroy (t.gameObject);
		}
	}

	/// <summary>
	/// Clears the history rows and redraws them from the shared gameHistory list.
	/// </summary>
	void PrepareGameHistory () {

		ClearGameHistory (gameHistoryCont);
		PopulateGameHistory (GameController.Instance.gameHistory);
	}

	/// <summary>
	/// Also used for the summary and bet-details containers, which have the same content layout.
	/// </summary>
	void ClearGameHistory (GameObject gameHistoryContainer) {
		foreach (Transform t in gameHistoryContainer.transform.GetChild (0).GetChild (0)) {
			GameObject.Destroy (t.gameObject);
		}

	}

    /// <summary>
    /// section must be 1, 2 or 3; any other value leaves payslipItem null and the first Find throws.
    /// Slots are 89 wide and placed at x = 20 + j × (width + 10), so j = 3 with width 89 gives 317.
    /// </summary>
    public void PopulatePaySlip (List<PayslipSlot> payslipSlots,int section) {
		int j = 0;
		Vector2 size = new Vector2(89,69);
		
		switch (section) {
			case 1 :
				// Content width is 89 per slot, so 4 slots give 356.
				singlePaySlipCont.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (size.x * payslipSlots.Count, size.y);
				break;
			case 2 :
				doublePaySlipCont.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (size.x * payslipSlots.Count, size.y);
				break;
			case 3 :
				triplePaySlipCont.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (size.x * payslipSlots.Count, size.y);
				break;
		}
		
		
		
		foreach (PayslipSlot payslipSlot in payslipSlots) {
			GameObject payslipItem = null;
			switch (section) {
				case 1 :
					payslipItem = Instantiate (paySlipSlotPrefab);
					payslipItem.transform.SetParent (singlePaySlipCont.transform.GetChild (0).GetChild (0), false);
					break;
				case 2 :
					payslipItem = Instantiate (paySlipSlotPrefab);
					payslipItem.transform.SetParent (doublePaySlipCont.transform.GetChild (0).GetChild (0), false);
					break;
				case 3 :
					payslipItem = Instantiate (paySlipSlotPrefab);
					payslipItem.transform.SetParent (triplePaySlipCont.transform.GetChild (0).GetChild (0), false);
					break;
			}

			// The prefab must have children with exactly these names, or Find returns null and the
			// next call throws.
			payslipItem.transform.Find ("NumberTxt").GetComponent<Text> ().text = payslipSlot.seat;
			payslipItem.transform.Find ("BetTxt").GetComponent<Text> ().text = payslipSlot.chip.ToString ();
			payslipItem.transform.Find ("PrizeTxt").GetComponent<Text> ().text = payslipSlot.winPrize.ToString ();
			payslipItem.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			payslipItem.transform.localPosition = new Vector3 (20 + j * payslipItem.GetComponent<RectTransform> ().sizeDelta.x + j * 10, -50, 0);

			j++;
		}

	}

    /// <summary>
    /// Builds one row per ticket and resets, then sums, the play, win and end totals. It subscribes
    /// GHClicked to each row's historyClicked event. The content height is count × (50 + 10), so 8
    /// tickets give 480. Rows are spaced by their own height plus 10.
    /// </summary>
    void PopulateGameHistory (List<GameHistory> gameHistoryList) {
        int j = 0;
		playTotal = 0;
		wonTotal = 0;
		endPTotal = 0;
		Vector2 size = new Vector2(gameHistoryCont.transform.GetChild (0).GetChild (0).GetComponent<RectTransform> ().sizeDelta.x,50);
		Debug.Log ("count: " + gameHistoryList.Count);
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, size.y * gameHistoryList.Count + gameHistoryList.Count * 10);

        foreach (GameHistory gameHis in gameHistoryList) {
            GameObject row = Instantiate (gameHistoryPrefab);
            row.transform.SetParent (gameHistoryCont.transform.GetChild (0).GetChild (0), false);
            HistoryItem historyItem = row.GetComponent<HistoryItem> ();
            historyItem.UpdateHistory (j, gameHis);

            // Child 2 holds the per-digit images and is hidden by default; only JM1 turns it back
            // on.
            historyItem.resultTxt.transform.GetChild(2).gameObject.SetActive(false);
			// The result cell depends on the game type. The default shows luckyNo as text. Card
			// games and LC12_2 show a sprite in child 0 and a multiplier in child 1. The
			// multiplier is empty when bonusSpinVal is 1 and reads, for example, "-3X" when it is
			// 3.
			switch (UIManager.Instance.gameType) {
				default :
					historyItem.resultTxt.GetComponent<Text>().text = gameHis.luckyNo.ToString();
					(historyItem.resultTxt.transform.GetChild(0).GetComponent<Image>()).enabled = false;
					(historyItem.resultTxt.transform.GetChild(1).GetComponent<Text>()).enabled = false;
					break;
				case GameType.HR1:
					// Parsing and printing drop leading zeros, so "07" shows as "7". A non-numeric
					// result throws.
					historyItem.resultTxt.GetComponent<Text>().text= int.Parse(gameHis.luckyNo).ToString();
					    (historyItem.resultTxt.transform.GetChild(0).GetComponent<Image>()).enabled = false;
					(historyItem.resultTxt.transform.GetChild(1).GetComponent<Text>()).enabled = false;
					break;
				case GameType.ABC1:
				case GameType.ABC2:
					(historyItem.resultTxt.transform.GetChild(0).GetComponent<Image>()).enabled = true;
					(historyItem.resultTxt.transform.GetChild(1).GetComponent<Text>()).enabled = true;
					historyItem.resultTxt.text = string.Empty;
					historyItem.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite = ABC_CResultProcess(gameHis.luckyNo);
					historyItem.resultTxt.transform.GetChild(1).GetComponent<Text>().text = (gameHis.bonusSpinVal == 1 ? string.Empty : "-"+gameHis.bonusSpinVal+"X");
					break;
				case GameType.SC1:
				case GameType.JJ1:

					(historyItem.resultTxt.transform.GetChild(0).GetComponent<Image>()).enabled = true;
					(historyItem.resultTxt.transform.GetChild(1).GetComponent<Text>()).enabled = true;
					historyItem.resultTxt.text = string.Empty;
					historyItem.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite = JJResultProcess(gameHis.luckyNo,UIManager.Instance.gameType);
					historyItem.resultTxt.transform.GetChild(1).GetComponent<Text>().text = (gameHis.bonusSpinVal == 1 ? string.Empty : "-"+gameHis.bonusSpinVal+"X");
					break;
				case GameType.TFC1:
				case GameType.TWC1:
					(historyItem.resultTxt.transform.GetChild(0).GetComponent<Image>()).enabled = true;
					(historyItem.resultTxt.transform.GetChild(1).GetComponent<Text>()).enabled = true;
					historyItem.resultTxt.text = string.Empty;
					historyItem.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(gameHis.luckyNo);
					historyItem.resultTxt.transform.GetChild(1).GetComponent<Text>().text = (gameHis.bonusSpinVal == 1 ? string.Empty : "-"+gameHis.bonusSpinVal+"X");
					break;
				case GameType.FC1:
					(historyItem.resultTxt.transform.GetChild(0).GetComponent<Image>()).enabled = true;
					(historyItem.resultTxt.transform.GetChild(1).GetComponent<Text>()).enabled = true;
					historyItem.resultTxt.text = string.Empty;
					historyItem.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite =ResultProcess52C(gameHis.luckyNo);
					historyItem.resultTxt.transform.GetChild(1).GetComponent<Text>().text = (gameHis.bonusSpinVal == 1 ? string.Empty : "-"+gameHis.bonusSpinVal+"X");
					break;
				case GameType.LC12_2:
					(historyItem.resultTxt.transform.GetChild(0).GetComponent<Image>()).enabled = true;
					(historyItem.resultTxt.transform.GetChild(1).GetComponent<Text>()).enabled = true;
					historyItem.resultTxt.text = string.Empty;
					// Result "12" picks element 11. Results must be 1 or more.
					historyItem.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite =resultImagesRashi[int.Parse(gameHis.luckyNo)-1];
					historyItem.resultTxt.transform.GetChild(1).GetComponent<Text>().text = (gameHis.bonusSpinVal == 1 ? string.Empty : "-"+gameHis.bonusSpinVal+"X");
					break;
				case GameType.JM1:
					historyItem.resultTxt.GetComponent<Text>().text= string.Empty;
					(historyItem.resultTxt.transform.GetChild(0).GetComponent<Image>()).enabled = false;
					(historyItem.resultTxt.transform.GetChild(1).GetComponent<Text>()).enabled = true;
					historyItem.resultTxt.transform.GetChild(1).GetComponent<Text>().text = (gameHis.bonusSpinVal == 1 ? string.Empty : "-"+gameHis.bonusSpinVal+"X");
					historyItem.resultTxt.transform.GetChild(2).gameObject.SetActive(true);
					// Each digit picks a sprite one below its value and goes into the i-th image
					// under child 2. Result "165" uses elements 0, 5 and 4. A digit 0 gives index
					// -1 and throws, and child 2 needs as many children as there are digits.
					for (int i = 0 ; i < gameHis.luckyNo.Length ; i++) {
						int c = int.Parse(gameHis.luckyNo.Substring(i,1)) -1;
						historyItem.resultTxt.transform.GetChild(2).GetChild(i).GetComponent<Image>().sprite = resultImagesJM[c];
					}
					break;
			}
			
			
			// End is played minus won, so 100 played and 250 won gives -150. The totals are plain
			// int sums; C# arithmetic is unchecked by default, so an overflow wraps.
			int end = (gameHis.playedChips - gameHis.winChips);
			playTotal += gameHis.playedChips;
			wonTotal += gameHis.winChips;
			endPTotal += end;
			// Each new row gets its own subscription. Rows are destroyed on the next load, and
			// their events with them.
			historyItem.historyClicked += GHClicked;


			row.name = j + "H";
			row.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			row.transform.localPosition = new Vector3 (50, -(j * row.GetComponent<RectTransform> ().sizeDelta.y + j * 10), 0);
			j++;
		}
		playTotalT.text = playTotal.ToString ();
		wonTotalT.text = wonTotal.ToString ();
		endPTotalT.text = endPTotal.ToString ();
		// Hidden once all rows and totals are written.
		gameHistoryloadingPanel.SetActive(false);
    }

    /// <summary>
    /// Draws one row per result. The content is sized to 743 by 70 × count and moved back to the
    /// origin. Rows are spaced by their own height plus 10.
    /// </summary>
    void PopulateResultHistory (List<ResultHistory> resultHis) {
        int j = 0;
        Vector2 size = new Vector2(743, 70);
		resultCont.transform.GetChild(0).GetChild (0).GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, size.y * resultHis.Count);
		resultCont.transform.GetChild(0).GetChild (0).GetComponent<RectTransform>().localPosition = new Vector3(0,0,0);
        foreach (ResultHistory resultHistory in resultHis) {
            GameObject row = Instantiate(resultPrefab);
            row.transform.SetParent(resultCont.transform.GetChild(0).GetChild(0), false);
            row.transform.Find("Time").GetComponent<Text>().text = resultHistory.date.ToString();
            int lVal = resultHistory.lucky;
			// The bonus badge appears only when the player bonus is on and the value is above 1.
			if (GameController.Instance.playerBonus) {
            	row.transform.Find("Bonus").gameObject.SetActive((lVal > 1));
			} else {
				row.transform.Find("Bonus").gameObject.SetActive(false);
			}
            // The sprite is set even when the badge is hidden, so lucky must be at least 1. A
            // value of 0 gives index -1 and throws.
            row.transform.Find("Bonus").GetComponent<Image>().sprite = powerValSprites[lVal - 1];
			row.transform.Find("Result").GetChild(2).gameObject.SetActive(false);
			// Text results turn on the Result Text and hide its children. Picture results turn the
			// Text off and show child 0's sprite. JM1 uses the per-digit images under child 2.
			switch (UIManager.Instance.gameType) {
				default :
					row.transform.Find("Result").GetComponent<Text>().text = resultHistory.result;
					row.transform.Find("Result").GetComponent<Text>().enabled = true;
					row.transform.Find("Result").GetChild(0).gameObject.SetActive(false);
					row.transform.Find("Result").GetChild(1).gameObject.SetActive(false);
					break;
				case GameType.HR1 :
					// Leading zeros are dropped, so "05" shows as "5".
					row.transform.Find("Result").GetComponent<Text>().text = int.Parse(resultHistory.result).ToString();
					row.transform.Find("Result").GetComponent<Text>().enabled = true;
					row.transform.Find("Result").GetChild(0).gameObject.SetActive(false);
					row.transform.Find("Result").GetChild(1).gameObject.SetActive(false);
					break;
				case GameType.ABC1:
				case GameType.ABC2:
					row.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
					row.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
					row.transform.Find ("Result").GetComponent<Text> ().enabled = false;
					row.transform.Find("Result").GetChild(0).GetComponent<Image> ().sprite = ABC_CResultProcess (resultHistory.result);
					row.transform.Find("Result").GetChild(1).GetComponent<Text> ().text = string.Empty;
					break;
				case GameType.JJ1:
					row.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
					row.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
					row.transform.Find ("Result").GetComponent<Text> ().enabled = false;
					row.transform.Find("Result").GetChild(0).GetComponent<Image> ().sprite = JJResultProcess (resultHistory.result,UIManager.Instance.gameType);
					row.transform.Find("Result").GetChild(1).GetComponent<Text> ().text = string.Empty;
					break;
				case GameType.SC1:
					row.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
					row.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
					row.transform.Find ("Result").GetComponent<Text> ().enabled = false;
					row.transform.Find("Result").GetChild(0).GetComponent<Image> ().sprite = JJResultProcess (resultHistory.result,UIManager.Instance.gameType);
					row.transform.Find("Result").GetChild(1).GetComponent<Text> ().text = string.Empty;
					break;
				case GameType.TFC1:
				case GameType.TWC1:
					row.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
					row.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
					row.transform.Find ("Result").GetComponent<Text> ().enabled = false;
					row.transform.Find("Result").GetChild(0).GetComponent<Image> ().sprite = ResultProcess24C(resultHistory.result);
					row.transform.Find("Result").GetChild(1).GetComponent<Text> ().text = string.Empty;
					break;
				case GameType.FC1:
					row.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
					row.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
					row.transform.Find ("Result").GetComponent<Text> ().enabled = false;
					row.transform.Find("Result").GetChild(0).GetComponent<Image> ().sprite = ResultProcess52C(resultHistory.result);
					row.transform.Find("Result").GetChild(1).GetComponent<Text> ().text = string.Empty;
					break;
				case GameType.LC12_2:
					row.transform.Find("Result").GetComponent<Text> ().text = string.Empty;
					row.transform.Find("Result").GetChild(0).GetComponent<Image> ().sprite = resultImagesRashi[int.Parse(resultHistory.result)-1];
					row.transform.Find("Result").GetChild(1).GetComponent<Text> ().text = string.Empty;
					break;
				case GameType.JM1:
					row.transform.Find("Result").GetComponent<Text> ().text = string.Empty;
					row.transform.Find("Result").GetChild(1).GetComponent<Text> ().text = string.Empty;
					row.transform.Find("Result").GetChild(2).gameObject.SetActive(true);
					// Same per-digit mapping as in the history rows: digit d picks element d - 1
					// and fills the i-th image.
					for (int i = 0 ; i < resultHistory.result.Length ; i++) {
						int c = int.Parse(resultHistory.result.Substring(i,1)) -1;
						row.transform.Find("Result").GetChild(2).GetChild(i).GetComponent<Image>().sprite =resultImagesJM[c];
					}
					break;
			}
           

			row.name = j + "R";
			row.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
            row.transform.localPosition = new Vector3(0, -(j * row.GetComponent<RectTransform>().sizeDelta.y + j * 10), 0);
            j++;
        }
        resultLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Returns the sprite whose name equals the whole result string, stopping at the first match.
    /// Results of one or two characters, and empty results, return null. No match also gives null.
    /// </summary>
    private Sprite ABC_CResultProcess (string data) {

		Sprite imageSp = null;
		if (data != string.Empty) {
			if (data.Length > 2) {
				foreach	(Sprite imageS in resultImagesAB) {
					if (imageS.name == data) {
						imageSp = imageS;
						break;
					}
				}
			}
		}

		return imageSp;
	}

	private string ABCResultProcess (string data) {
		string result = string.Empty;
		if (data != string.Empty) {
			string andBahar = int.Parse(data.Substring(0,1)) == 0 ? "Andar" : "Bahar";
			string card = data.Substring(1,2);
			if (data.Length == 4) {
				card = data.Substring(1,3);
			}
			result = ResultProcess52CTxt(card) + " " + andBahar;
		}
		return result;
	}

    private string ResultProcess52CTxt (string data) {
		string val = string.Empty;
		string num = string.Empty;
		string cType = data.Substring (0, 1);
		string res = data.Substring (1, 1);
		if (data.Length == 3) {
			res = data.Substring (1, 2);
		}
		switch (cType) {
			case "0" :
				val = "H";
				break;
			case "1" :
				val = "S";
				break;
			case "2" :
				val = "D";
				break;
			case "3" :
				val = "C";
				break;
		}

		switch (res) {
			case "1" :
				num = "A";
				break;
			case "2" :
				num = "2";
				break;
			case "3" :
				num = "3";
				break;
			case "4" :
				num = "4";
				break;
			case "5" :
				num = "5";
				break;
			case "6" :
				num = "6";
				break;
			case "7" :
				num = "7";
				break;
			case "8" :
				num = "8";
				break;
			case "9" :
				num = "9";
				break;
			case "10" :
				num = "10";
				break;
			case "11" :
				num = "J";
				break;
			case "12" :
				num = "Q";
				break;
			case "13" :
				num = "K";
				break;
		}

		return val + num;
	}

	/// <summary>
	/// Builds a sprite name of rank letter plus suit letter and looks it up in resultImages. The
	/// first digit is the rank: 0/1/2 map to J/Q/K under JJ1, and 0–3 map to A/J/Q/K under SC1. The
	/// second digit is the suit: 0–3 map to H/S/D/C. For example, "13" under SC1 becomes "JC". A
	/// one-character result throws on the second Substring.
	/// </summary>
	private Sprite JJResultProcess (string data,GameType gType) {
		string val = string.Empty;
		string num = string.Empty;
		if (data != string.Empty) {
			switch (gType) {
				case GameType.JJ1 :
					switch (data.Substring(0, 1)) {
						case "0" :
							val = "J";
							break;
						case "1" :
							val = "Q";
							break;
						case "2" :
							val = "K";
							break;
					}
					break;
				case GameType.SC1 :
					switch (data.Substring(0, 1)) {
						case "0" :
							val = "A";
							break;
						case "1" :
							val = "J";
							break;
						case "2" :
							val = "Q";
							break;
						case "3" :
							val = "K";
							break;
					}
					break;
			}
			
			switch (data.Substring(1, 1)) {
				case "0" :
					num = "H";
					break;
				case "1" :
					num = "S";
					break;
				case "2" :
					num = "D";
					break;
				case "3" :
					num = "C";
					break;
			}
		}

		Sprite imageS = null;
		// There is no break, so if two sprites share a name the last one wins. No match returns
		// null.
		foreach	( Sprite image in resultImages) {
			if (image.name == val+num) {
				imageS = image;
			}
		}

		return imageS;
	}

	/// <summary>
	/// Digit order is the reverse of JJResultProcess: the first digit is the rank (0 A, 1 K, 2 Q, 3
	/// J, 4 10, 5 9) and the second is the suit. The name is suit then rank, so "41" becomes "S10".
	/// Used for the 24- and 20-card games.
	/// </summary>
	private Sprite ResultProcess24C (string data) {
		string val = string.Empty;
		string num = string.Empty;
		if (data != string.Empty) {
			string cType = data.Substring (1, 1);
			string res = data.Substring (0, 1);
			switch (cType) {
				case "0" :
					val = "H";
					break;
				case "1" :
					val = "S";
					break;
				case "2" :
					val = "D";
					break;
				case "3" :
					val = "C";
					break;
			}

			switch (res) {
				case "0" :
					num = "A";
					break;
				case "1" :

					num = "K";
					break;
				case "2" :

					num = "Q";
					break;
				case "3" :

					num = "J";
					break;
				case "4" :

					num = "10";
					break;
				case "5" :
					num = "9";
					break;
			}
		}

		Sprite imageS = null;
		foreach	( Sprite image in resultImagesFC) {
			if (image.name == val+num) {
				imageS = image;
			}
		}

		return imageS;
	}

	/// <summary>
	/// The first digit is the suit and the rest is the rank, with the rank shifted by one: 0 is A,
	/// 1 is 2 through 9 is 10, and 10, 11, 12 are J, Q, K. A three-character code uses two rank
	/// digits, so "211" becomes "DQ" and "05" becomes "H6". This method has no empty check, so an
	/// empty result throws.
	/// </summary>
	private Sprite ResultProcess52C (string data) {
		  string val = string.Empty;
		 string num = string.Empty;
		 string cType = data.Substring (0, 1);
		 string res = data.Substring (1, 1);
		if (data.Length == 3) {
			res = data.Substring (1, 2);
		}
		switch (cType) {
			case "0" :
				val = "H";
				break;
			case "1" :
				val = "S";
				break;
			case "2" :
				val = "D";
				break;
			case "3" :
				val = "C";
				break;
		}

		switch (res) {
			case "0" :
				num = "A";
				break;
			case "1" :
				num = "2";
				break;
			case "2" :
				num = "3";
				break;
				 case "3" :
				num = "4";
				break;
			 case "4" :
				num = "5";
				break;
			 case "5" :
				num = "6";
				break;
			 case "6" :
				num = "7";
				break;
			 case "7" :
				num = "8";
				break;
			 case "8" :
				num = "9";
				break;
			 case "9" :
				num = "10";
				break;
			 case "10" :
				num = "J";
				break;
			 case "11" :
				num = "Q";
				break;
			 case "12" :
				num = "K";
				break;
		}

		Sprite imageS = null;
		foreach	(Sprite image in resultImagesFC) {
			if (image.name == val+num) {
				imageS = image;
			}
		}

		return imageS;
	}

	/// <summary>
	/// Turns a comma-separated seat list into a bet label. It looks for a GroupButtonAB in the
	/// scene whose connectButtons has the same length and leaves nothing after Except.
	/// FindObjectsOfType returns only active objects, so the board must be loaded and active, or
	/// the label stays empty. Each matching button overwrites result, so the last match in the
	/// returned order wins.
	/// </summary>
	private string ABCResultProcessC(string data, string groupID) {
		string result = string.Empty;
		if (data != string.Empty) {
			string [] seatNos = data.Split(',');
			ABC1.GroupButtonAB[] buttons = FindObjectsOfType<ABC1.GroupButtonAB>();

			foreach (ABC1.GroupButtonAB btn in buttons) {
				if (btn.connectButtons.Length == seatNos.Length) {
					string [] uncommonSeats = btn.connectButtons.Except(seatNos).ToArray();
					if (uncommonSeats.Length == 0) {
						switch (btn._groupBetTypes) {
							case ABC1.GroupButtonAB.GroupBetType.SINGLE :
								switch (btn.name) {
									default :
										result = btn.name;
										break;
									case "1" :
										result = "A";
										break;
									case "7" :
										// Seat 7 gets a label only under group AB_GRP4. Otherwise
										// result keeps its earlier value.
										if (groupID == "AB_GRP4") {
											result = "7";
										}
										break;
									case "11" :
										result = "J";
										break;
									case "12" :
										result = "Q";
										break;
									case "13" :
										result = "K";
										break;
								}
								break;
							case ABC1.GroupButtonAB.GroupBetType.SMALL :
								result = "Small";
								break;
							case ABC1.GroupButtonAB.GroupBetType.PERFECT :
								// PERFECT only gets a label under group AB_GRPP.
								if (groupID == "AB_GRPP") {
									result = "Perfect";
								}
								break;
							case ABC1.GroupButtonAB.GroupBetType.BIG :
								result = "Big";
								break;
							case ABC1.GroupButtonAB.GroupBetType.SPADE :
								result = "Spade";
								break;
							case ABC1.GroupButtonAB.GroupBetType.HEART :
								result = "Heart";
								break;
							case ABC1.GroupButtonAB.GroupBetType.CLUB :
								result = "Club";
								break;
							case ABC1.GroupButtonAB.GroupBetType.DIAMOND :
								result = "Diamond";
								break;
							case ABC1.GroupButtonAB.GroupBetType.RED :
								result = "Red";
								break;
							case ABC1.GroupButtonAB.GroupBetType.BLACK :
								result = "Black";
								break;
							case ABC1.GroupButtonAB.GroupBetType.ANDAR :
								result = "Andar";
								break;
							case ABC1.GroupButtonAB.GroupBetType.BAHAR :
								result = "Bahar";
								break;
						}
					}
				}
			}

		}

		return result;
	}

	/// <summary>
	/// Named groups give fixed labels, and R_GRP1 shows seat 37 as "00". Groups not listed keep the
	/// seat list, with each 37 replaced by "00", so "36,37" becomes "36,00". The row and column
	/// groups show the raw seat list.
	/// </summary>
	private string RouletteGroupsName (string groupID,string seatNo) {
		string rouBetName = seatNo;
		switch (groupID) {
			default :
				string [] tempSeatNo = seatNo.Split(',');
				for(int i = 0 ; i < tempSeatNo.Length; i++) {
					if (tempSeatNo[i] == "37") {
						tempSeatNo[i] = "00";
					}
				}
				rouBetName = string.Join(",",tempSeatNo);
				break;
			case "R_GRP1" : 
				rouBetName = seatNo == "37" ? "00" : seatNo;
				break;
			case "R_GRPC12" :
				rouBetName = seatNo;
				break;
			case "R_GRPR12" :
				rouBetName = seatNo;
				break;
			case "R_GRP1-18" :
				rouBetName = "1 - 18";
				break;
			case "R_GRP19-36" :
				rouBetName = "19 - 36";
				break;
			case "R_GRPR" :
				rouBetName = "RED";
				break;
			case "R_GRPB" :
				rouBetName = "BLACK";
				break;
			case "R_GRPO" :
				rouBetName = "ODD";
				break;
			case "R_GRPE" :
				rouBetName = "EVEN";
				break;
		}
		

		return rouBetName;
	}

	/// <summary>
	/// Destroys the history rows when the panel itself is destroyed.
	/// </summary>
	void OnDestroy () {
		ClearGameHistory (gameHistoryCont);
    }

    /// <summary>
    /// Subscribed to every history row in PopulateGameHistory. It stores the clicked row's ticket
    /// string for DetailsPressed and enables the details button.
    /// </summary>
    internal void GHClicked(string ticket)
    {
        selectedTicket = ticket;
		detailsBtn.interactable = true;
    }

	#region Summary Methods

	/// <summary>
	/// Same page stepping as ChangeReportPage, for the summary list. It calls playerGamesNew with
	/// fromDate, toDate and time all set to today's local midnight in milliseconds. LoadSummaryData
	/// lowers the blocker again.
	/// </summary>
	public void ChangeSummaryPage(bool increase)
	{
		TimeSpan t = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day) - new DateTime(1970, 1, 1);
		String fd = t.TotalMilliseconds.ToString("####");
		String td = t.TotalMilliseconds.ToString("####");
		Debug.Log (fd +" "+td);
		if (increase)
		{
			if (currentpageNumber < totalPages) {
				if (currentpageNumber > 0) {
					currentOffset += 100;
					currentpageNumber++;					
				}
			}
		}
		else
		{
			if (currentpageNumber > 0 && currentpageNumber <= totalPages) {
				Debug.Log (currentpageNumber + " page no " + totalCurrentEntry);
				currentOffset -= 100;
				currentpageNumber--;
			}
		}
		
		String timeD = t.TotalMilliseconds.ToString("####");
		string path = SFSConnect.Instance.baseURL + "gameHistoryREST/playerGamesNew?username=" + GameController.Instance.userName +
			"&game=" + this.currentGameID +"&gametype="+UIManager.Instance.gameTimerIndex+ "&fromDate=" + fd + "&toDate=" + td + "&time=" + timeD + "&offset=" + currentOffset;
		Debug.Log(path);
		WWW url = new WWW(path);
		StartCoroutine(LoadSummaryData(url));
		//Activating blocker on page history panel while waiting for new history to load
		summaryPageControl.blocker.SetActive(true);
	}

/// <summary>
/// Opens the summary tab at page 1 and requests today's entries from offset 0. buttonBG is not
/// moved. The panel is activated before StartCoroutine, because Unity won't run a coroutine on an
/// inactive object.
/// </summary>
public void OnSummaryPressed() {
	TabsActivate (false, false, false, false, false,true);

  historyBtn.GetComponent<Image>().sprite = normalSprite;
  rulesBtn.GetComponent<Image>().sprite = normalSprite;
  resultBtn.GetComponent<Image>().sprite = normalSprite;
  reportBtn.GetComponent<Image>().sprite = normalSprite;
  summaryBtn.GetComponent<Image>().sprite = pressedSprite;

   TimeSpan t = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day) - new DateTime(1970, 1, 1);
	String fd = t.TotalMilliseconds.ToString("####");
	String td = t.TotalMilliseconds.ToString("####");

	  currentOffset = 0;
	  currentpageNumber = 1;
	  
	  //Activating loading panel
	  summaryLoadingPanel.SetActive(true);
	  
	  String timeD = t.TotalMilliseconds.ToString("####");
	  string path = SFSConnect.Instance.baseURL + "gameHistoryREST/playerGamesNew?username=" + GameController.Instance.userName +
		  "&game=" + this.currentGameID +"&gametype="+UIManager.Instance.gameTimerIndex+ "&fromDate=" + fd + "&toDate=" + td + "&time=" + timeD + "&offset=" + currentOffset;
	  WWW url = new WWW(path);
	  //Activate the gameobject for this panel
	  gameObject.SetActive(true);
	  
	  StartCoroutine(LoadSummaryData(url));
}

	/// <summary>
	/// Waits for the summary request, then replaces the shared gameHistory list with summary
	/// entries. Each entry keeps timing, ticket state and commission. It sets the summary pager the
	/// same way as the other loaders and rebuilds the summary rows. A missing key or a wrongly
	/// typed number throws, leaving the blocker up.
	/// </summary>
	private IEnumerator LoadSummaryData(WWW url)
  {
	  
	  Debug.Log(url.url);
	  while (!url.isDone) yield return null;
	  data = jsonData(url);
	  
	  var jsonObject = JsonMapper.ToObject(data);
	  int tId = 0;
	  GameController.Instance.gameHistory.Clear();
	  totalCurrentEntry = 0;
	  var ticketInfo = jsonObject["data"];
	  int  totalEntrys = (int)jsonObject["totalCount"];
	  totalPages = 0;
	  Debug.Log (totalEntrys + " total entrys");
	  
	  
	  while (totalEntrys > 100) {
		  totalPages += 1;
		  totalEntrys -= 100;
	  }
	  if (totalEntrys > 0) {
		  totalPages += 1;
	  }
	  
	  for (int i = 0; i < ticketInfo.Count; i++)
	  {
		  
		  
		  int pCs = (int)ticketInfo[i]["playedChips"];
		  int wCs = (int)((double)ticketInfo[i]["winChips"]);
		  int gameId = (int)ticketInfo[i]["gameId"];
		  string deviceType = (string)ticketInfo[i]["deviceType"];
		  int timerType = (int)ticketInfo[i]["gameType"];
		  string gameName = (string)ticketInfo[i]["gameName"];
		  bool claimed;

		  bool canceled;
		  bool hasBonus;

		  	
		  // Only P and MP entries carry ticketId, claimed, cancelled and bonusSpin. All others get
		  // ticket 0, claimed true, cancelled false and bonus true.
		  if (deviceType == "P" || deviceType == "MP")
		  {
			  tId = (int)ticketInfo[i]["ticketId"];
			  claimed = (bool)ticketInfo[i]["claimed"];
			  canceled = (bool)ticketInfo[i]["cancelled"];
			  hasBonus = (bool)ticketInfo[i]["bonusSpin"];
		  }
		  else {
			  tId = 0;
			  hasBonus = true;
			  claimed = true;
			  canceled = false;
		  }
		  // LitJson's double cast needs this number to have been read as a double, for example 0.0
		  // rather than 0.
		  double comm = (double)ticketInfo[i]["galrilixPoints"];
		  string LN = ((string)ticketInfo[i]["luckyNo"]);
		  int PSV = (int)ticketInfo[i]["bonusSpinVal"];
		  string drawTime = (string)ticketInfo[i]["spinTime"];
		  string ticketTime = (string)ticketInfo[i]["ticketTime"];

		  int sPoint = (int)((double)ticketInfo[i]["startChips"]);
		  int ePoint = (int)((double)ticketInfo[i]["endChips"]);
		  List<Bets> betSingle = new List<Bets>();
		  List<Bets> betDouble = new List<Bets>();
		  List<Bets> betTriple = new List<Bets>();
		  string gameIdText = gameId.ToString();
		  switch (UIManager.Instance.gameType) {
			  default :
					betSingle.Sort(delegate(Bets x, Bets y)
					{
						return x.seatNo.CompareTo(y.seatNo);
					});
					betDouble.Sort(delegate(Bets x, Bets y)
					{
						return x.seatNo.CompareTo(y.seatNo);
					});
					betTriple.Sort(delegate(Bets x, Bets y)
					{
						return x.seatNo.CompareTo(y.seatNo);
					});
				  break;
			  case GameType.DC_AB1:
									//data sorting
					betSingle.Sort(delegate(Bets x, Bets y)
					{
						return x.seatNo.Substring (1,1).CompareTo(y.seatNo.Substring (1,1));
					});
					betDouble.Sort(delegate(Bets x, Bets y)
					{
						return x.seatNo.CompareTo(y.seatNo);
					});
					betTriple.Sort(delegate(Bets x, Bets y)
					{
						return x.seatNo.CompareTo(y.seatNo);
					});
				
				  break;
				  
			  }
			  // Summary entries carry no group bets.
			  List<GroupBets> gbets = new List<GroupBets>();
		  
		  GameHistory gh = new GameHistory(gameIdText, pCs, wCs,claimed,tId,betSingle, betDouble, betTriple, LN, PSV,drawTime,ticketTime,canceled,comm,gbets,hasBonus,sPoint,ePoint,deviceType,timerType,gameName);
		  GameController.Instance.gameHistory.Add(gh);
	  }
	  
	  // Same button rules as the history pager: zero or one entry disables both buttons.
	  if (GameController.Instance.gameHistory.Count > 1) {
		  if (currentpageNumber == 1 && totalPages > 1) {
			  summaryPageControl.decreaseBtn.interactable = false;
			  summaryPageControl.increaseBtn.interactable = true;
		  } else if (currentpageNumber == 1 && currentpageNumber == totalPages) {
			  summaryPageControl.decreaseBtn.interactable = false;
			  summaryPageControl.increaseBtn.interactable = false;
		  } else if (currentpageNumber == totalPages && currentpageNumber > 1) {
			  summaryPageControl.decreaseBtn.interactable = true;
			  summaryPageControl.increaseBtn.interactable = false;
		  } else {
			  summaryPageControl.decreaseBtn.interactable = true;
			  summaryPageControl.increaseBtn.interactable = true;
		  }
	  }else{
		  summaryPageControl.decreaseBtn.interactable = false;
		  summaryPageControl.increaseBtn.interactable = false;
		  
		  summaryPageControl.pageNumberTxt.text = "0";
	  }
	  summaryPageControl.pageNumberTxt.text = currentpageNumber.ToString();
	  
	  //Disabling blocker on summary panel
	  summaryPageControl.blocker.SetActive(false);
	  // Clears the old summary rows and draws the new ones from the shared list.
	  PrepareSummary();
  }

  #region Summary


  void PrepareSummary()
    {
        ClearGameHistory(summaryCont);
        PopulateSummary(GameController.Instance.gameHistory);
    }

    #endregion
    /// <summary>
    /// Draws one summary row per entry and sums totals over entries that are neither cancelled nor
    /// the one matching gameC.spinID. That matching entry still gets a row, but with no result text
    /// or picture. Winnings count only when positive. For example, (100, 0) and (50, 120) plus a
    /// cancelled (30, 0) give play 150, won 120 and end 30.
    /// </summary>
    void PopulateSummary(List<GameHistory> gameHistoryList)
    {
        int j = 0, end = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        Vector2 size = new Vector2(summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70);

        // The content height is 70 per row with no gap, while rows are placed at their own height
        // plus 10.
        summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, size.y * gameHistoryList.Count);
        summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        GameController gameC = GameController.Instance;
        foreach (GameHistory gameHis in gameHistoryList)
        {

            string resValue = string.Empty;
			Sprite imageSp = null;
			
			GameObject row;

			row = Instantiate(summaryPrefab);
			row.transform.SetParent(summaryCont.transform.GetChild(0).GetChild(0), false);

			if (gameHis.gameId == gameC.spinID)
			{
			}
			else
			{
				
				if (!gameHis.cancelled)
				{
					playTotal += gameHis.playedChips;
				}


				if (gameHis.winChips > 0 && !gameHis.cancelled)
				{
					wonTotal += gameHis.winChips;
				}

				if (!gameHis.cancelled)
				{
					end = gameHis.playedChips - gameHis.winChips;
					endPTotal = endPTotal + end;
				}

				// The result format is chosen from each entry's own gameName, not the panel's game
				// type. Text goes into resValue and pictures into imageSp. The 20- and 24-card
				// names share the 24-card decoder, and names not listed show luckyNo as text.
				switch (gameHis.gameName)
				{
					default:
						resValue = gameHis.luckyNo;
						break;
					case "ANDHAR BAHAR TIMER":
					case "ANDHAR BAHAR MOBILE TIMER":
                        imageSp = ABC_CResultProcess(gameHis.luckyNo);
                        break;
                    case "ANDAR BAHAR CLASSIC TIMER":
                    case "ANDAR BAHAR CLASSIC MOBILE TIMER":
                        imageSp = ABC_CResultProcess(gameHis.luckyNo);
                        break;
                    case "JEETO JOKER TIMER":
                        case "JEETO JOKER MOBILE TIMER":
							imageSp = JJResultProcess (gameHis.luckyNo,GameType.JJ1);
					break;
				case "16 CARDS TIMER":
				case "16 CARDS MOBILE TIMER":
					imageSp = JJResultProcess (gameHis.luckyNo,GameType.SC1);
					break;
				case "24 CARDS TIMER":
				case "24 CARDS MOBILE TIMER":
					imageSp = ResultProcess24C (gameHis.luckyNo);
					break;
				case "20 CARDS TIMER":
				case "20 CARDS MOBILE TIMER":
					imageSp = ResultProcess24C (gameHis.luckyNo);
					break;
				case "52 CARDS TIMER" :
				case "52 CARDS MOBILE TIMER" :
					imageSp = ResultProcess52C(gameHis.luckyNo);
					break;
				case "RASHI TIMER" :
				case "RASHI MOBILE TIMER" :
					imageSp = resultImagesRashi[int.Parse(gameHis.luckyNo)-1];
					break;
				case "JHANDI MUNDA TIMER" :
				case "JHANDI MUNDA MOBILE TIMER" :
					// No single picture: each digit of the result gets its own, handed on below.
					imageSp = null;
					break;
				}

			}
			// Jhandi Munda rows also get resultImagesJM so GameSummaryItem can draw per-digit
			// pictures. Every other row gets null for that argument.
			switch (gameHis.gameName) {
				default :
					row.GetComponent<GameSummaryItem> ().UpdateData (gameHis, resValue, imageSp, null);
					break;
				case "JHANDI MUNDA TIMER":
				case "JHANDI MUNDA MOBILE TIMER" :
					row.GetComponent<GameSummaryItem> ().UpdateData (gameHis, resValue, imageSp, resultImagesJM);
					break;
			}
			
			// Entries that are not P or MP all have ticket 0, so their rows share the name "0GS".
			row.name = gameHis.ticketId + "GS";
			row.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
			row.transform.localPosition = new Vector3(0, -(j * row.GetComponent<RectTransform>().sizeDelta.y + j * 10), 0);
			j++;
        }
        // summCommTotalTxt is not written here; only these three totals are shown.
        summPlayTotalT.text = playTotal.ToString();
        summWonTotalT.text = wonTotal.ToString();
        summEndPTotalT.text = endPTotal.ToString();
        summaryLoadingPanel.SetActive(false);
    }
#endregion Summary
}
