using UnityEngine;
using UnityEngine.UI;

namespace Aptitude
{
    public class PopupManager : MonoBehaviour
    {
        public enum PopupType { ALERT, MESSAGE }

        public void ShowPopup(PopupType type, string msg) { }
    }

    public class LoginPanel : MonoBehaviour
    {
        public void EnableInputFields(bool enable) { }
    }

    public class LobbyPanel : MonoBehaviour
    {
        public void OnLobbyJoined() { }
        public void CloseAllSelectionPanel() { }
    }

    public class PasswordChangePanel : MonoBehaviour
    {
    }

    public class HeaderPanel : MonoBehaviour
    {
        public GameObject headerButtonBlocker;
    }
}
