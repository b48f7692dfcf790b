/*
 * Moves the ball along an ellipse centred on its parent, with half-axes width and height,
 * advancing the angle by speedBall radians per second.
 */
using UnityEngine;

namespace EuropeanRoulette2
{
    public class Ball_RT : MonoBehaviour
    {
        float counter;
        public float speedBall = 5;
        public float width = 200;
        public float height = 200; 
       
        /// <summary>
        /// The angle counter is kept, so new parameters continue from the ball's current angle
        /// instead of restarting.
        /// </summary>
        public void SetballParameters(float w, float h, float s)
        {
            width = w;
            height = h;
            speedBall = s;
        }

        void Update()
        {
            // With speed 5, after one second the counter is 5 rad, giving x = cos(5)*width and y =
            // sin(5)*height.
            counter += Time.deltaTime * speedBall;
            float x = Mathf.Cos(counter) * width;
            float y = Mathf.Sin(counter) * height;
            float z = 0;
            transform.localPosition = new Vector3(x, y, z);
        }
    }
}
