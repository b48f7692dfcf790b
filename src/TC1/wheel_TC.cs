/*
 * Spins this object around z until it lands on a result. StartRotation maps the result string to a
 * slot through gameItemNumber and sets a target angle of randomTime full turns plus the slot's
 * angle. A coroutine then eases the rotation along the first AnimationCurve over swNum *
 * randomTime seconds and calls OnSpinComplete. StartRotationImmediate jumps straight to the same
 * target without the callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace TC1
{
    public class Wheel_TC : MonoBehaviour
    {
        float anglePerItem;
        public List<int> prize;
        public List<AnimationCurve> animationCurves;
        public bool clockwise;
        public int[] gameItemNumber;
        private int itemNumber;
        private float maxAngle;
        public int randomTime;
        public float swNum;
        public Action<string> OnSpinComplete;


        void Awake()
        {
            // Both operands are int, so the quotient is truncated: 12 prizes give 30 degrees, 7
            // give 51.
            anglePerItem = 360 / prize.Count;
        }

        public void StartRotation(string number)
        {
            // number must parse to an int index into gameItemNumber. With randomTime 3, slot 4 and
            // 30 degrees per item, the target is 1080 + 120 = 1200 clockwise, or -1080 + 120 =
            // -960 otherwise.
            itemNumber = gameItemNumber[int.Parse(number)];

            if (clockwise)
                maxAngle = 360 * randomTime + itemNumber * anglePerItem;
            else
                maxAngle = -360 * randomTime + itemNumber * anglePerItem;


            StartCoroutine(SpinTheWheel(swNum * randomTime, maxAngle, number, false));

        }

        public void StartRotationImmediate(string number)
        {
            itemNumber = gameItemNumber[int.Parse(number)];

            if (clockwise)
                maxAngle = 360 * randomTime + itemNumber * anglePerItem;
            else
                maxAngle = -360 * randomTime + itemNumber * anglePerItem;


            StartCoroutine(SpinTheWheel(0, maxAngle, number, true));

        }

        IEnumerator SpinTheWheel(float time, float maxAngle, string number, bool immidiate)
        {
            float timer = 0.0f;
            float startAngle = transform.eulerAngles.z;
            // The target is made relative to the current angle, so a curve running from 0 to 1
            // ends exactly on it. With time 0 the loop is skipped and the last line sets the angle
            // directly.
            maxAngle -= startAngle;

            int animationCurveNumber = 0;
            while (timer < time)
            {
                //to calculate rotation
                float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
                transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
                timer += Time.deltaTime;

                yield return 0;
            }
            // The callback fires before the final angle is snapped into place.
            if (!immidiate && OnSpinComplete != null)
            {
                OnSpinComplete(number);
            }

            transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
        }

        internal void Reset()
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }

    }
}
