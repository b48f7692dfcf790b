using UnityEngine;

public class ReportNormal : MonoBehaviour
{
    public CalendarController gameHistory0;
    public CalendarController gameHistory1;

    public void OnReportPressed() { }
}
