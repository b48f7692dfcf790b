using UnityEngine;

namespace EuropeanRoulette2
{
    public class Button_RT : MonoBehaviour
    {
        public void Undo() { }
    }
}
