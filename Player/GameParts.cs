using Aptitude;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    // The parts that the game prefabs share: the header (exit button and the texts a player reads),
    // the sounds of the Chance games, a plain chip rack, the bet controls, the group buttons' popups
    // the highlight rings and the Chance games' win dialog.
    public static class GameParts
    {
        // Header > Title (when given), ExitBtn, BalanceLbl, BalanceTxt, InPlayLbl, InPlayTxt, TimerLbl, TimerTxt, MessageTxt;
        // and the game's rules image (Rules<prefab name>) that the info dialog shows.
        public static void Header(GameObject root, BaseGame game, string title = null)
        {
            game.rulesSprite = Ui.Sprite("Rules" + root.name);
            var header = Ui.Child(root, "Header");
            if (title != null) Ui.Text(header, "Title", title);
            Ui.Button(header, "ExitBtn", "EXIT").onClick.AddListener(() => SFSConnect.Instance.LeaveRoom());
            Ui.Text(header, "BalanceLbl", "BALANCE");
            game.balanceTxt = Ui.Text(header, "BalanceTxt");
            Ui.Text(header, "InPlayLbl", "IN PLAY");
            game.inPlayTxt = Ui.Text(header, "InPlayTxt");
            Ui.Text(header, "TimerLbl", "TIME");
            game.timerTxt = Ui.Text(header, "TimerTxt");
            game.messageTxt = Ui.Text(header, "MessageTxt");
        }

        // AudioManager (its sources and clips) and SoundToggle (on at start; its value goes to Mute).
        public static TC1.AudioManager_TC Audio(GameObject root)
        {
            var a = Ui.Add<TC1.AudioManager_TC>(root, "AudioManager");
            Ui.Toggle(root, "SoundToggle", "SOUND", true).onValueChanged.AddListener(a.Mute);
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

        // Chips > Chip<value> (buttons that BaseGame wires), ChipLbl, ChipTxt; 10 is selected to start.
        public static void ChipRack(GameObject root, BaseGame game, int[] values)
        {
            var rack = Ui.Child(root, "Chips");
            game.chipValues = values;
            game.chipButtons = new Button[values.Length];
            for (int i = 0; i < values.Length; i++)
                game.chipButtons[i] = Ui.Button(rack, "Chip" + values[i], values[i].ToString());
            Ui.Text(rack, "ChipLbl", "CHIP");
            game.chipTxt = Ui.Text(rack, "ChipTxt");
            game.selectedChip = 10;
        }

        // Controls > UndoBtn (when the game has one), ClearBtn, DoubleBtn, RebetBtn, RandomBtn.
        public static void Controls(GameObject root, BaseGame game, UnityAction undo = null)
        {
            var c = Ui.Child(root, "Controls");
            if (undo != null) Ui.Button(c, "UndoBtn", "UNDO").onClick.AddListener(undo);
            Ui.Button(c, "ClearBtn", "CLEAR").onClick.AddListener(game.ClearBets);
            Ui.Button(c, "DoubleBtn", "DOUBLE").onClick.AddListener(game.DoubleBets);
            Ui.Button(c, "RebetBtn", "REBET").onClick.AddListener(game.Rebet);
            Ui.Button(c, "RandomBtn", "RANDOM").onClick.AddListener(game.RandomBet);
        }

        // A hidden popup of the group buttons: its text first (child 0), then the title when given.
        public static GameObject Popup(GameObject root, string name, string textName, string title = null)
        {
            var p = Ui.Image(root, name, false).gameObject;
            Ui.Text(p, textName);
            if (title != null) Ui.Text(p, "Title", title);
            return p;
        }

        // A hidden highlight ring with its number (child 0).
        public static GameObject Ring(GameObject parent, string name)
        {
            var ring = Ui.Image(parent, name, false).gameObject;
            Ui.Text(ring, "Number");
            return ring;
        }

        // The total and the single, double and triple wins; without triple seats that text stays hidden.
        public static WinDialog WinDialog(GameObject root, bool triple)
        {
            var d = Ui.Add<WinDialog>(root, "WinDialog", false);
            Ui.Text(d.gameObject, "Title", "YOU WIN");
            d.winTxt = Ui.Text(d.gameObject, "WinTxt");
            Ui.Text(d.gameObject, "SingleLbl", "SINGLE");
            d.winSingleTxt = Ui.Text(d.gameObject, "SingleTxt");
            Ui.Text(d.gameObject, "DoubleLbl", "DOUBLE");
            d.winDoubleTxt = Ui.Text(d.gameObject, "DoubleTxt");
            var tripleParent = triple ? d.gameObject : Ui.Child(d.gameObject, "Triple", false);
            if (triple) Ui.Text(tripleParent, "TripleLbl", "TRIPLE");
            d.winTripleTxt = Ui.Text(tripleParent, "TripleTxt");
            Ui.Button(d.gameObject, "CloseBtn", "OK").onClick.AddListener(d.DisableDia);
            return d;
        }
    }
}
