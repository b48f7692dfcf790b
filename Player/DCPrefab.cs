/*
 * Registers a builder for the Double Chance game prefab with the asset bundle manager. The builder
 * adds a GameDC component to the prefab root and passes it to each part builder, which creates the
 * children and stores references on GameDC. Most parts come from the shared GameParts helpers; the
 * wheel, highlight, seat board, popups and score card are built here. GameDC is added first
 * because every later step writes into it, and Wheel also reads its spin clip and spin duration.
 */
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
        /// <summary>
        /// Chip values for the rack, in button order; ChipRack names each button Chip&lt;value&gt;,
        /// so 500 becomes Chip500, and starts the selection at 10, which is one of these values.
        /// </summary>
        static readonly int[] chips = { 1, 5, 10, 50, 100, 500, 1000 };

        public static void Register()
        {
            // The bundle name and asset name passed here are the pair the prefab is registered
            // under; the lambda is the build step that Host.Prefab receives.
            AssetBundleManager.Register("dc1", "GameDC", Host.Prefab("GameDC", root =>
            {
                var game = root.AddComponent<GameDC>();
                game.audioManager = GameParts.Audio(root);
                GameParts.Header(root, game, "DOUBLE CHANCE");
                Wheel(root, game);
                game.highlight = Highlight(root);
                Board(root, game);
                Popups(root, game);
                GameParts.ChipRack(root, game, chips);
                GameParts.Controls(root, game);
                game.scoreCard = ScoreCard(root);
                // Passing false leaves the triple text under a hidden Triple child, since this
                // game has no triple seats.
                game.winDialog = GameParts.WinDialog(root, false);
            }));
        }

        // Wheel (WheelDC) > CenterWheel (its Animator's spin clip ends in InnerWheelDC.OnXAnimComplete),
        // Result, PowerSpinImg.
        static void Wheel(GameObject root, GameDC game)
        {
            var w = Ui.Add<WheelDC>(root, "Wheel");
            game.wheel = w;
            w.centerWheel = Ui.Image(w.gameObject, "CenterWheel").gameObject;
            // The second argument is spinSeconds less half a second, so a 10 second spin gives
            // 9.5; InnerWheelDC, added next, sits on the same object as this Animator.
            w.centerWheel.AddComponent<Animator>().AddClip(game.spinClip, game.spinSeconds - 0.5f, "OnXAnimComplete");
            w.centerWheel.AddComponent<InnerWheelDC>();
            Ui.Text(w.gameObject, "ResultLbl", "RESULT");
            game.Result = Ui.Text(w.gameObject, "Result");
            // Created hidden; the three powerSpin sprites loaded next are kept alongside it on the
            // wheel.
            w.powerSpinImg = Ui.Image(w.gameObject, "PowerSpinImg", false);
            w.powerValSprite = Ui.Sprites("powerSpin", 3);
            // A separate CoinPS prefab that holds only a ParticleSystem.
            w.coinPSPrefab = Host.Prefab("CoinPS", ps => ps.AddComponent<ParticleSystem>());
        }

        // Rings with a text child each, the frame (its Animator), sparkle and background.
        static HighlightDC Highlight(GameObject root)
        {
            var h = Ui.Add<HighlightDC>(root, "Highlight");
            h.gameObject.AddComponent<Animator>();
            h.outerHighlight = GameParts.Ring(h.gameObject, "OuterHighlight");
            h.midHighlight = GameParts.Ring(h.gameObject, "MidHighlight");
            h.innerHighlight = GameParts.Ring(h.gameObject, "InnerHighlight");
            h.frame = Ui.Image(h.gameObject, "Frame", false).gameObject;
            h.frame.AddComponent<Animator>();
            h.frameImage = Ui.Sprite("frame");
            h.sparkle = Ui.Image(h.gameObject, "Sparkle").gameObject;
            h.HighLightBG = Ui.Image(h.gameObject, "HighLightBG", false).gameObject;
            return h;
        }

        // Seats "00".."99" (ButtonDC; "Text": the number, "Bet": the stake) under "Board"; group buttons
        // "0".."9" (GroupBtnDC, named as their digit) under "RowBtns" (row n: seats n0-n9) and "ColBtns"
        // (column n: seats 0n-9n).
        static void Board(GameObject root, GameDC game)
        {
            var board = Ui.Child(root, "Board");
            Ui.Text(board, "BoardLbl", "SEATS 00-99");
            game.seatButtons = new ButtonDC[100];
            for (int i = 0; i < 100; i++)
            {
                // D2 pads to two digits, so 7 gives both the name and the label 07, and the array
                // index always equals the seat number.
                var seat = Ui.Image(board, i.ToString("D2")).gameObject.AddComponent<ButtonDC>();
                Ui.Text(seat.gameObject, "Text", i.ToString("D2"));
                seat.betTxt = Ui.Text(seat.gameObject, "Bet");
                game.seatButtons[i] = seat;
            }
            // true marks the row group and false the column group; both sets sit under the root,
            // not under Board.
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
            game.totalPlayInfoPanelR = GameParts.Popup(root, "TotalPlayInfoR", "WinTxt", "TOTAL");
            game.totalPlayInfoPanel = GameParts.Popup(root, "TotalPlayInfo", "WinTxt", "TOTAL");
            // The error boxes get no title, so their Message text stays their only child.
            game.insuffBalanceBox = GameParts.Popup(root, "InsuffBalanceBox", "Message");
            game.insuffBalanceBoxR = GameParts.Popup(root, "InsuffBalanceBoxR", "Message");
        }

        // Rows "Row0".."Row11": Number and Time.
        static ScoreCardDC ScoreCard(GameObject root)
        {
            var card = Ui.Add<ScoreCardDC>(root, "ScoreCard");
            Ui.Text(card.gameObject, "Lbl", "HISTORY");
            // The two arrays are filled in step: index i in both belongs to Row i, so index 0 is
            // Row0 and index 11 is Row11.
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
    }
}
