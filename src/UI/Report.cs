using UnityEngine;

namespace UI
{
    public class Report : MonoBehaviour
    {
        public void OnReportPressed() { }
    }
}
