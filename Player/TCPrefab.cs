/*
 * Builds the Triple Chance game prefab and registers it under bundle "tc1", asset "GameTC". The
 * registered builder puts a Game on the root and fills its fields, using shared GameParts helpers
 * for audio, header, win dialog and controls. Local helpers make the three digit wheels,
 * highlight, score card, chip rack, bet grids and popups. Cells and Groups are reused by the
 * single, double and triple grids to make numbered seats and row and column buttons.
 */
using System.Collections.Generic;
using AssetBundles;
using TC1;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // The Triple Chance prefab (tc1/GameTC): header, wheels, highlight, score card, win dialog, chips,
    // controls and the grids. Seats are named as NumberUpdate names them: SingleGrid/0..9,
    // DoubleGrid/Cells/00..99, TripleGrid/Panels/Panel<t>/InnerFrame/<t>00..<t>99; group buttons
    // DoubleGrid/RowBtns/<n>, DoubleGrid/ColBtns/<n>, TripleGrid/Panels/Panel<t>/RowBtns/<n>, .../ColBtns/<n>;
    // tabs TripleGrid/Tabs/Tab<t>.
    public static class TCPrefab
    {
        /// <summary>
        /// Eight chip values, in rack order.
        /// </summary>
        static readonly int[] chips = { 1, 5, 10, 50, 100, 500, 1000, 5000 };

        public static void Register()
        {
            AssetBundleManager.Register("tc1", "GameTC", Host.Prefab("GameTC", root =>
            {
                var game = root.AddComponent<Game>();
                // The game's result time is set here to 3.
                game.resultSeconds = 3f;
                game.audioManager = GameParts.Audio(root);
                GameParts.Header(root, game);
                Wheels(root, game);
                game.highlight = Highlight(root);
                game.scoreCard = ScoreCard(root);
                // The shared win dialog, called with true.
                game.winDialog = GameParts.WinDialog(root, true);
                Chips(root, game);
                GameParts.Controls(root, game);
                // The three grids come after the controls, so they follow them among the root's
                // children.
                SingleGrid(root);
                DoubleGrid(root);
                TripleGrid(root, game);
                Popups(root, game);
            }));
        }

        // Wheel (Wheel) > Wheel1..Wheel3 (Wheel_TC: hundreds, tens, units), CenterWheel (InnerWheel,
        // its clip ends in OnXAnimComplete) > Glow, Result, PowerSpinImg, CoinPS.
        static void Wheels(GameObject root, Game game)
        {
            var w = Ui.Add<Wheel>(root, "Wheel");
            game.wheel = w;
            game.wheels = new Wheel_TC[3];
            for (int i = 0; i < 3; i++)
            {
                var d = Ui.Image(w.gameObject, "Wheel" + (i + 1)).gameObject.AddComponent<Wheel_TC>();
                d.prize = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
                d.gameItemNumber = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
                d.animationCurves = new List<AnimationCurve> { new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 0.9f), new Keyframe(1, 1)) };
                // Only the middle wheel (i = 1) turns clockwise. The random times rise from 3 to
                // 5, so the wheels finish one after another.
                d.clockwise = i == 1;
                d.randomTime = 3 + i;
                d.swNum = 1;
                game.wheels[i] = d;
            }
            w.centerWheel = Ui.Image(w.gameObject, "CenterWheel").gameObject;
            var anim = w.centerWheel.AddComponent<Animator>();
            // The center wheel's animator gets two clips: the idle clip with 1 and no callback,
            // then the center clip with 2 and OnXAnimComplete.
            anim.AddClip(game.centerWheelIdleClip, 1f, null);
            anim.AddClip(game.centerWheelClip, 2f, "OnXAnimComplete");
            w.centerWheel.AddComponent<InnerWheel>();
            Ui.Image(w.centerWheel, "Glow");
            Ui.Text(w.gameObject, "ResultLbl", "RESULT");
            game.Result = Ui.Text(w.gameObject, "Result");
            w.powerSpinImg = Ui.Image(w.gameObject, "PowerSpinImg", false);
            w.powerValSprite = Ui.Sprites("powerSpin", 5);
            // Unlike Spin the Wheel, the coin particles are a child made in place here.
            w.coinPS = Ui.Add<ParticleSystem>(w.gameObject, "CoinPS");
        }

        // Rings Outer/Mid/Inner (child 0: the number), Frame (animator), Sparkle, HighLightBG.
        static Highlight Highlight(GameObject root)
        {
            var h = Ui.Add<Highlight>(root, "Highlight");
            h.outerHighlight = GameParts.Ring(h.gameObject, "OuterHighlight");
            h.midHighlight = GameParts.Ring(h.gameObject, "MidHighlight");
            h.innerHighlight = GameParts.Ring(h.gameObject, "InnerHighlight");
            h.frame = Ui.Image(h.gameObject, "Frame").gameObject;
            h.frame.AddComponent<Animator>();
            h.frameImage = Ui.Sprite("wheelFrame");
            h.sparkle = Ui.Image(h.gameObject, "Sparkle").gameObject;
            h.HighLightBG = Ui.Image(h.gameObject, "HighLightBG", false).gameObject;
            return h;
        }

        // History/Row0..Row9 (Triple, Double, Single) and DrawTimePanel/Time0..Time9, newest first.
        static ScoreCard_TC ScoreCard(GameObject root)
        {
            var card = Ui.Add<ScoreCard_TC>(root, "ScoreCard");
            Ui.Text(card.gameObject, "Title", "LAST RESULTS");
            var rows = Ui.Child(card.gameObject, "History");
            card.drawTimePanel = Ui.Child(card.gameObject, "DrawTimePanel");
            card.gamehistoryObjs = new Transform[10];
            card.drawTimeTxt = new Text[10];
            for (int i = 0; i < 10; i++)
            {
                var row = Ui.Child(rows, "Row" + i);
                Ui.Text(row, "Triple");
                Ui.Text(row, "Double");
                Ui.Text(row, "Single");
                card.gamehistoryObjs[i] = row.transform;
                card.drawTimeTxt[i] = Ui.Text(card.drawTimePanel, "Time" + i);
            }
            return card;
        }

        // Chips/Chip<value> (BetChip_TC wires its own button), child 0 spins while selected.
        static void Chips(GameObject root, Game game)
        {
            var c = Ui.Add<BetChipController_TC>(root, "Chips");
            c.chipHighlight = Ui.Image(c.gameObject, "ChipHighlight").transform;
            c.showHighlight = true;
            c.betChips = new BetChip_TC[chips.Length];
            for (int i = 0; i < chips.Length; i++)
            {
                // The chip is a button named from its value, with its spin image added before its
                // text label.
                var b = Ui.Button(c.gameObject, "Chip" + chips[i]);
                Ui.Image(b.gameObject, "Spin");
                Ui.Text(b.gameObject, "Text", chips[i].ToString());
                var chip = b.gameObject.AddComponent<BetChip_TC>();
                chip.chipValue = chips[i];
                c.betChips[i] = chip;
            }
            c.curSelectedChip = 10;
            game.betChipsController = c;
        }

        // count cells numbered from start, named and labelled as NumberUpdate names them.
        static void Cells(GameObject parent, int start, int digits, int count)
        {
            // NumberUpdate sits on the cells' parent, such as InnerFrame, not on each cell.
            var n = parent.AddComponent<NumberUpdate>();
            n.StartNumber = start;
            // For 3 digits the prefixes are "00", plus a second "0" only when start is below 100.
            // Panel 0 gets "00" and "0"; panel 4 (start 400) gets "00" and "". Two digits give
            // "0", one digit gives "".
            n.attachNumber = digits == 3 ? "00" : digits == 2 ? "0" : "";
            n.attachNumber2 = digits == 3 && start < 100 ? "0" : "";
            for (int i = start; i < start + count; i++)
            {
                // Zero-padded to the digit count: 7 with 3 digits gives "007", 5 with 2 digits
                // gives "05". Panel 4 makes "400" to "499".
                string seat = i.ToString("D" + digits);
                var cell = Ui.Image(parent, seat);
                Ui.Text(cell.gameObject, "Text", seat);
                // Each cell's ButtonTC is given that cell's "Bet" text.
                cell.gameObject.AddComponent<ButtonTC>().betTxt = Ui.Text(cell.gameObject, "Bet");
            }
        }

        static void Groups(GameObject parent, GroupBtnScript.Section section, int tab)
        {
            // Makes "RowBtns" then "ColBtns" under the parent. Each holds buttons "0" to "9" whose
            // GroupBtnScript knows its line type, section and tab, and whose click calls btnClick.
            foreach (bool row in new[] { true, false })
            {
                var line = Ui.Child(parent, row ? "RowBtns" : "ColBtns");
                for (int i = 0; i < 10; i++)
                {
                    var b = Ui.Button(line, i.ToString());
                    var g = b.gameObject.AddComponent<GroupBtnScript>();
                    g.row = row;
                    g.section = section;
                    g.tab = tab;
                    b.onClick.AddListener(g.btnClick);
                }
            }
        }

        static void SingleGrid(GameObject root)
        {
            Cells(Ui.Child(root, "SingleGrid"), 0, 1, 10);
        }

        static void DoubleGrid(GameObject root)
        {
            var grid = Ui.Child(root, "DoubleGrid");
            Cells(Ui.Child(grid, "Cells"), 0, 2, 100);
            // The double grid uses tab 0, since it has no tabs.
            Groups(grid, GroupBtnScript.Section.DOUBLE, 0);
        }

        // TripleGrid (tripleNumberPanelSwitch) > Tabs/Tab0..Tab9 (Tab), Panels/Panel0..Panel9 > InnerFrame.
        static void TripleGrid(GameObject root, Game game)
        {
            var sw = Ui.Add<tripleNumberPanelSwitch>(root, "TripleGrid");
            sw.enableSprite = Ui.Sprite("tabSelected");
            sw.disableSprite = Ui.Sprite("tabUnselected");
            sw.betSprite = Ui.Sprite("tabBet");
            sw.highlightedSprite = Ui.Sprite("tabHighlighted");
            var tabs = Ui.Child(sw.gameObject, "Tabs");
            var panels = Ui.Child(sw.gameObject, "Panels");
            sw.tripleBetTabHeader = new Button[10];
            sw.tripleNumberPan = new GameObject[10];
            for (int t = 0; t < 10; t++)
            {
                // Tab t is labelled with its hundred: t = 3 shows "300".
                var tab = Ui.Button(tabs, "Tab" + t, t + "00");
                tab.gameObject.AddComponent<Tab>();
                sw.tripleBetTabHeader[t] = tab;
                // Only Panel0 starts active; the other nine panels start hidden.
                var panel = Ui.Child(panels, "Panel" + t, t == 0);
                // Panel t covers t * 100 to t * 100 + 99 with 3-digit seats under its InnerFrame.
                Cells(Ui.Child(panel, "InnerFrame"), t * 100, 3, 100);
                // Each panel gets its own row and column buttons tagged with its tab number.
                Groups(panel, GroupBtnScript.Section.TRIPLE, t);
                sw.tripleNumberPan[t] = panel;
            }
            game.rightPanel = sw;
        }

        // The group total panels (WinTxt) and the balance boxes (child 0: the message).
        static void Popups(GameObject root, Game game)
        {
            // The two total panels keep their text in "WinTxt" with the label "TOTAL". The two
            // balance boxes keep theirs in "Message".
            game.totalPlayInfo = GameParts.Popup(root, "TotalPlayInfo", "WinTxt", "TOTAL");
            game.totalPlayInfoR = GameParts.Popup(root, "TotalPlayInfoR", "WinTxt", "TOTAL");
            game.insuffBalanceBox = GameParts.Popup(root, "InsuffBalanceBox", "Message");
            game.insuffBalanceBoxR = GameParts.Popup(root, "InsuffBalanceBoxR", "Message");
        }
    }
}
