/*
 * Panel with a pair of toggles that choose between ticket-printer and normal games. Opening it
 * copies the UI manager's printerGame flag into the toggles without firing listeners, and any
 * later toggle change writes the flag back. The close button hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    // The device/print choice: print games (ticket printer) or normal games.
    public Toggle printToggle;
    public Toggle normalToggle;
    public Button closeBtn;

    void Awake()
    {
        printToggle.onValueChanged.AddListener(UpdateGameType);
        normalToggle.onValueChanged.AddListener(UpdateGameType);
        closeBtn.onClick.RemoveAllListeners();
        closeBtn.onClick.AddListener(() => { EnablePanel(false); });
    }

    public void EnablePanel(bool enable)
    {
        if (enable)
        {
            printToggle.SetIsOnWithoutNotify(Aptitude.UIManager.Instance.printerGame);
            normalToggle.SetIsOnWithoutNotify(!Aptitude.UIManager.Instance.printerGame);
        }
        gameObject.SetActive(enable);
    }

    void UpdateGameType(bool on)
    {
        // Printer mode needs print on and normal off; both on or both off count as normal.
        Aptitude.UIManager.Instance.printerGame = printToggle.isOn && !normalToggle.isOn;
    }
}
