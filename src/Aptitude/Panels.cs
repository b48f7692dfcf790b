/*
 * Lobby screen components wire their own buttons in Awake and pass the player's actions on to
 * SFSConnect or UIManager: the popup, login, game list, password change and header. Each Awake
 * removes a button's listeners before adding its own, so the button ends with one handler set from
 * code. The login panel learns of failed logins through SFSConnect's onLoginError event, which it
 * subscribes to in Start, after the scene's Awake calls have run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Aptitude
{
    // The popup: a title (ALERT or MESSAGE), the text and a close button.
    public class PopupManager : MonoBehaviour
    {
        public enum PopupType { ALERT, MESSAGE }

        public GameObject popup;
        public Text titleTxt;
        public Text msgTxt;
        public Button closeBtn;

        void Awake()
        {
            // RemoveAllListeners clears only listeners added from code; ones set in the Inspector
            // stay.
            closeBtn.onClick.RemoveAllListeners();
            closeBtn.onClick.AddListener(() => { popup.SetActive(false); });
        }

        public void ShowPopup(PopupType type, string msg)
        {
            titleTxt.text = type.ToString();
            msgTxt.text = msg;
            popup.SetActive(true);
        }
    }

    public class LoginPanel : MonoBehaviour
    {
        public InputField userNameInput;
        public InputField passwordInput;
        public Button loginBtn;

        void Awake()
        {
            loginBtn.onClick.RemoveAllListeners();
            loginBtn.onClick.AddListener(OnLogin);
        }

        void Start()
        {
            SFSConnect.Instance.onLoginError += OnLoginError;
        }

        void OnLogin()
        {
            SFSConnect.Instance.SendLoginRequest(userNameInput.text, passwordInput.text);
            // The password field is emptied as soon as the request goes, before any reply; the
            // user name stays for another try.
            passwordInput.text = string.Empty;
        }

        void OnLoginError(string msg, string code)
        {
            Debug.Log("login error " + code + ": " + msg);
            // The error code goes only to the log; the player sees the message in an ALERT popup.
            UIManager.Instance.ShowPopup(PopupManager.PopupType.ALERT, msg);
        }

        public void EnableInputFields(bool enable)
        {
            userNameInput.interactable = enable;
            passwordInput.interactable = enable;
            loginBtn.interactable = enable;
        }
    }

    // The lobby: one GameIcon per game room (GameIcon.gameName is the room name).
    public class LobbyPanel : MonoBehaviour
    {
        public GameIcon[] gameIcons;

        public void OnLobbyJoined()
        {
            // Every icon's visibility is set on each call: shown when its game is among the
            // player's assigned games, hidden otherwise.
            foreach (GameIcon icon in gameIcons)
                icon.gameObject.SetActive(GameController.Instance.assginedGames.Contains(icon.gameName));
        }

        public void CloseAllSelectionPanel()
        {
            foreach (GameIcon icon in gameIcons)
                icon.EnableGameSelectionPanel(false, true);
        }
    }

    public class PasswordChangePanel : MonoBehaviour
    {
        public InputField oldPasswordInput;
        public InputField newPasswordInput;
        public Button changeBtn;
        public Button closeBtn;

        void Awake()
        {
            changeBtn.onClick.RemoveAllListeners();
            changeBtn.onClick.AddListener(OnChange);
            closeBtn.onClick.RemoveAllListeners();
            closeBtn.onClick.AddListener(() => { gameObject.SetActive(false); });
        }

        void OnChange()
        {
            // Both fields are cleared right after sending, whatever the server replies.
            SFSConnect.Instance.SendChangePassLoginRequest(GameController.Instance.userName, oldPasswordInput.text, newPasswordInput.text);
            oldPasswordInput.text = string.Empty;
            newPasswordInput.text = string.Empty;
        }
    }

    public class HeaderPanel : MonoBehaviour
    {
        public Text userNameTxt;
        public Text balanceTxt;
        public Button logoutBtn;
        public Button infoBtn;
        public Button settingsBtn;
        public Button passwordBtn;
        public GameObject headerButtonBlocker;

        void Awake()
        {
            logoutBtn.onClick.RemoveAllListeners();
            // The logout goes straight to the server; the other buttons open UIManager's info
            // dialog, the settings panel or the password panel.
            logoutBtn.onClick.AddListener(() => { SFSConnect.Instance.SendLogoutRequest(); });
            infoBtn.onClick.RemoveAllListeners();
            infoBtn.onClick.AddListener(() => { UIManager.Instance.OnInfoPressed(); });
            settingsBtn.onClick.RemoveAllListeners();
            settingsBtn.onClick.AddListener(() => { UIManager.Instance.settingsPanel.EnablePanel(true); });
            passwordBtn.onClick.RemoveAllListeners();
            passwordBtn.onClick.AddListener(() => { UIManager.Instance.passwordChangePanel.gameObject.SetActive(true); });
        }
    }
}
