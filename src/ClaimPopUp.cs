/*
 * Lets the user type an ID and claim it through the UI manager. The field is cleared after every
 * press, whether or not anything was sent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClaimPopUp : MonoBehaviour {

    public InputField ticketID;
    public Button claimBtn;


    void Awake()
    {

        claimBtn.onClick.RemoveAllListeners();
        claimBtn.onClick.AddListener(Claim);
    }
	public void Claim()
    {

        string txt = ticketID.text;
        if (txt != string.Empty && txt != null)
        {
            Aptitude.UIManager.Instance.ClaimTicket(txt);

        }


        ticketID.text = string.Empty;
    }



    internal void EnablePanel(bool v)
    {
        gameObject.SetActive(v);
    }
}
