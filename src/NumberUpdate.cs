/*
 * Renames each direct child at Start with a running number that begins at StartNumber and rises by
 * one per child. Numbers up to 9 take the attachNumber prefix. Higher ones take attachNumber2 when
 * it is not null, or otherwise just the bare number. In the two prefixed cases the new name is
 * also copied into the first UI Text under the child, which is then centred, sized and coloured.
 */
using System;
using UnityEngine;

public class NumberUpdate : MonoBehaviour
{

    public int StartNumber;
    public String attachNumber;
    public String attachNumber2;
	void Start () {
        NumberChildren();

	}
	
	void Update () {
	
	}

    void NumberChildren()
    {
        int childs = transform.childCount;

        for (int i = 0; i < childs; i++)
        {
            // Example with StartNumber 8, attachNumber "0" and attachNumber2 "": the children
            // become "08", "09", "10", "11". Each child named in these two branches needs a Text
            // under it.
            if (StartNumber <= 9)
            {
                transform.GetChild(i).name = attachNumber + StartNumber.ToString();
                transform.GetChild(i).GetComponentInChildren<UnityEngine.UI.Text>().text = transform.GetChild(i).name;
                transform.GetChild(i).GetComponentInChildren<UnityEngine.UI.Text>().alignment = TextAnchor.MiddleCenter;
                transform.GetChild(i).GetComponentInChildren<UnityEngine.UI.Text>().fontSize = 18;
                transform.GetChild(i).GetComponentInChildren<UnityEngine.UI.Text>().color = Color.black;
            }
            else if (attachNumber2 != null)
            {
                transform.GetChild(i).name = attachNumber2 + StartNumber.ToString();
                transform.GetChild(i).GetComponentInChildren<UnityEngine.UI.Text>().text = transform.GetChild(i).name;
                transform.GetChild(i).GetComponentInChildren<UnityEngine.UI.Text>().alignment = TextAnchor.MiddleCenter;
                transform.GetChild(i).GetComponentInChildren<UnityEngine.UI.Text>().fontSize = 18;
                transform.GetChild(i).GetComponentInChildren<UnityEngine.UI.Text>().color = Color.black;
            }
            else
            {
                transform.GetChild(i).name = StartNumber.ToString();
            }
            // The field itself is advanced, so after Start it holds one past the last number given
            // out.
            StartNumber++;
        }

    }
	

}
