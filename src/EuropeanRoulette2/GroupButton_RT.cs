using UnityEngine;

namespace EuropeanRoulette2
{
    public class GroupButton_RT : MonoBehaviour
    {
        public void Undo() { }
    }
}
