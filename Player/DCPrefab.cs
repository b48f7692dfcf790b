using Aptitude;
using AssetBundles;
using DC1;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // The Double Chance prefab (dc1/GameDC): header, wheel centre, highlight, board of the seats 00-99
    // with row and column buttons, chips, controls, score card and win dialog.
    public static class DCPrefab
    {
        static readonly int[] chips = { 1, 5, 10, 50, 100, 500, 1000 };

        public static void Register()
        {
            AssetBundleManager.Register("dc1", "GameDC", Host.Prefab("GameDC", root =>
            {
                var game = root.AddComponent<GameDC>();
                game.audioManager = Audio(root);
                Header(root, game);
                Wheel(root, game);
                game.highlight = Highlight(root);
                Board(root, game);
                Popups(root, game);
                Chips(root, game);
                Controls(root, game);
                game.scoreCard = ScoreCard(root);
                game.winDialog = WinDialog(root);
            }));
        }

        static TC1.AudioManager_TC Audio(GameObject root)
        {
            var a = Ui.Add<TC1.AudioManager_TC>(root, "AudioManager");
            a.wheelSpinSound = Ui.Add<AudioSource>(a.gameObject, "WheelSpinSound");
            a.effectsAudioSource = Ui.Add<AudioSource>(a.gameObject, "Effects");
            a.wheel1Clip = AudioClip.Blank("wheel");
            a.wheel2Stop = AudioClip.Blank("wheelStop");
            a.chipClip = AudioClip.Blank("chip");
            a.lastChanceClip = AudioClip.Blank("lastChance");
            a.winClip = AudioClip.Blank("win");
            a.undoClip = AudioClip.Blank("undo");
            a.buttonClip = AudioClip.Blank("button");
            a.coinClip = AudioClip.Blank("coin");
            a.noMoreBetClip = AudioClip.Blank("noMoreBet");
            a.placeYourBet = AudioClip.Blank("placeYourBet");
            return a;
        }

        static void Header(GameObject root, GameDC game)
        {
            var header = Ui.Child(root, "Header");
            Ui.Text(header, "Title", "DOUBLE CHANCE");
            Ui.Button(header, "ExitBtn", "EXIT").onClick.AddListener(() => SFSConnect.Instance.LeaveRoom());
            Ui.Text(header, "BalanceLbl", "BALANCE");
            game.balanceTxt = Ui.Text(header, "BalanceTxt");
            Ui.Text(header, "InPlayLbl", "IN PLAY");
            game.inPlayTxt = Ui.Text(header, "InPlayTxt");
            Ui.Text(header, "TimerLbl", "TIME");
            game.timerTxt = Ui.Text(header, "TimerTxt");
            game.messageTxt = Ui.Text(header, "MessageTxt");
        }

        // Wheel (WheelDC) > CenterWheel (its Animator's spin clip ends in InnerWheelDC.OnXAnimComplete),
        // Result, PowerSpinImg.
        static void Wheel(GameObject root, GameDC game)
        {
            var w = Ui.Add<WheelDC>(root, "Wheel");
            game.wheel = w;
            w.centerWheel = Ui.Image(w.gameObject, "CenterWheel").gameObject;
            w.centerWheel.AddComponent<Animator>().AddClip(game.spinClip, game.spinSeconds - 0.5f, "OnXAnimComplete");
            w.centerWheel.AddComponent<InnerWheelDC>();
            Ui.Text(w.gameObject, "ResultLbl", "RESULT");
            game.Result = Ui.Text(w.gameObject, "Result");
            w.powerSpinImg = Ui.Image(w.gameObject, "PowerSpinImg", false);
            w.powerValSprite = Ui.Sprites("powerSpin", 3);
            w.coinPSPrefab = Host.Prefab("CoinPS", ps => ps.AddComponent<ParticleSystem>());
        }

        // Rings with a text child each, the frame (its Animator), sparkle and background.
        static HighlightDC Highlight(GameObject root)
        {
            var h = Ui.Add<HighlightDC>(root, "Highlight");
            h.gameObject.AddComponent<Animator>();
            h.outerHighlight = Ring(h.gameObject, "OuterHighlight");
            h.midHighlight = Ring(h.gameObject, "MidHighlight");
            h.innerHighlight = Ring(h.gameObject, "InnerHighlight");
            h.frame = Ui.Image(h.gameObject, "Frame", false).gameObject;
            h.frame.AddComponent<Animator>();
            h.frameImage = Ui.Sprite("frame");
            h.sparkle = Ui.Image(h.gameObject, "Sparkle").gameObject;
            h.HighLightBG = Ui.Image(h.gameObject, "HighLightBG", false).gameObject;
            return h;
        }

        static GameObject Ring(GameObject parent, string name)
        {
            var ring = Ui.Image(parent, name, false).gameObject;
            Ui.Text(ring, "Txt");
            return ring;
        }

        // Seats "00".."99" (ButtonDC, "Bet": the stake) under "Board"; group buttons "0".."9" (GroupBtnDC,
        // named as their digit) under "RowBtns" (row n: seats n0-n9) and "ColBtns" (column n: seats 0n-9n).
        static void Board(GameObject root, GameDC game)
        {
            var board = Ui.Child(root, "Board");
            Ui.Text(board, "BoardLbl", "SEATS 00-99");
            game.seatButtons = new ButtonDC[100];
            for (int i = 0; i < 100; i++)
            {
                var seat = Ui.Image(board, i.ToString("D2")).gameObject.AddComponent<ButtonDC>();
                seat.betTxt = Ui.Text(seat.gameObject, "Bet");
                game.seatButtons[i] = seat;
            }
            GroupButtons(root, "RowBtns", "ROWS", true);
            GroupButtons(root, "ColBtns", "COLUMNS", false);
        }

        static void GroupButtons(GameObject root, string name, string label, bool row)
        {
            var parent = Ui.Child(root, name);
            Ui.Text(parent, "Lbl", label);
            for (int i = 0; i < 10; i++)
            {
                var g = Ui.Button(parent, i.ToString()).gameObject.AddComponent<GroupBtnDC>();
                g.row = row;
                g.section = 2;
            }
        }

        // The group buttons' total popups ("WinTxt") and error boxes (child 0: the message).
        static void Popups(GameObject root, GameDC game)
        {
            game.totalPlayInfoPanelR = TotalPanel(root, "TotalPlayInfoR");
            game.totalPlayInfoPanel = TotalPanel(root, "TotalPlayInfo");
            game.insuffBalanceBox = ErrorBox(root, "InsuffBalanceBox");
            game.insuffBalanceBoxR = ErrorBox(root, "InsuffBalanceBoxR");
        }

        static GameObject TotalPanel(GameObject root, string name)
        {
            var p = Ui.Image(root, name, false).gameObject;
            Ui.Text(p, "WinTxt");
            Ui.Text(p, "Lbl", "TOTAL");
            return p;
        }

        static GameObject ErrorBox(GameObject root, string name)
        {
            var box = Ui.Image(root, name, false).gameObject;
            Ui.Text(box, "Txt");
            return box;
        }

        static void Chips(GameObject root, GameDC game)
        {
            var rack = Ui.Child(root, "Chips");
            game.chipValues = chips;
            game.chipButtons = new Button[chips.Length];
            for (int i = 0; i < chips.Length; i++)
                game.chipButtons[i] = Ui.Button(rack, "Chip" + chips[i], chips[i].ToString());
            Ui.Text(rack, "ChipLbl", "CHIP");
            game.chipTxt = Ui.Text(rack, "ChipTxt");
            game.selectedChip = 10;
        }

        static void Controls(GameObject root, GameDC game)
        {
            var c = Ui.Child(root, "Controls");
            Ui.Button(c, "ClearBtn", "CLEAR").onClick.AddListener(game.ClearBets);
            Ui.Button(c, "DoubleBtn", "DOUBLE").onClick.AddListener(game.DoubleBets);
            Ui.Button(c, "RebetBtn", "REBET").onClick.AddListener(game.Rebet);
            Ui.Button(c, "RandomBtn", "RANDOM").onClick.AddListener(game.RandomBet);
        }

        // Rows "Row0".."Row11": Number and Time.
        static ScoreCardDC ScoreCard(GameObject root)
        {
            var card = Ui.Add<ScoreCardDC>(root, "ScoreCard");
            Ui.Text(card.gameObject, "Lbl", "HISTORY");
            card.gamePlayHis = new Text[12];
            card.spinTime = new Text[12];
            for (int i = 0; i < 12; i++)
            {
                var row = Ui.Child(card.gameObject, "Row" + i);
                card.gamePlayHis[i] = Ui.Text(row, "Number");
                card.spinTime[i] = Ui.Text(row, "Time");
            }
            return card;
        }

        // DC has no triple seats: its text stays hidden.
        static WinDialog WinDialog(GameObject root)
        {
            var d = Ui.Add<WinDialog>(root, "WinDialog", false);
            Ui.Text(d.gameObject, "Title", "YOU WIN");
            d.winTxt = Ui.Text(d.gameObject, "WinTxt");
            Ui.Text(d.gameObject, "SingleLbl", "SINGLE");
            d.winSingleTxt = Ui.Text(d.gameObject, "SingleTxt");
            Ui.Text(d.gameObject, "DoubleLbl", "DOUBLE");
            d.winDoubleTxt = Ui.Text(d.gameObject, "DoubleTxt");
            d.winTripleTxt = Ui.Text(Ui.Child(d.gameObject, "Triple", false), "TripleTxt");
            Ui.Button(d.gameObject, "CloseBtn", "OK").onClick.AddListener(d.DisableDia);
            return d;
        }
    }
}
