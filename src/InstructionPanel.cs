/*
 * Keeps a static reference to the last panel that ran Awake, with its background image and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstructionPanel : MonoBehaviour
{
    public Image BG;
    public Text Txt;

    public static InstructionPanel instance
    {
        get; set;
    }

    void Awake()
    {
        instance = this;
    }
}
