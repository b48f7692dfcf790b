using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{

   
}
