using UnityEngine;

public class CalendarController : MonoBehaviour
{
    public string date = string.Empty;

    public void Reset() { }
}
