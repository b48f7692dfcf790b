using System.Collections.Generic;
using UnityEngine;

namespace DC1
{
    public class ButtonDC : MonoBehaviour
    {
        public List<int> betHistory = new List<int>();
    }
}
