/*
 * Rotates the object about z so it stops on a chosen slot of the wheel. Start divides a full turn
 * by the prize count to get the slot angle. Both start methods read the slot from gameItemNumber
 * at index temp, add randomTime whole turns forward or backward, and run SpinTheWheel.
 * SpinTheWheel eases from the current angle along the first animation curve and then snaps to the
 * exact end.
 */
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using UnityEngine.UI;

public class SpinWheelnew : MonoBehaviour
{

 


    public List<int> prize = new List<int>();

    public List<AnimationCurve> animationCurves = new List<AnimationCurve>();


    private float anglePerItem;
    public int randomTime;

    private int itemNumber;



    public int[] gameItemNumber;
    public int temp = 0;

    public bool plus = true;

    private float maxAngle;
    public float swNum;

    void Start()
    {
        float val = prize.Count;
        // For example, 12 prizes give 30 degrees per slot.
        anglePerItem = 360 / val;
    }

    void WheelSpin()
    {

    }


    public void startRotationImmediate(string number,int wheelIndex)
    {
        
        itemNumber = gameItemNumber[temp];

        if (plus)
        {
            // For example, randomTime 3 and slot 4 at 30 degrees give 1080 + 120 = 1200 degrees;
            // with plus false they give -1080 + 120 = -960.
            maxAngle = ((360 * randomTime) + (itemNumber * anglePerItem));
        }
        else
        {
            maxAngle = ((-360 * randomTime) + (itemNumber * anglePerItem));

        }
        
        // A time of 0 skips the easing loop, so the wheel jumps straight to the end angle.
        StartCoroutine(SpinTheWheel(0, maxAngle, number,wheelIndex));
    }
    public void startRotation(string number, int wheelIndex)
    {
        itemNumber = gameItemNumber[temp];

        if (plus)
        {
            maxAngle = ((360 * randomTime) + (itemNumber * anglePerItem));
        }
        else
        {
            maxAngle = ((-360 * randomTime) + (itemNumber * anglePerItem));

        }

        StartCoroutine(SpinTheWheel(swNum * randomTime, maxAngle, number,wheelIndex));
    }
    IEnumerator SpinTheWheel(float time, float maxAngle,string number,int wheelIndex)
    {

        float timer = 0f;

        float startAngle = transform.eulerAngles.z;
        // Turning the target into a change from the current angle makes the final angle equal the
        // requested one whatever the starting rotation; e.g. start 90 and target 1200 give a
        // change of 1110.
        maxAngle = maxAngle - startAngle;

        int animationCurveNumber = 0;
        while (timer < time)
        {
            // The curve is evaluated on the elapsed fraction from 0 to 1, and its value scales the
            // whole change.
            float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
            transform.eulerAngles = new Vector3(0, 0, angle + startAngle);
            timer += Time.deltaTime;

            yield return 0;
        }

        // This last assignment removes any gap left by the final frame's timer overshoot or by the
        // curve's end value.
        transform.eulerAngles = new Vector3(0, 0, maxAngle + startAngle);
      
    }




}
