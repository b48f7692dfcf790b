using GameUtil;
using UnityEngine;

namespace PrinterComponents
{
    public enum PrintType { NEW, REPRINT, CLAIM, CANCEL }

    public class PrintJob : MonoBehaviour
    {
        public void CreateData(GameHistory gh, PrintType type) { }
    }
}
