using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{

    public void EnablePanel(bool enable) { }
}
