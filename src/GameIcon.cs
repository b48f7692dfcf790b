/*
 * Lobby icon for one game. Hovering shows its highlight image and title, and a click, or the
 * selection panel's play action, joins a server room for the game. Awake wires both the button and
 * the panel's startGame action to OnClickGame and starts the icon hidden at normal size.
 * EnableGameSelectionPanel either closes the other panels, opens this one and widens the icon, or
 * shrinks the icon and closes the panel once the tween ends; the disable flag overrides both and
 * resets at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class GameIcon : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{



    public enum IconState
    {
        IDLE,SELECTION
    }
    public IconState iconState = IconState.IDLE;

    [Header("Button Scaling")]
    public Vector3 normalScale;
    public Vector3 expandingScale;

    [Space()]
    public string gameName;
    public Sprite highlightSprite;
    public Sprite normalSprite;

    public Button gameButton;

    public GameIconSelectionPanel gameSelectionPanel;

    [Space()]
    public string gameTitle;
    public Text titleTxt;




    bool normalGame;

    void Awake()
    {


        gameButton.onClick.RemoveAllListeners();
        gameButton.onClick.AddListener(()=> { OnClickGame(); });

        GetComponent<RectTransform>().sizeDelta = normalScale;
        transform.localScale = new Vector3(1, 1, 1);

        if (normalSprite != null)
        {
            GetComponent<Image>().sprite = normalSprite;
        }

        // This routes the panel's play button here, so it joins the same room as clicking the
        // icon.
        gameSelectionPanel.startGame += OnClickGame;

        // The Image serves as the hover highlight: it is hidden here and toggled by pointer enter
        // and exit.
        GetComponent<Image>().enabled = false;

        titleTxt.text = string.Empty;
    }


    public void EnableGameSelectionPanel(bool enable,bool disable)
    {
        if (disable)
        {

            GetComponent<RectTransform>().sizeDelta = normalScale;
            gameSelectionPanel.ResetData();
           gameSelectionPanel.EnablePanel(false);
        }
        else
        {



            if (enable)
            {

                // Closing every selection panel first leaves only this icon's panel open.
                Aptitude.UIManager.Instance.lobbyPanel.CloseAllSelectionPanel();
                gameSelectionPanel.EnablePanel(true);
                LeanTween.size(gameObject.GetComponent<RectTransform>(), new Vector2(450, 200), 0.5f);
            }
            else
            {

                // The panel is hidden only after the 0.5 s shrink finishes, so it stays visible
                // during the animation.
                LeanTween.size(gameObject.GetComponent<RectTransform>(), new Vector2(250, 200), 0.5f).setOnComplete(() => { gameSelectionPanel.EnablePanel(false); });

            }
        }
    }


    public void OnPointerClick(PointerEventData eventData)
    {
      

      


    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        GetComponent<Image>().enabled = true;
        titleTxt.text = gameTitle;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GetComponent<Image>().enabled = false;
        titleTxt.text = string.Empty;
    }


    void OnClickGame()
    {

        
        GetComponent<Image>().enabled = false;
        if (gameName != string.Empty)
        {
            // When normalGame is true the device type is forced to NORMAL; otherwise it follows
            // the UI manager's printerGame flag.
            Aptitude.UIManager.Instance.deviceType = normalGame ? GameUtil.GameDeviceType.NORMAL : Aptitude.UIManager.Instance.printerGame ? GameUtil.GameDeviceType.TICKET_PRINTER : GameUtil.GameDeviceType.NORMAL;
            Aptitude.UIManager.Instance.timerType = gameSelectionPanel.timerToggle.isOn ? GameUtil.GameTimerType.GAME_TIMER : GameUtil.GameTimerType.ROUND;
            // When normalGame is true the timer index passed is fixed at 2; otherwise it is the
            // index chosen with the panel's time toggles.
            Aptitude.SFSConnect.Instance.JoinRoom(gameName, Aptitude.UIManager.Instance.printerGame, normalGame?2: Aptitude.UIManager.Instance.gameTimerIndex);
        }
     
    }
    /// <summary>
    /// Maps toggle indices 0 to 3 to 2, 4, 6 and 8, and any other index to 0; for example, index 2
    /// gives 6.
    /// </summary>
    int getGameTime(int index)
    {
        int time = 0;
        switch (index)
        {
            case 0:
                time = 2;
                break;
            case 1:
                time = 4;
                break;
            case 2:
                time = 6;
                break;
            case 3:
                time = 8;
                break;
        } 
        return time;
    }
}
