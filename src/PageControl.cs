/*
 * Holds a pair of page buttons, a page label and a blocker overlay, letting callers turn the
 * blocker on and off and swap the buttons' click actions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class PageControl : MonoBehaviour {
    public Button increaseBtn, decreaseBtn;
    public Text pageNumberTxt;
    public GameObject blocker;

    internal void EnableBlocker(bool v) {
        blocker.SetActive(v);
    }

    internal void RemoveListeners() {
        increaseBtn.onClick.RemoveAllListeners();
        decreaseBtn.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Adds to whatever is already attached. Call RemoveListeners first to replace a button's
    /// action.
    /// </summary>
    internal void AddListeners(UnityAction action,bool increase) {
        if (increase) {
            increaseBtn.onClick.AddListener(action);
        } else {
            decreaseBtn.onClick.AddListener(action);
        }
    }
}
