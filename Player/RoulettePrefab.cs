/*
 * Builds the European Roulette game prefab in code and registers it under bundle "rt1", asset
 * "GameR1". Build puts a GameR on the root and then creates the wheel area, history, table, chips,
 * controls, stake marker, win displays and audio, storing each into the game's fields. The table's
 * seats get their component from Seat, while BuildChips and BuildAudio build and return the chip
 * rack and the sound manager.
 */
using AssetBundles;
using EuropeanRoulette2;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // The European Roulette prefab (rt1/GameR1, for RT1 and RT2): the table with the numbers
    // (Numbers/0 .. Numbers/36) and the outside bets (Groups/RED ...), chips, controls, wheel, ball,
    // power spin slot, history, win panel and dialog, sounds and their SoundToggle, and the header
    // with the exit button.
    public static class RoulettePrefab
    {
        /// <summary>
        /// One table seat is made per entry, named Groups/&lt;entry&gt;, so twelve outside bets.
        /// </summary>
        public static readonly string[] Groups = { "RED", "BLACK", "ODD", "EVEN", "1-18", "19-36", "1ST12", "2ND12", "3RD12", "COL1", "COL2", "COL3" };
        /// <summary>
        /// Chip values in rack order; chip i carries ChipValues[i].
        /// </summary>
        public static readonly int[] ChipValues = { 10, 50, 100, 500 };

        public static void Register()
        {
            // Host.Prefab pairs the asset name with Build, and AssetBundleManager then serves it
            // for "rt1"/"GameR1".
            AssetBundleManager.Register("rt1", "GameR1", Host.Prefab("GameR1", Build));
        }

        static void Build(GameObject root)
        {
            var game = root.AddComponent<GameR>();
            game.randomBetCount = 5;
            // The header comes first, so it is the root's first child.
            GameParts.Header(root, game, "EUROPEAN ROULETTE");

            var wheelPanel = Ui.Child(root, "WheelPanel");
            game.wheel = Ui.Image(wheelPanel, "Wheel").transform;
            // The ball is an image on the wheel panel that carries Ball_RT.
            game.ball = Ui.Image(wheelPanel, "Ball").gameObject.AddComponent<Ball_RT>();
            Ui.Text(wheelPanel, "NumberLbl", "NUMBER");
            game.resultTxt = Ui.Text(wheelPanel, "Number");
            game.powerSpinTxt = Ui.Text(wheelPanel, "PowerSpin");
            var slot = Ui.Image(wheelPanel, "BonusSlot").gameObject.AddComponent<BonusSlot>();
            slot.speed = 2000;
            slot.Down = true;
            slot.startPos = -500;
            slot.endPos = 400;
            slot.defaultpos = -250;
            // The slot's speed and positions are fixed numbers set here: start -500, end 400,
            // default -250.
            game.bonusSlot = slot;

            Ui.Text(root, "HistoryLbl", "HISTORY");
            var history = Ui.Child(root, "History");
            game.historyTxts = new Text[10];
            // Ten history texts, H1 to H10, stored in that order.
            for (int i = 0; i < 10; i++) game.historyTxts[i] = Ui.Text(history, "H" + (i + 1));

            var table = Ui.Child(root, "Table");
            var numbers = Ui.Child(table, "Numbers");
            // 37 number seats, Numbers/0 to Numbers/36, each carrying Button_RT.
            for (int n = 0; n <= 36; n++) Seat<Button_RT>(numbers, n.ToString());
            var groups = Ui.Child(table, "Groups");
            foreach (string g in Groups) Seat<GroupButton_RT>(groups, g);

            BuildChips(root, game);

            GameParts.Controls(root, game);

            // The stake marker made on a seat: child 0 the chip with the stake, child 1 the value label.
            var marker = Ui.Image(root, "BetMarker", false).gameObject.AddComponent<BetHightlight_RT>();
            var chip = Ui.Image(marker.gameObject, "Chip");
            Ui.Text(chip.gameObject, "Amount");
            var value = Ui.Image(marker.gameObject, "Value");
            Ui.Text(value.gameObject, "Text");
            // The marker is created inactive and kept only as a template on the game.
            game.betHighlightPrefab = marker;

            var winPanel = Ui.Child(root, "WinPanel", false);
            Ui.Text(winPanel, "WinLbl", "YOU WIN");
            game.winTxt = Ui.Text(winPanel, "Win");
            game.winPanel = winPanel;

            var dialog = Ui.Add<Windialog2X>(root, "WinDialog2X", false);
            Ui.Text(dialog.gameObject, "WinLbl", "YOU WIN");
            dialog.winAmout = Ui.Text(dialog.gameObject, "Win");
            dialog.powerSpinImage = Ui.Image(dialog.gameObject, "PowerSpinImage");
            // The power spin dialog gets 8 sprites, named from "PowerSpin".
            dialog.powerSpinImages = new BonusSprites { bonusSprites = Ui.Sprites("PowerSpin", 8) };
            Ui.Text(dialog.gameObject, "JackpotLbl", "POWER SPIN");
            dialog.jackpotAmount = Ui.Text(dialog.gameObject, "Jackpot");
            Ui.Text(dialog.gameObject, "TotalLbl", "TOTAL WIN");
            dialog.totalWinAmout = Ui.Text(dialog.gameObject, "Total");
            // OK closes the dialog through its own DisableDia.
            Ui.Button(dialog.gameObject, "CloseBtn", "OK").onClick.AddListener(dialog.DisableDia);
            game.winDialog = dialog;

            game.audioManager = BuildAudio(root);
        }

        /// <summary>
        /// Creates an image named after the seat, adds T to it, and gives it a "Label" child
        /// showing the same name. The GameObject itself is not returned.
        /// </summary>
        static void Seat<T>(GameObject parent, string name) where T : Component
        {
            var seat = Ui.Image(parent, name);
            seat.gameObject.AddComponent<T>();
            Ui.Text(seat.gameObject, "Label", name);
        }

        // Each chip: child 0 its value, child 1 the part that spins while selected, and the hover ring.
        static void BuildChips(GameObject root, GameR game)
        {
            var chips = Ui.Add<BetChipController_RT>(root, "Chips");
            chips.showHighlight = true;
            // A single highlight object is shared by all chips.
            chips.chipHighlight = Ui.Image(chips.gameObject, "ChipHighlight").transform;
            chips.betChips = new BetChip_RT[ChipValues.Length];
            for (int i = 0; i < ChipValues.Length; i++)
            {
                // Each chip is named from its value, such as "Chip500", and its value is stored as
                // chips.
                var chip = Ui.Image(chips.gameObject, "Chip" + ChipValues[i]).gameObject.AddComponent<BetChip_RT>();
                chip.chips = ChipValues[i];
                Ui.Text(chip.gameObject, "Value", ChipValues[i].ToString());
                Ui.Image(chip.gameObject, "Spin");
                chip.dummyChipHighliht = Ui.Image(chip.gameObject, "Hover", false).transform;
                chips.betChips[i] = chip;
            }
            game.betChipsController = chips;
        }

        static AudioManager_RT BuildAudio(GameObject root)
        {
            var audio = Ui.Add<AudioManager_RT>(root, "Audio");
            // SOUND is a child of the root, not of Audio. It starts on, and every change passes
            // the new state to Mute.
            Ui.Toggle(root, "SoundToggle", "SOUND", true).onValueChanged.AddListener(audio.Mute);
            audio.wheelSpinSound = Ui.Add<AudioSource>(audio.gameObject, "WheelSound");
            audio.effectsAudioSource = Ui.Add<AudioSource>(audio.gameObject, "Effects");
            // Every clip is a blank clip named after its role.
            audio.chipClip = AudioClip.Blank("chip");
            audio.lastChanceClip = AudioClip.Blank("lastChance");
            audio.winClip = AudioClip.Blank("win");
            audio.undoClip = AudioClip.Blank("undo");
            audio.buttonClip = AudioClip.Blank("button");
            audio.coinClip = AudioClip.Blank("coin");
            audio.noMoreBetClip = AudioClip.Blank("noMoreBet");
            audio.placeYourBet = AudioClip.Blank("placeYourBet");
            audio.wheelR = AudioClip.Blank("wheel");
            audio.red = AudioClip.Blank("red");
            audio.black = AudioClip.Blank("black");
            audio.green = AudioClip.Blank("green");
            audio.winClipR = AudioClip.Blank("winR");
            audio.noWinClipR = AudioClip.Blank("noWinR");
            // numberClips holds 37 entries, one per result number, with index n named "number" +
            // n.
            audio.numberClips = new AudioClip[37];
            for (int n = 0; n <= 36; n++) audio.numberClips[n] = AudioClip.Blank("number" + n);
            return audio;
        }
    }
}
