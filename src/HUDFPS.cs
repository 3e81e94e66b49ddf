using UnityEngine;
using UnityEngine.UI;

public class HUDFPS : MonoBehaviour
{
    // Attach this to a UI Text to make a frames/second indicator.
    //
    // It calculates frames/second over each updateInterval,
    // so the display does not keep changing wildly.
    //
    // It is also fairly accurate at very low FPS counts (<10).
    // We do this not by simply counting frames per interval, but
    // by accumulating FPS for each frame. This way we end up with
    // correct overall FPS even if the interval renders something like
    // 5.5 frames.


    public float updateInterval = 0.5F;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    Text textFPS;

    void Start()
    {
        timeleft = updateInterval;
        textFPS = gameObject.GetComponent<Text>();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        timeleft -= Time.deltaTime;
        // timeScale/deltaTime gives the scaled FPS for this frame; a paused game (timeScale 0)
        // adds zeros and shows 0 FPS.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            // The shown value is the mean of per-frame FPS, e.g. frames at 20 and 40 FPS show
            // 30.00, not the harmonic frame rate.
            string format = System.String.Format("{0:F2} FPS", fps);
            textFPS.text = format;

            // Colour bands: below 15 red, 15 up to 25 yellow, 25 and above green.
            if (fps < 15)
            {
                textFPS.color = Color.red;
            }
            else if (fps < 25)
            {
                textFPS.color = Color.yellow;
            }
            else
            {
                textFPS.color = Color.green;
            }

            // The interval is reset to full instead of carrying over the overshoot, so each
            // interval runs slightly long.
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
