using System;
using UnityEngine;
using UnityEngine.UI;

// A day picker: child 0 is the picker (previous/next day), dateTxt shows the chosen day.
public class CalendarController : MonoBehaviour
{
    // The chosen day as the report requests send it: its midnight counted as UTC, in ms since 1970.
    public string date = string.Empty;
    public Text dateTxt;
    DateTime day;

    void Awake()
    {
        if (date == string.Empty) Reset();
    }

    public void Reset()
    {
        SetDay(DateTime.Today);
    }

    public void OpenPicker()
    {
        transform.GetChild(0).gameObject.SetActive(!transform.GetChild(0).gameObject.activeSelf);
    }

    public void PreviousDay() { SetDay(day.AddDays(-1)); }

    public void NextDay() { SetDay(day.AddDays(1)); }

    void SetDay(DateTime d)
    {
        day = d.Date;
        date = (day - new DateTime(1970, 1, 1)).TotalMilliseconds.ToString("####");
        if (dateTxt) dateTxt.text = day.ToString("dd-MM-yyyy");
    }
}
