/*
 * Drives the Lobby scene end to end against the shared test server: logging in through the panel,
 * the server's refusal popup, opening a game from its lobby controls and leaving it, changing the
 * password and logging out, claiming tickets, and the first-time settings screen. Each test starts
 * from Play.Lobby, which resets the engine and waits for the connection. Host finds objects by
 * name path and fakes typing and clicks, while Play.Until steps the engine until a condition holds
 * or throws with the log. Tests that change the server's store put the old value back afterwards,
 * because every test shares the one server.
 */
using System.Globalization;
using System.Linq;
using Aptitude;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LobbyTests
    {
        /// <summary>
        /// The account every test here logs in with unless told otherwise; the lobby header shows
        /// it upper-cased, as "LOBBYUSER".
        /// </summary>
        const string User = "lobbyuser";

        /// <summary>
        /// Fails with the field's name when Host.Type reports that the text could not be entered.
        /// </summary>
        static void Type(string name, string text) { Assert.True(Host.Type(Host.Find(name), text), "type " + name); }
        /// <summary>
        /// activeInHierarchy is false when any parent is inactive, so a panel under a hidden parent
        /// counts as hidden.
        /// </summary>
        static bool Active(string name) { return Host.Find(name).activeInHierarchy; }

        // The Lobby scene, logged in through the login panel, with the lobby on screen.
        static void LoginViaPanel(string user = User, string password = "pass", string culture = null)
        {
            // This must come before the culture change, because Play.Fresh inside Lobby sets
            // CurrentCulture back to invariant and would undo it.
            Play.Lobby();
            if (culture != null) CultureInfo.CurrentCulture = new CultureInfo(culture);
            // The credentials are typed only once the scene has made the login button
            // interactable.
            Play.Until(() => Host.Find("LoginBtn").GetComponent<UnityEngine.UI.Button>().interactable, "login enabled");
            Type("UserNameInput", user);
            Type("PasswordInput", password);
            Play.Click("LoginBtn");
            // The TC1 icon inside LobbyPanel becoming active is taken as the sign that the lobby
            // data has arrived.
            Play.Until(() => Active("LobbyPanel/TC1"), "lobby icons");
        }

        /// <summary>
        /// WithBalance first waits for any earlier session to close, then sets the server balance
        /// to 1234.5 for this test only.
        /// </summary>
        [Fact]
        public void LoginShowsNameBalanceAndAssignedGames()
        {
            // The server's balance has a decimal point, read the same on a device with a decimal comma.
            Play.WithBalance(User, 1234.5, () => LoginViaPanel(culture: "de-DE"));
            var screen = Host.ScreenTexts();
            Assert.Contains("LOBBYUSER", screen);
            // Under de-DE the server's "1234.5" still ends as the int 1234; it does not become
            // 12345, which is what treating the point as a group separator would give.
            Assert.Equal(1234, GameController.Instance.playerBalance);
            Assert.Contains("1234", screen);
            // Ordered by name, so the comparison does not depend on the order of objects in the
            // scene.
            var shown = Object.FindObjectsOfType<GameIcon>().Select(i => i.gameName).OrderBy(n => n);
            Assert.Equal(new[] { "DC1", "RT5", "RT6", "STW1", "TC1" }, shown);
            Assert.False(Active("LoginPanel"));
            // A user new on this device is sent to the settings first.
            Assert.Contains("Select GameType", screen);
            Assert.True(Active("SettingsPanel"));
            // Play.Fresh gives each test a new PlayerPrefs file, so this key can only have been
            // written during this login.
            Assert.Equal(User, PlayerPrefs.GetString("firstSettingsPlayerName"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void EmptyPasswordShowsTheServersMessage()
        {
            // Play.Lobby is called directly so that the password field can be left empty.
            Play.Lobby();
            Play.Until(() => Host.Find("LoginBtn").GetComponent<UnityEngine.UI.Button>().interactable, "login enabled");
            Type("UserNameInput", User);
            Play.Click("LoginBtn");
            // The refusal comes from the server, so the test waits for the popup instead of
            // checking it right after the click.
            Play.Until(() => Active("Popup"), "popup");
            Assert.Equal("ALERT", Host.Find("PopupTitle").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Contains("Empty username or password..", Host.ScreenTexts());
            // A refused login leaves the user on the login panel.
            Assert.True(Active("LoginPanel"));
            Play.Click("PopupCloseBtn");
            Assert.False(Active("Popup"));
        }

        [Fact]
        public void PickedGameOpensWithItsInitAndLeavesToTheLobby()
        {
            // After LoginViaPanel the settings panel is open for a new user, but the TC1 selection
            // controls are still clickable.
            LoginViaPanel();
            Play.Click("TC1/Selection/Timer");
            // Time3 is the third choice, and it shows up as gameTimerIndex 2 below.
            Play.Click("TC1/Selection/Times/Time3");
            Play.Click("TC1/Selection/Print");
            Play.Click("TC1/Selection/PlayBtn");
            // A positive gameTimeR marks the init reply as handled, not just the game object being
            // created.
            Play.Until(() => UIManager.Instance.currentGame != null && UIManager.Instance.gameTimeR > 0, "game init");
            Assert.IsType<TC1.Game>(UIManager.Instance.currentGame);
            Assert.Equal(2, UIManager.Instance.gameTimerIndex);
            Assert.Equal(GameUtil.GameDeviceType.PRINT, UIManager.Instance.deviceType);
            Assert.Equal(GameUtil.GameTimerType.GAME_TIMER, UIManager.Instance.timerType);
            Assert.False(Active("FrontPanel"));
            // Play.Log collects every Debug line through the sink that Play.Fresh installs.
            Assert.Contains(Play.Log, l => l.Contains("cmd - init"));

            // A stake still in play goes back on leaving through the game's EXIT, and the lobby shows it.
            var balance = Host.Find("HeaderBalance").GetComponent<UnityEngine.UI.Text>();
            // The header text before the stake, which the balance must return to after EXIT.
            string before = balance.text;
            // The stake is placed only while the table is open with time left, so the round cannot
            // close before the bet lands.
            Play.UntilOpen(UIManager.Instance.currentGame, "TC1");
            Play.Click("Chip10");
            Play.ClickAndWait("SingleGrid/4", () => UIManager.Instance.currentGame.inPlayTxt.text == "10");
            Play.Click("ExitBtn");
            // The header balance is the same Text object throughout, so the comparison reads its
            // live value.
            Play.Until(() => Active("LobbyPanel") && balance.text == before, "back in the lobby with the stake given back");
            // Leaving releases the game instance and destroys every TC1.Game object.
            Assert.Null(UIManager.Instance.gameInstance);
            Assert.Equal(0, Object.FindObjectsOfType<TC1.Game>().Length);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void PasswordChangeAndLogout()
        {
            LoginViaPanel();
            // The first attempt uses a wrong old password and must get the server's
            // invalid-password message.
            Play.Click("PasswordBtn");
            Type("OldPasswordInput", "wrong");
            Type("NewPasswordInput", "pass2");
            Play.Click("ChangePasswordBtn");
            Play.Until(() => Host.ScreenTexts().Contains(Constants.PASSWORD_CHANGED_INVALID), "invalid password");
            // The finally puts the stored password back, because every other test logs in as this
            // user with "pass".
            try
            {
                Type("OldPasswordInput", "pass");
                Type("NewPasswordInput", "pass2");
                Play.Click("ChangePasswordBtn");
                Play.Until(() => Host.ScreenTexts().Contains(Constants.PASSWORD_CHANGED_MSG), "password changed");
                Assert.False(Active("PasswordChangePanel"));
                // The change is checked on the server's store, not only on screen.
                Assert.Equal("pass2", TestServer.Instance.Store.Users[User].Password);
            }
            finally { TestServer.Instance.Store.Users[User].Password = "pass"; }

            // Logging out hides both the lobby and the header.
            Play.Click("LogoutBtn");
            Play.Until(() => Active("LoginPanel"), "login screen");
            Assert.False(Active("LobbyPanel"));
            Assert.False(Active("Header"));
        }
    
        // The lobby handles replies too (a refused claim, then a claim by ticket id that clears INVALID CLAIM), and a game opened twice handles each reply once.
        [Fact]
        public void LobbyClaimShowsAndAGameOpenedTwiceHandlesAReplyOnce()
        {
            // Ticket replies go to the lobby itself, with no game open.
            LoginViaPanel();
            var store = TestServer.Instance.Store;
            // The store is shared with the server's own thread, so ticket 900001 (drawn, won 90)
            // is added under its lock.
            lock (store.Lock) store.Tickets.Add(new GameServer.TicketRecord { TicketId = 900001, User = User, Room = "TC1", Drawn = true, Won = 90 });
            int before = GameController.Instance.playerBalance;
            var status = InstructionPanel.instance.Txt;
            // Opens the claim dialog, types the ticket id and confirms it.
            void Claim(string ticket)
            {
                Play.Click("ClaimTicketBtn");
                Type("TicketIdInput", ticket);
                Play.Click("ClaimTicketOkBtn");
            }
            // Ticket 999 is not in the store, so the claim is refused and the instruction text
            // shows INVALID_CLAIM.
            Claim("999");
            Play.Until(() => status.text == Constants.INVALID_CLAIM, "the refused claim");
            Claim("900001");
            // The won 90 is added to the header; a balance of 1000 would show "1090".
            Play.Until(() => Host.Find("HeaderBalance").GetComponent<UnityEngine.UI.Text>().text == (before + 90).ToString(), "the claim in the lobby");
            Assert.NotEqual(Constants.INVALID_CLAIM, status.text);

            // The same icon is clicked twice so that the game scene loads twice; the log must then
            // count two loads.
            Play.Click("LobbyPanel/TC1");
            Play.Click("LobbyPanel/TC1");
            Play.Until(() => Play.Log.Count(l => l.Contains("GameTC was loaded")) == 2 && UIManager.Instance.currentGame != null, "the game opened twice");
            // The bet is sent straight through the connection, bypassing the game's buttons, so
            // that only reply handling is tested.
            var bet = new Sfs2X.Entities.Data.SFSObject();
            bet.PutText("seat", "5");
            bet.PutInt("bet", 10);
            SFSConnect.Instance.SendExtensionRequest("bet", bet);
            // Counts either reply, whichever the server sends for this bet.
            System.Func<int> handled = () => Play.Log.Count(l => l.EndsWith("cmd - bet") || l.EndsWith("cmd - bet_error"));
            Play.Until(() => handled() > 0, "the bet reply");
            // One more second gives a second loaded instance time to handle the same reply; the
            // count must still be 1.
            Host.Run(1);
            Assert.Equal(1, handled());
        }

        // A printer user new on this device gets the settings with PRINT ticked.
        [Fact]
        public void FirstTimeSettingsShowTheUsersDeviceType()
        {
            // printer1 logs in with its own password; the settings toggles reflect its device type
            // from the server.
            LoginViaPanel("printer1", "printer1");
            Assert.True(Active("SettingsPanel"));
            Assert.True(Host.Find("SettingsPrint").GetComponent<UnityEngine.UI.Toggle>().isOn);
            Assert.False(Host.Find("SettingsNormal").GetComponent<UnityEngine.UI.Toggle>().isOn);
        }
    }
}
