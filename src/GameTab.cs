/*
 * Holds a tab's title, content object and button; AddButtonListioner replaces any earlier click
 * handler with the given one.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTab : MonoBehaviour {

    public Text titleTxt;

    public GameObject tab;
    public Button tabBtn;


    public void AddButtonListioner(UnityEngine.Events.UnityAction action)
    {
        tabBtn.onClick.RemoveAllListeners();
        tabBtn.onClick.AddListener(action);
    }
}
