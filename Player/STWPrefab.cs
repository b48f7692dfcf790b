/*
 * Builds the Spin the Wheel game prefab and registers it under bundle "stw1", asset "GameS2W". The
 * registered builder puts a GameSpinPrint on the root and fills its fields. Shared GameParts
 * helpers make the audio, header, chip rack and controls. The local helpers add the wheel with its
 * highlight, the ten-seat board, the score card and the win dialog.
 */
using System.Collections.Generic;
using AssetBundles;
using STW1;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // The Spin the Wheel prefab (stw1/GameS2W): header, wheel, board of the numbers 0-9, chips, controls,
    // score card and win dialog.
    public static class STWPrefab
    {
        /// <summary>
        /// Chip values passed to the shared chip rack, in rack order.
        /// </summary>
        static readonly int[] chips = { 1, 5, 10, 50, 100, 500, 1000 };

        public static void Register()
        {
            AssetBundleManager.Register("stw1", "GameS2W", Host.Prefab("GameS2W", root =>
            {
                var game = root.AddComponent<GameSpinPrint>();
                // Audio is built first, before any other part.
                game.audioManager = GameParts.Audio(root);
                GameParts.Header(root, game);
                Wheel(root, game);
                Board(root, game);
                GameParts.ChipRack(root, game, chips);
                // Unlike the roulette controls, these are given the game's Undo.
                GameParts.Controls(root, game, game.Undo);
                game.scoreCard = ScoreCard(root);
                game.winDialog = WinDialog(root);
            }));
        }

        // Wheel (WheelSTW) > CenterWheel > InnerWheel (InnerWheelSTW, child 0) and Result.
        static void Wheel(GameObject root, GameSpinPrint game)
        {
            var w = Ui.Add<WheelSTW>(root, "Wheel");
            game.wheel = w;
            var spinner = Ui.Image(w.gameObject, "Spinner").gameObject.AddComponent<SpinWheelnew>();
            // The prize list and the item numbers are both 0 to 9, in the same order, so item i
            // maps to prize i.
            spinner.prize = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            spinner.gameItemNumber = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            // A single easing curve that reaches 0.9 at 0.7 and 1 at the end, fast early and slow
            // at the close.
            spinner.animationCurves = new List<AnimationCurve> { new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 0.9f), new Keyframe(1, 1)) };
            spinner.randomTime = 3;
            spinner.swNum = 1;
            game.spinWheel = spinner;

            w.centerWheel = Ui.Image(w.gameObject, "CenterWheel").gameObject;
            w.centerWheel.AddComponent<Animator>();
            var inner = Ui.Image(w.centerWheel, "InnerWheel").gameObject;
            // The inner wheel's animator gets the game's center clip with 1.5 and the callback
            // name OnXAnimComplete.
            inner.AddComponent<Animator>().AddClip(game.centerWheelClip, 1.5f, "OnXAnimComplete");
            inner.AddComponent<InnerWheelSTW>();
            game.Result = Ui.Text(w.centerWheel, "Result");
            w.powerSpinImg = Ui.Image(w.gameObject, "PowerSpinImg", false);
            // Three power spin sprites, named from "powerSpin".
            w.powerValSprite = Ui.Sprites("powerSpin", 3);
            // The coin effect is a separate prefab holding a ParticleSystem, stored on the wheel
            // rather than placed in the tree.
            w.coinPSPrefab = Host.Prefab("CoinPS", ps => ps.AddComponent<ParticleSystem>());

            var h = Ui.Add<HighlightSTW>(root, "Highlight");
            h.frame = Ui.Image(h.gameObject, "Frame").gameObject;
            h.frame.AddComponent<Animator>();
            h.frameImage = Ui.Sprite("wheelFrame");
            h.sparkle = Ui.Image(h.gameObject, "Sparkle").gameObject;
            h.HighLightBG = Ui.Image(h.gameObject, "HighLightBG", false).gameObject;
            // The highlight is a sibling of the wheel under the root, with its frame image taken
            // from the "wheelFrame" sprite.
            game.highlight = h;
        }

        // Seats "Seat0".."Seat9" (label: the number, "Bet": the stake).
        static void Board(GameObject root, GameSpinPrint game)
        {
            var board = Ui.Child(root, "Board");
            // Index i in both arrays belongs to the seat for number i. Seat3's button and bet
            // text, for example, sit at index 3.
            game.seatButtons = new Button[10];
            game.seatBetTxts = new Text[10];
            for (int i = 0; i < 10; i++)
            {
                game.seatButtons[i] = Ui.Button(board, "Seat" + i, i.ToString());
                game.seatBetTxts[i] = Ui.Text(game.seatButtons[i].gameObject, "Bet");
            }
        }

        // Rows "Row0".."Row9" under "Rows" (slid in by ShowScoreCardAnim): Number, Badge, Time.
        static ScoreCardSTW ScoreCard(GameObject root)
        {
            var card = Ui.Add<ScoreCardSTW>(root, "ScoreCard");
            var rows = Ui.Child(card.gameObject, "Rows");
            card.gamePlayHis = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                var row = Ui.Image(rows, "Row" + i).gameObject;
                // Each row gets a CanvasGroup along with its number, hidden badge and time.
                row.AddComponent<CanvasGroup>();
                Ui.Text(row, "Number");
                Ui.Image(row, "Badge", false);
                Ui.Text(row, "Time");
                card.gamePlayHis[i] = row;
            }
            card.scoreCardColors = new Color[10];
            // Ten colors run from blue to orange: i = 0 gives (0, 0.5, 1), i = 9 gives (1, 0.5,
            // 0), and green stays 0.5.
            for (int i = 0; i < 10; i++) card.scoreCardColors[i] = new Color(i / 9f, 0.5f, 1 - i / 9f);
            card.powerValSprite = new BonusSprites { bonusSprites = Ui.Sprites("bonus", 3) };
            return card;
        }

        static WindialogSTW WinDialog(GameObject root)
        {
            var d = Ui.Add<WindialogSTW>(root, "WinDialog", false);
            // The dialog holds two sub-panels: "Normal" starts active and "PowerSpin" starts
            // inactive.
            d.winDialog1 = Ui.Child(d.gameObject, "Normal");
            Ui.Text(d.winDialog1, "Title", "YOU WIN");
            d.winTxt = Ui.Text(d.winDialog1, "WinTxt");
            d.winDialog2 = Ui.Child(d.gameObject, "PowerSpin", false);
            Ui.Text(d.winDialog2, "Title", "POWER SPIN WIN");
            d.winAmout = Ui.Text(d.winDialog2, "WinAmount");
            d.powerSpinImage = Ui.Image(d.winDialog2, "PowerSpinImage");
            d.totalWinAmout = Ui.Text(d.winDialog2, "TotalWinAmount");
            // These are the same three "bonus" sprites as the score card's, loaded again for the
            // dialog.
            d.powerSpinImages = new BonusSprites { bonusSprites = Ui.Sprites("bonus", 3) };
            Ui.Button(d.gameObject, "CloseBtn", "OK").onClick.AddListener(d.DisableDia);
            return d;
        }
    }
}
