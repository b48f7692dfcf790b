/*
 * Builds the lobby's two info dialogs on the canvas, both hidden, stores them on UIManager, then
 * adds the claim-by-ticket popup and a header button that shows it. Printer and Normal each lay
 * out a row of tab buttons and one hidden child per tab, and fill their component's fields with
 * the lists, page controls, calendars, loading panels, row prefabs and sprite sets made by the
 * helpers at the end, so both dialogs share one child layout. Several helpers fix a child order,
 * so new children belong after the existing ones. The normal dialog wires fewer listeners here and
 * has no unclaimed tab.
 */
using Aptitude;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // The two info dialogs (InfoPanel: printer play, InfoPanelNormal: normal play), their row
    // prefabs, the claim-by-ticket-id popup and the header button that opens it.
    // Tab buttons sit right under each dialog, so "InfoPanel/HistoryBtn" names one of them.
    public static class InfoDialogs
    {
        /// <summary>
        /// Needs ui.header to exist already, since the claim button is placed in it; both dialogs
        /// are stored on ui before the popup is built.
        /// </summary>
        public static void Build(GameObject canvas, UIManager ui)
        {
            ui.printTicket = true;   // the kiosk has its printer on
            ui.infoPanel = Printer(canvas);
            ui.infoPanelNormal = Normal(canvas);

            // The popup starts hidden; in this method only the header button below shows it and
            // only its own close button hides it.
            var claim = Ui.Add<ClaimPopUp>(canvas, "ClaimPopUp", false);
            Ui.Text(claim.gameObject, "ClaimTitle", "CLAIM TICKET");
            claim.ticketID = Ui.Input(claim.gameObject, "TicketIdInput");
            // The claim button is only stored here; its click is not wired in this method.
            claim.claimBtn = Ui.Button(claim.gameObject, "ClaimTicketOkBtn", "CLAIM");
            Ui.Button(claim.gameObject, "ClaimCloseBtn", "CLOSE").onClick.AddListener(() => claim.gameObject.SetActive(false));
            Ui.Button(ui.header.gameObject, "ClaimTicketBtn", "CLAIM").onClick.AddListener(() => claim.gameObject.SetActive(true));
        }

        // ---------- InfoPanel (printer play) ----------

        static InfoPanel Printer(GameObject canvas)
        {
            // Created hidden, as is every tab panel below; the false argument gives the inactive
            // start.
            var p = Ui.Add<InfoPanel>(canvas, "InfoPanel", false);
            var go = p.gameObject;
            Ui.Text(go, "InfoTitle", "INFO");
            p.rulesBtn = Ui.Button(go, "RulesBtn", "RULES");
            p.payBtn = Ui.Button(go, "PayBtn", "PAY SLIP");
            p.historyBtn = Ui.Button(go, "HistoryBtn", "HISTORY");
            p.unclaimedBtn = Ui.Button(go, "UnclaimedBtn", "UNCLAIMED");
            p.ResultBtn = Ui.Button(go, "ResultBtn", "RESULTS");
            p.summaryBtn = Ui.Button(go, "SummaryBtn", "SUMMARY");
            p.ReportBtn = Ui.Button(go, "ReportBtn", "REPORT");
            p.closeBtn = Ui.Button(go, "CloseBtn", "CLOSE");
            // CloseBtn is the only tab button that gets a listener here; the other seven are just
            // stored on the panel.
            p.closeBtn.onClick.AddListener(p.OnCloseInfoDialog);
            p.TabPressedSprite = Ui.Sprite("TabPressed");
            p.TabNormalSprite = Ui.Sprite("TabNormal");
            p.infoTextMsg = Ui.Text(go, "InfoMsg");

            p.rulesTab = Ui.Child(go, "RulesTab", false);
            p.rulesImg = Ui.Image(p.rulesTab, "RulesImg");

            p.payCheckTab = Ui.Child(go, "PayCheckTab", false);
            // Cont returns the scroll list root, not its Content object, so each of the three pay
            // slip fields holds a root with the viewport and content beneath it.
            p.singlePaySlipCont = Cont(p.payCheckTab, "SinglePaySlip");
            p.doublePaySlipCont = Cont(p.payCheckTab, "DoublePaySlip");
            p.triplePaySlipCont = Cont(p.payCheckTab, "TriplePaySlip");

            // history
            var h = p.historyTab = Ui.Child(go, "HistoryTab", false);
            // From and to dates of the history query, each a calendar with its own hidden picker.
            p.gameHistory0 = Calendar(h, "HistoryFrom");
            p.gameHistory1 = Calendar(h, "HistoryTo");
            p.historyViewButton = Ui.Button(h, "ViewBtn", "VIEW");
            // The same handler serves this tab and the results tab: true is passed here, false
            // from ResultTab's view button.
            p.historyViewButton.onClick.AddListener(() => p.viewResultPressed(true));
            p.claimPrintT = Ui.Toggle(h, "ClaimPrintToggle", "PRINT CLAIM");
            // The new value is dropped and ClaimPrint is called without it on every change; the
            // same holds for the two toggles below.
            p.claimPrintT.onValueChanged.AddListener(v => p.ClaimPrint());
            p.cancelPrintT = Ui.Toggle(h, "CancelPrintToggle", "PRINT CANCEL");
            p.cancelPrintT.onValueChanged.AddListener(v => p.CancelPrint());
            p.allHistory = Ui.Toggle(h, "AllHistoryToggle", "ALL");
            p.allHistory.onValueChanged.AddListener(v => p.AllHistory());
            // One space-separated header string; the per-column texts come from the row prefab
            // that TicketRow builds.
            Ui.Text(h, "Columns", "TICKET GAME DRAW-TIME TICKET-TIME START PLAY WON END NET COMM RESULT STATUS");
            p.gameHistoryCont = Cont(h, "HistoryList");
            p.historyPageControl = Pages(h, "HistoryPages");
            Ui.Text(h, "TotalsLabel", "PLAY / WON / END / COMM:");
            p.playTotalT = Ui.Text(h, "PlayTotal");
            p.wonTotalT = Ui.Text(h, "WonTotal");
            p.endPTotalT = Ui.Text(h, "EndTotal");
            p.commTotalTxt = Ui.Text(h, "CommTotal");
            // The claim, claim all, cancel, details and reprint buttons here call the same five
            // InfoPanel methods as their counterparts on the unclaimed tab.
            p.claimButtonGH = Ui.Button(h, "ClaimBtn", "CLAIM");
            p.claimButtonGH.onClick.AddListener(p.ClaimTicket);
            p.allClaimButtonGH = Ui.Button(h, "ClaimAllBtn", "CLAIM ALL");
            p.allClaimButtonGH.onClick.AddListener(p.AllClaimTicket);
            p.cancelButtonGH = Ui.Button(h, "CancelBtn", "CANCEL");
            p.cancelButtonGH.onClick.AddListener(p.DeleteTicket);
            p.detailsButtonGH = Ui.Button(h, "DetailsBtn", "DETAILS");
            p.detailsButtonGH.onClick.AddListener(p.DetailsPressed);
            // The reprint button is not kept in a field, so it is reached only through its
            // listener or by its name.
            Ui.Button(h, "ReprintBtn", "REPRINT").onClick.AddListener(p.PrintTicket);
            p.gameHistoryLoadingPanel = Loading(h);
            // The bet details panel sits on the dialog itself, beside the tabs rather than inside
            // HistoryTab; the out argument receives its scroll list.
            p.betDetailsTab = Details(go, "BetDetailsTab", out p.betDetailsConstant);

            // unclaimed
            var u = p.unclaimTab = Ui.Child(go, "UnclaimTab", false);
            p.unclaimed0 = Calendar(u, "UnclaimedFrom");
            p.unclaimed1 = Calendar(u, "UnclaimedTo");
            p.unclaimedViewButton = Ui.Button(u, "ViewBtn", "VIEW");
            // Unlike the history tab, the unclaimed view button calls its own method rather than
            // viewResultPressed.
            p.unclaimedViewButton.onClick.AddListener(p.ViewUnclaimTicketPressed);
            // These mirror the history tab's toggles, which hold the print choices.
            p.unclaimClaimPrintT = Ui.Toggle(u, "ClaimPrintToggle", "PRINT CLAIM");
            // Setting claimPrintT.isOn to a new value raises that toggle's onValueChanged, so
            // ClaimPrint runs through the history toggle; the copying goes one way only, from
            // these toggles to the history ones.
            p.unclaimClaimPrintT.onValueChanged.AddListener(v => p.claimPrintT.isOn = v);
            p.unclaimCancelPrintT = Ui.Toggle(u, "CancelPrintToggle", "PRINT CANCEL");
            p.unclaimCancelPrintT.onValueChanged.AddListener(v => p.cancelPrintT.isOn = v);
            // This ALL toggle gets no listener here, unlike allHistory on the history tab.
            p.unclaimAllHistory = Ui.Toggle(u, "AllHistoryToggle", "ALL");
            Ui.Text(u, "Columns", "TICKET GAME DRAW-TIME TICKET-TIME START PLAY WON END NET COMM RESULT STATUS");
            p.unclaimedCont = Cont(u, "UnclaimedList");
            p.unclaimedPageControl = Pages(u, "UnclaimedPages");
            p.claimButton_UC_GH = Ui.Button(u, "ClaimBtn", "CLAIM");
            p.claimButton_UC_GH.onClick.AddListener(p.ClaimTicket);
            p.allClaimButton_UC_GH = Ui.Button(u, "ClaimAllBtn", "CLAIM ALL");
            p.allClaimButton_UC_GH.onClick.AddListener(p.AllClaimTicket);
            p.cancelButton_UC_GH = Ui.Button(u, "CancelBtn", "CANCEL");
            p.cancelButton_UC_GH.onClick.AddListener(p.DeleteTicket);
            p.detailsButton_UC_GH = Ui.Button(u, "DetailsBtn", "DETAILS");
            p.detailsButton_UC_GH.onClick.AddListener(p.DetailsPressed);
            Ui.Button(u, "ReprintBtn", "REPRINT").onClick.AddListener(p.PrintTicket);
            p.unclaimedLoadingPanel = Loading(u);
            // A second, separate details panel and list, named apart from the history one so both
            // can sit on the dialog at once.
            p.betDetailsUNTab = Details(go, "BetDetailsUNTab", out p.betDetailsUNConstant);

            // results
            var r = p.ResultTab = Ui.Child(go, "ResultTab", false);
            // Results take one date rather than a from and to range.
            p.resultCalendar = Calendar(r, "ResultDate");
            p.resultViewButton = Ui.Button(r, "ViewBtn", "VIEW");
            p.resultViewButton.onClick.AddListener(() => p.viewResultPressed(false));
            Ui.Text(r, "Columns", "DRAW-TIME RESULT");
            p.resultCont = Cont(r, "ResultList");
            p.resultPageControl = Pages(r, "ResultPages");
            p.resultLoadingPanel = Loading(r);

            // summary
            var s = p.summaryTab = Ui.Child(go, "SummaryTab", false);
            // The summary tab has no calendar or view button here; only its list, pages, totals
            // and loading panel are built.
            Ui.Text(s, "Columns", "GAME GAME-ID TICKET DRAW-TIME PLAY WON END RESULT");
            p.summaryCont = Cont(s, "SummaryList");
            p.summaryPageControl = Pages(s, "SummaryPages");
            Ui.Text(s, "TotalsLabel", "PLAY / WON / END / COMM:");
            p.summPlayTotalT = Ui.Text(s, "PlayTotal");
            p.summWonTotalT = Ui.Text(s, "WonTotal");
            p.summEndPTotalT = Ui.Text(s, "EndTotal");
            p.summCommTotalTxt = Ui.Text(s, "CommTotal");
            p.summaryLoadingPanel = Loading(s);

            // ReportTab returns the GameObject, not the Report component, so reportTab holds the
            // tab root.
            p.reportTab = ReportTab<Report>(go);

            // The row prefabs are built once and stored on the panel; this dialog gets TicketRow,
            // while the normal dialog gets HistoryRow.
            p.gameHistoryPrefab = TicketRow();
            p.resultPrefab = ResultRow();
            p.paySlipSlotPrefab = PaySlipSlot();
            p.BetDetailsItem = BetDetailsRow();
            p.summaryPrefab = SummaryRow();
            // Sprite sets loaded by prefix with fixed counts (10, 52, 52, 52, 12, 6); Normal makes
            // the same calls, so a changed count belongs in both.
            p.powerValSprites = Ui.Sprites("PowerVal", 10);
            p.resultImages = Ui.Sprites("Result", 52);
            p.resultImagesFC = Ui.Sprites("ResultFC", 52);
            p.resultImagesAB = Ui.Sprites("ResultAB", 52);
            p.resultImagesRashi = Ui.Sprites("Rashi", 12);
            p.resultImagesJM = Ui.Sprites("JM", 6);
            return p;
        }

        // ---------- InfoPanelNormal (normal play) ----------

        static InfoPanelNormal Normal(GameObject canvas)
        {
            // Built like Printer but without the unclaimed tab, the info message, the print
            // toggles and the history calendars.
            var p = Ui.Add<InfoPanelNormal>(canvas, "InfoPanelNormal", false);
            var go = p.gameObject;
            Ui.Text(go, "InfoTitle", "INFO");
            p.rulesBtn = Ui.Button(go, "RulesBtn", "RULES");
            var pay = Ui.Button(go, "PayBtn", "PAY SLIP");
            // The pay slip button is the only tab button here that gets a listener, and the only
            // one not stored in a field.
            pay.onClick.AddListener(p.OnPayCheckPressed);
            p.historyBtn = Ui.Button(go, "HistoryBtn", "HISTORY");
            p.resultBtn = Ui.Button(go, "ResultBtn", "RESULTS");
            p.summaryBtn = Ui.Button(go, "SummaryBtn", "SUMMARY");
            p.reportBtn = Ui.Button(go, "ReportBtn", "REPORT");
            // Unlike InfoPanel, CloseBtn is only stored; no listener is added to it here.
            p.closeBtn = Ui.Button(go, "CloseBtn", "CLOSE");
            p.pressedSprite = Ui.Sprite("TabPressed");
            p.normalSprite = Ui.Sprite("TabNormal");

            p.rulesTab = Ui.Child(go, "RulesTab", false);
            p.rulesImg = Ui.Image(p.rulesTab, "RulesImg");

            p.payCheckTab = Ui.Child(go, "PayCheckTab", false);
            p.singlePaySlipCont = Cont(p.payCheckTab, "SinglePaySlip");
            p.doublePaySlipCont = Cont(p.payCheckTab, "DoublePaySlip");
            p.triplePaySlipCont = Cont(p.payCheckTab, "TriplePaySlip");

            var h = p.historyTab = Ui.Child(go, "HistoryTab", false);
            // Eight columns and no date range: this history tab gets no calendars or view button.
            Ui.Text(h, "Columns", "NO GAME START PLAY WON END NET RESULT");
            p.gameHistoryCont = Cont(h, "HistoryList");
            p.historyPageControl = Pages(h, "HistoryPages");
            Ui.Text(h, "TotalsLabel", "PLAY / WON / END:");
            p.playTotalT = Ui.Text(h, "PlayTotal");
            p.wonTotalT = Ui.Text(h, "WonTotal");
            p.endPTotalT = Ui.Text(h, "EndTotal");
            // The details button is stored without a listener, as is resultViewBtn below.
            p.detailsBtn = Ui.Button(h, "DetailsBtn", "DETAILS");
            p.gameHistoryloadingPanel = Loading(h);
            p.betDetailsTab = Details(go, "BetDetailsTab", out p.betDetailsConstant);

            var r = p.resultTab = Ui.Child(go, "ResultTab", false);
            p.resultCalendar = Calendar(r, "ResultDate");
            p.resultViewBtn = Ui.Button(r, "ViewBtn", "VIEW");
            Ui.Text(r, "Columns", "DRAW-TIME RESULT");
            p.resultCont = Cont(r, "ResultList");
            p.resultPageControl = Pages(r, "ResultPages");
            p.resultLoadingPanel = Loading(r);

            var s = p.summaryTab = Ui.Child(go, "SummaryTab", false);
            Ui.Text(s, "Columns", "GAME GAME-ID TICKET DRAW-TIME PLAY WON END RESULT");
            p.summaryCont = Cont(s, "SummaryList");
            p.summaryPageControl = Pages(s, "SummaryPages");
            // The summary totals keep a COMM column though this dialog's history totals have none.
            Ui.Text(s, "TotalsLabel", "PLAY / WON / END / COMM:");
            p.summPlayTotalT = Ui.Text(s, "PlayTotal");
            p.summWonTotalT = Ui.Text(s, "WonTotal");
            p.summEndPTotalT = Ui.Text(s, "EndTotal");
            p.summCommTotalTxt = Ui.Text(s, "CommTotal");
            p.summaryLoadingPanel = Loading(s);

            // ReportNormal meets the Report constraint of ReportTab, so both dialogs share one
            // report layout.
            p.reportPanel = ReportTab<ReportNormal>(go);

            // HistoryRow, not TicketRow: the rows of this dialog carry a HistoryItem with its
            // fields assigned.
            p.gameHistoryPrefab = HistoryRow();
            p.resultPrefab = ResultRow();
            p.paySlipSlotPrefab = PaySlipSlot();
            p.BetDetailsItem = BetDetailsRow();
            p.summaryPrefab = SummaryRow();
            p.powerValSprites = Ui.Sprites("PowerVal", 10);
            p.resultImages = Ui.Sprites("Result", 52);
            p.resultImagesFC = Ui.Sprites("ResultFC", 52);
            p.resultImagesAB = Ui.Sprites("ResultAB", 52);
            p.resultImagesRashi = Ui.Sprites("Rashi", 12);
            p.resultImagesJM = Ui.Sprites("JM", 6);
            return p;
        }

        // ---------- parts ----------

        // A scroll list: the rows go under child 0 (viewport) / child 0 (content).
        static GameObject Cont(GameObject parent, string name)
        {
            var c = Ui.Child(parent, name);
            // Content is two levels down, Viewport then Content, 1100 wide to match the ticket,
            // history, result and summary rows; its height starts at 0.
            var content = Ui.Child(Ui.Child(c, "Viewport"), "Content");
            ((RectTransform)content.transform).sizeDelta = new Vector2(1100, 0);
            // The caller gets the list root, so code that adds rows goes through child 0 and its
            // child 0 to reach Content.
            return c;
        }

        /// <summary>
        /// Previous and next buttons around a page text that starts at 0, plus a hidden Blocker
        /// child.
        /// </summary>
        static PageControl Pages(GameObject parent, string name)
        {
            var pc = Ui.Add<PageControl>(parent, name);
            pc.decreaseBtn = Ui.Button(pc.gameObject, "PrevPageBtn", "<");
            pc.pageNumberTxt = Ui.Text(pc.gameObject, "PageTxt", "0");
            pc.increaseBtn = Ui.Button(pc.gameObject, "NextPageBtn", ">");
            pc.blocker = Ui.Child(pc.gameObject, "Blocker", false);
            return pc;
        }

        // A calendar: child 0 is its picker (previous / next day), opened by clicking the calendar.
        static CalendarController Calendar(GameObject parent, string name)
        {
            var cal = Ui.Add<CalendarController>(parent, name);
            var picker = Ui.Child(cal.gameObject, "Picker", false);
            Ui.Button(picker, "PrevDayBtn", "<").onClick.AddListener(cal.PreviousDay);
            Ui.Button(picker, "NextDayBtn", ">").onClick.AddListener(cal.NextDay);
            cal.dateTxt = Ui.Text(cal.gameObject, "DateTxt");
            // A Button on the calendar itself makes a click anywhere on it call OpenPicker; the
            // picker child starts hidden.
            var open = cal.gameObject.AddComponent<Button>();
            open.onClick.AddListener(cal.OpenPicker);
            // Reset is called last, after dateTxt and the picker buttons are in place.
            cal.Reset();
            return cal;
        }

        /// <summary>
        /// Creates a hidden LoadingPanel child with a fixed text; the caller keeps the returned
        /// reference.
        /// </summary>
        static GameObject Loading(GameObject parent)
        {
            var l = Ui.Child(parent, "LoadingPanel", false);
            Ui.Text(l, "LoadingTxt", "LOADING...");
            return l;
        }

        /// <summary>
        /// The close button's closure hides only this panel; list receives the scroll root from
        /// Cont, which is 1100 wide though the bet details rows are 600 wide.
        /// </summary>
        static GameObject Details(GameObject dialog, string name, out GameObject list)
        {
            var d = Ui.Child(dialog, name, false);
            Ui.Text(d, "Columns", "BET CHIPS PRIZE");
            list = Cont(d, "DetailsList");
            Ui.Button(d, "DetailsCloseBtn", "CLOSE").onClick.AddListener(() => d.SetActive(false));
            return d;
        }

        /// <summary>
        /// The constraint lets both Report and ReportNormal be built by one method; calendars, the
        /// view listener, totals and the loading panel are set on the component, and the tab root
        /// is returned.
        /// </summary>
        static GameObject ReportTab<T>(GameObject dialog) where T : Report
        {
            var rep = Ui.Add<T>(dialog, "ReportTab", false);
            var go = rep.gameObject;
            rep.gameHistory0 = Calendar(go, "ReportFrom");
            rep.gameHistory1 = Calendar(go, "ReportTo");
            Ui.Button(go, "ViewBtn", "VIEW").onClick.AddListener(rep.OnReportPressed);
            Ui.Text(go, "TotalsLabel", "PLAY / WON / END / COMM:");
            rep.playTxt = Ui.Text(go, "PlayTotal");
            rep.wonTxt = Ui.Text(go, "WonTotal");
            rep.endTxt = Ui.Text(go, "EndTotal");
            rep.commTxt = Ui.Text(go, "CommTotal");
            rep.loadingPanel = Loading(go);
            return go;
        }

        // A result text as the panels use it: child 0 image, child 1 text, child 2 a set of images.
        static Text ResultText(GameObject row, string name)
        {
            // The order of the three Ui calls below sets those child indices, so inserting a call
            // ahead of them shifts them; the set always holds three images.
            var t = Ui.Text(row, name);
            Ui.Image(t.gameObject, "ResultImg");
            Ui.Text(t.gameObject, "ResultExtra");
            var set = Ui.Child(t.gameObject, "ResultImgs");
            for (int i = 0; i < 3; i++) Ui.Image(set, "ResultImg" + i);
            return t;
        }

        // InfoPanel's history / unclaimed row; named "<ticketId>H" when placed.
        static GameObject TicketRow()
        {
            // No GameHistoryItem field is assigned here; the row carries ten plain texts, a result
            // text and ClaimTxt, each identified only by its name.
            return Host.Prefab("TicketRow", go =>
            {
                go.AddComponent<GameHistoryItem>();
                ((RectTransform)go.transform).sizeDelta = new Vector2(1100, 60);
                foreach (var n in new[] { "TicketID", "GameIdTxt", "DrawTimeTxt", "TicketTimeTxt", "startPTxt", "BetTxt", "WonTxt", "endPTxt", "EndPTxt", "CommTxt" })
                    Ui.Text(go, n);
                ResultText(go, "ResultTxt");
                Ui.Text(go, "ClaimTxt");
            });
        }

        // InfoPanelNormal's history row; named "<index>H" when placed.
        static GameObject HistoryRow()
        {
            return Host.Prefab("HistoryRow", go =>
            {
                // Here the HistoryItem fields point at the texts; NetTxt is stored in endPTxt and
                // EndTxt in endCTxt.
                var h = go.AddComponent<HistoryItem>();
                ((RectTransform)go.transform).sizeDelta = new Vector2(1100, 50);
                h.sNoTxt = Ui.Text(go, "SNoTxt");
                h.gameIDTxt = Ui.Text(go, "GameIdTxt");
                h.startCTxt = Ui.Text(go, "StartTxt");
                h.playTxt = Ui.Text(go, "PlayTxt");
                h.winTxt = Ui.Text(go, "WinTxt");
                h.endCTxt = Ui.Text(go, "EndTxt");
                h.endPTxt = Ui.Text(go, "NetTxt");
                h.resultTxt = ResultText(go, "ResultTxt");
            });
        }

        /// <summary>
        /// A result row has no component of its own: a Time text, a Bonus image and a ResultText
        /// named Result.
        /// </summary>
        static GameObject ResultRow()
        {
            return Host.Prefab("ResultRow", go =>
            {
                ((RectTransform)go.transform).sizeDelta = new Vector2(1100, 60);
                Ui.Text(go, "Time");
                Ui.Image(go, "Bonus");
                ResultText(go, "Result");
            });
        }

        /// <summary>
        /// A small 89 by 69 slot with number, bet and prize texts.
        /// </summary>
        static GameObject PaySlipSlot()
        {
            return Host.Prefab("PaySlipSlot", go =>
            {
                ((RectTransform)go.transform).sizeDelta = new Vector2(89, 69);
                Ui.Text(go, "NumberTxt");
                Ui.Text(go, "BetTxt");
                Ui.Text(go, "PrizeTxt");
            });
        }

        static GameObject BetDetailsRow()
        {
            return Host.Prefab("BetDetailsRow", go =>
            {
                ((RectTransform)go.transform).sizeDelta = new Vector2(600, 60);
                var bet = Ui.Text(go, "BetTxt");
                // The bet image sits under the bet text and starts hidden.
                Ui.Image(bet.gameObject, "BetImg", false);
                Ui.Text(go, "ChipsTxt");
                Ui.Text(go, "PrizeTxt");
            });
        }

        static GameObject SummaryRow()
        {
            return Host.Prefab("SummaryRow", go =>
            {
                ((RectTransform)go.transform).sizeDelta = new Vector2(1100, 60);
                var s = go.AddComponent<GameSummaryItem>();
                s.gameNameTxt = Ui.Text(go, "GameNameTxt");
                s.gameIdTxt = Ui.Text(go, "GameIdTxt");
                s.ticketIdTxt = Ui.Text(go, "TicketIdTxt");
                s.drawTimeTxt = Ui.Text(go, "DrawTimeTxt");
                s.playTxt = Ui.Text(go, "PlayTxt");
                s.winTxt = Ui.Text(go, "WinTxt");
                s.endTxt = Ui.Text(go, "EndTxt");
                s.resultTxt = Ui.Text(go, "ResultTxt");
                s.resultImg = Ui.Image(go, "ResultImg", false);
                var set = Ui.Child(go, "ResultImgs");
                s.resultImages = new Image[3];
                // Unlike ResultText, the summary row's result image and its three set images start
                // hidden and are kept on GameSummaryItem.
                for (int i = 0; i < 3; i++) s.resultImages[i] = Ui.Image(set, "ResultImg" + i, false);
            });
        }
    }
}
