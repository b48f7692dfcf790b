using System.Collections.Generic;
using UnityEngine;

namespace TC1
{
    public class ButtonTC : MonoBehaviour
    {
        public List<int> betHistory = new List<int>();
    }
}
