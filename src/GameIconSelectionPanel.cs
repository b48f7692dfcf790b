/*
 * Holds the options shown under a game icon and pushes each choice into the UI manager. The timer
 * and spin toggles decide whether the time toggle group is visible, the time toggles set the
 * selected time index, and the print toggle sets the printer flag. The play button raises
 * startGame, which GameIcon subscribes to.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class GameIconSelectionPanel : MonoBehaviour {
    [Header("Toggles")]
    public Toggle spinToggle;
    public Toggle timerToggle;

    [Space()]
    public GameObject timeToggleGroup;
    public Toggle[] timerToggles;
    /// <summary>
    /// Index of the last switched-on time toggle found by the scan; it is also copied into
    /// UIManager.gameTimerIndex.
    /// </summary>
    public int timeIndex;

    [Space()]
    public Toggle printToggle;
    public Toggle normalToggle;

    public Button playButton;

    public bool printerGame;

    
        public Action startGame;

    void Awake()
    {
        timerToggle.onValueChanged.RemoveAllListeners();
        timerToggle.onValueChanged.AddListener(UpdateTimerSelectionToggleData);


        spinToggle.onValueChanged.RemoveAllListeners();
        spinToggle.onValueChanged.AddListener(UpdateTimerSelectionToggleData);

        foreach (Toggle t in timerToggles)
        {
            t.onValueChanged.RemoveAllListeners();
            t.onValueChanged.AddListener(UpdateTimeToggleData);
        }

       

        printToggle.onValueChanged.RemoveAllListeners();
        printToggle.onValueChanged.AddListener(UpdateGameTypeToggleData);
       

      

        playButton.onClick.RemoveAllListeners();
        // startGame is invoked without a null check, so a subscriber must be attached before play
        // is pressed.
        playButton.onClick.AddListener(() => {  startGame(); });
    }
    internal void ResetData()
    {

    }

    private void UpdateGameTypeToggleData(bool arg0)
    {
        // Only printToggle has this listener, so normalToggle's state is read only when
        // printToggle changes.
        if (printToggle.isOn && !normalToggle.isOn)
        {

            printerGame = true;

        }
        else
        {
            printerGame = false;
        }
        Aptitude.UIManager.Instance.printerGame = printerGame;
    }


    public void UpdateTimerSelectionToggleData(bool enable)
    {

        // The time choices show only for a timer game that is not also a spin game.
        if (timerToggle.isOn && !spinToggle.isOn)
        {
            timeToggleGroup.SetActive(true);
        }
        else
        {
            timeToggleGroup.SetActive(false);
        }

    }
    internal void EnablePanel(bool v)
    {
        gameObject.SetActive(v);
    }

    public void UpdateTimeToggleData(bool enable)
    {
        // If several toggles are on, the highest index wins; if none is on, timeIndex keeps its
        // previous value.
        for(int i=0;i<timerToggles.Length;i++)
        {
            if (timerToggles[i].isOn)
            {
                timeIndex = i;
            }
        }
        Aptitude.UIManager.Instance.gameTimerIndex = timeIndex;
    }

   
}
