/*
 * Wobbles local scale around 1 on the chosen axes with scale = 1 + amount * sin(time * speed):
 * amount 0.01 swings between 0.99 and 1.01, and speed 50 radians per second repeats about every
 * 0.126 seconds. An axis that is not shaken keeps its current value, z is always set to 1, and
 * with neither flag set the scale is left alone.
 */
using UnityEngine;

public class ScaleShake : MonoBehaviour
{
    public bool xShake;
    public bool yShake;
    
    public int speed = 50;
    public float amount = 0.01f;
    private void Update()
    {
        var scale = Mathf.Sin(Time.time * speed) * amount + 1;
        if (xShake)
        {
            if (yShake)
            {
                gameObject.transform.localScale = new Vector3(scale, scale, 1);
            }
            else
            {
                gameObject.transform.localScale = new Vector3(scale, transform.localScale.y, 1);
            }
        }
        else
        {
            if (yShake)
            {
                if (xShake)
                {
                    gameObject.transform.localScale = new Vector3(scale, scale, 1);
                }
                else
                {
                    gameObject.transform.localScale = new Vector3(transform.localScale.x, scale, 1);
                }
            }
        }
    }
}
