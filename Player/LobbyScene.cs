/*
 * Builds the lobby scene's object tree in code. It creates a camera carrying the game controller,
 * a connection object, and a canvas whose UIManager receives every panel, button and text it
 * refers to. Build creates the parts and stores each into a field of that manager. Each helper
 * makes one panel under the front panel or the canvas and returns its component. Many panels and
 * overlays start inactive. Toggle choices are built with Check, which adds a visible mark, and
 * Radio, which keeps the listed toggles mutually exclusive.
 */
using Aptitude;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // The Lobby scene: the controllers and UIManager with its panels.
    public static class LobbyScene
    {
        // The lobby's game icons: room name and title.
        static readonly string[,] games = { { "TC1", "TRIPLE CHANCE" }, { "DC1", "DOUBLE CHANCE" }, { "STW1", "SPIN THE WHEEL" }, { "RT5", "ROULETTE" }, { "RT6", "ROULETTE 2" } };

        /// <summary>
        /// Fills the UIManager's fields first, then hands the canvas and manager to Bulletin.Build
        /// and InfoDialogs.Build as the last steps, after every field above has been assigned.
        /// </summary>
        public static void Build()
        {
            // The controller and the connection object live on their own root objects, outside the
            // canvas.
            new GameObject("Main Camera").AddComponent<GameController>();
            new GameObject("SFSConnect").AddComponent<SFSConnect>();
            var canvas = new GameObject("Canvas");
            // The canvas is a plain object. The UIManager sits on its child "UIManager", and the
            // front panel holds the four panels that follow.
            var ui = Ui.Add<UIManager>(canvas, "UIManager");
            ui.frontPanel = Ui.Child(canvas, "FrontPanel");
            ui.loginPanel = Login(ui.frontPanel);
            ui.lobbyPanel = Lobby(ui.frontPanel);
            ui.settingsPanel = SettingsPanel(ui.frontPanel);
            ui.passwordChangePanel = Password(ui.frontPanel);
            ui.header = Header(canvas);
            // The status panel is active from the start, unlike the overlays below. Its background
            // and text are its own children.
            var status = Ui.Add<InstructionPanel>(canvas, "StatusPanel");
            status.BG = Ui.Image(status.gameObject, "BG");
            status.Txt = Ui.Text(status.gameObject, "StatusTxt");
            // Each overlay is an inactive child of the canvas with a single label. Only the error
            // and stopped overlays get a button, wired straight to a UIManager method.
            ui.retryConnectionPanel = Screen(canvas, "RetryConnectionPanel", "CONNECTING...");
            ui.networkErrorPanel = Screen(canvas, "NetworkErrorPanel", "NETWORK ERROR");
            Ui.Button(ui.networkErrorPanel, "RetryBtn", "RETRY").onClick.AddListener(ui.Retry);
            ui.reconnectingPanel = Screen(canvas, "ReconnectingPanel", "RECONNECTING...");
            ui.stoppedPanel = Screen(canvas, "StoppedPanel", "GAME STOPPED");
            Ui.Button(ui.stoppedPanel, "StoppedOkBtn", "OK").onClick.AddListener(ui.LeaveGame);
            ui.popupManager = Popup(canvas);
            ui.printJob = Ui.Add<PrinterComponents.PrintJob>(canvas, "PrintJob");
            Bulletin.Build(canvas, ui);
            InfoDialogs.Build(canvas, ui);
        }

        /// <summary>
        /// Returns the object rather than a component, so callers can add buttons to the overlay
        /// afterwards.
        /// </summary>
        static GameObject Screen(GameObject canvas, string name, string text)
        {
            var go = Ui.Child(canvas, name, false);
            Ui.Text(go, "Txt", text);
            return go;
        }

        static LoginPanel Login(GameObject front)
        {
            var p = Ui.Add<LoginPanel>(front, "LoginPanel");
            Ui.Text(p.gameObject, "Title", "LOGIN");
            p.userNameInput = Ui.Input(p.gameObject, "UserNameInput");
            p.passwordInput = Ui.Add<InputField>(p.gameObject, "PasswordInput"); // typed text not shown
            p.loginBtn = Ui.Button(p.gameObject, "LoginBtn", "LOGIN");
            return p;
        }

        static LobbyPanel Lobby(GameObject front)
        {
            var p = Ui.Add<LobbyPanel>(front, "LobbyPanel", false);
            // One icon per row of games. The five rows give five icons, and row i supplies the
            // room name and the title. For example, i = 3 gives an icon named "RT5" titled
            // "ROULETTE".
            p.gameIcons = new GameIcon[games.GetLength(0)];
            for (int i = 0; i < p.gameIcons.Length; i++) p.gameIcons[i] = Icon(p.gameObject, games[i, 0], games[i, 1]);
            return p;
        }

        // A game icon (named as its room, hidden until the room is assigned) with its selection panel.
        static GameIcon Icon(GameObject lobby, string room, string title)
        {
            var go = Ui.Child(lobby, room, false);
            var btn = go.AddComponent<Button>();
            btn.image = go.AddComponent<Image>();
            // The label shows the room name. The title text below starts empty and is stored for
            // the icon to fill.
            Ui.Text(go, "Label", room);
            var icon = go.AddComponent<GameIcon>();
            icon.gameName = room;
            icon.gameTitle = title;
            icon.gameButton = btn;
            // Only the width differs between the two scales: 250 when normal, 450 when expanded.
            icon.normalScale = new Vector3(250, 200, 0);
            icon.expandingScale = new Vector3(450, 200, 0);
            icon.normalSprite = Ui.Sprite(room);
            icon.titleTxt = Ui.Text(go, "Title");

            // The selection panel is a child of the icon, so it is hidden whenever the icon is. It
            // offers three exclusive choices: spin or timer, one of four times, and print or
            // normal.
            var s = Ui.Add<GameIconSelectionPanel>(go, "Selection");
            // Only Spin starts on, so the mark of the first pair shows at once.
            s.spinToggle = Check(Ui.Toggle(s.gameObject, "Spin", "SPIN", true));
            s.timerToggle = Check(Ui.Toggle(s.gameObject, "Timer", "TIMER"));
            Radio(s.spinToggle, s.timerToggle);
            s.timeToggleGroup = Ui.Child(s.gameObject, "Times", false);
            s.timerToggles = new Toggle[4];
            // Toggles Time1 to Time4 carry the labels 2, 4, 6 and 8, since (i + 1) * 2 for i =
            // 0..3. Only Time1 starts on. They sit under "Times", which starts inactive.
            for (int i = 0; i < 4; i++) s.timerToggles[i] = Check(Ui.Toggle(s.timeToggleGroup, "Time" + (i + 1), ((i + 1) * 2).ToString(), i == 0));
            Radio(s.timerToggles);
            s.printToggle = Check(Ui.Toggle(s.gameObject, "Print", "PRINT"));
            s.normalToggle = Check(Ui.Toggle(s.gameObject, "Normal", "NORMAL"));
            Radio(s.printToggle, s.normalToggle);
            s.playButton = Ui.Button(s.gameObject, "PlayBtn", "PLAY");
            icon.gameSelectionPanel = s;
            return icon;
        }

        static Settings SettingsPanel(GameObject front)
        {
            var p = Ui.Add<Settings>(front, "SettingsPanel", false);
            Ui.Text(p.gameObject, "Title", "SETTINGS");
            // Settings repeats the print/normal pair, under its own names so the two pairs can be
            // found apart.
            p.printToggle = Check(Ui.Toggle(p.gameObject, "SettingsPrint", "PRINT"));
            p.normalToggle = Check(Ui.Toggle(p.gameObject, "SettingsNormal", "NORMAL"));
            Radio(p.printToggle, p.normalToggle);
            p.closeBtn = Ui.Button(p.gameObject, "SettingsCloseBtn", "CLOSE");
            return p;
        }

        static PasswordChangePanel Password(GameObject front)
        {
            var p = Ui.Add<PasswordChangePanel>(front, "PasswordChangePanel", false);
            Ui.Text(p.gameObject, "Title", "CHANGE PASSWORD");
            // Neither password field gets the text-entry helper used for the user name. Both are
            // added as bare input fields.
            p.oldPasswordInput = Ui.Add<InputField>(p.gameObject, "OldPasswordInput");
            p.newPasswordInput = Ui.Add<InputField>(p.gameObject, "NewPasswordInput");
            p.changeBtn = Ui.Button(p.gameObject, "ChangePasswordBtn", "CHANGE");
            p.closeBtn = Ui.Button(p.gameObject, "PasswordCloseBtn", "CLOSE");
            return p;
        }

        static HeaderPanel Header(GameObject canvas)
        {
            // The header starts inactive, and so does its blocker child, which sits among the
            // header buttons.
            var h = Ui.Add<HeaderPanel>(canvas, "Header", false);
            h.userNameTxt = Ui.Text(h.gameObject, "HeaderUserName");
            h.balanceTxt = Ui.Text(h.gameObject, "HeaderBalance");
            h.logoutBtn = Ui.Button(h.gameObject, "LogoutBtn", "LOGOUT");
            h.infoBtn = Ui.Button(h.gameObject, "InfoBtn", "INFO");
            h.settingsBtn = Ui.Button(h.gameObject, "SettingsBtn", "SETTINGS");
            h.passwordBtn = Ui.Button(h.gameObject, "PasswordBtn", "PASSWORD");
            h.headerButtonBlocker = Ui.Child(h.gameObject, "HeaderButtonBlocker", false);
            return h;
        }

        static PopupManager Popup(GameObject canvas)
        {
            var m = Ui.Add<PopupManager>(canvas, "PopupManager");
            // Title, message and OK button all live under the inactive "Popup" child, not under
            // the manager itself.
            m.popup = Ui.Child(m.gameObject, "Popup", false);
            m.titleTxt = Ui.Text(m.popup, "PopupTitle");
            m.msgTxt = Ui.Text(m.popup, "PopupMsg");
            m.closeBtn = Ui.Button(m.popup, "PopupCloseBtn", "OK");
            return m;
        }

        // A check mark that shows while the toggle is on.
        static Toggle Check(Toggle t)
        {
            // The mark is a text child set as the toggle's graphic. Its initial visibility is
            // copied from isOn, so a toggle created on shows its mark before any change.
            t.graphic = Ui.Text(t.gameObject, "Checkmark", "[x]");
            t.graphic.enabled = t.isOn;
            return t;
        }

        // What Unity's ToggleGroup does: turning one on turns the others off.
        static void Radio(params Toggle[] toggles)
        {
            foreach (var t in toggles)
            {
                var me = t;
                // Turning one toggle on sets every other listed toggle off. Those changes fire the
                // other toggles' listeners with false, which do nothing, so the calls do not
                // cascade. Turning a toggle off leaves the rest alone, so all of them can end up
                // off.
                me.onValueChanged.AddListener(on => { if (on) foreach (var o in toggles) if (o != me) o.isOn = false; });
            }
        }
    }
}
