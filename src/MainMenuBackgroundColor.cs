/*
 * Cycles the main camera's background through six one-second phases: red, yellow, green, blue,
 * green and yellow. It eases toward each color with a speed-scaled lerp, then starts over.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class MainMenuBackgroundColor : MonoBehaviour
{
    public Color32 red;
    public Color32 blue;
    public Color32 green;
    public Color32 yellow;

    public float colorChangeSpeed = 50f;

    private float timeInLoop;


    void Update()
    {
        // Bands share their edges and the earlier band wins, so at exactly 1.0 s the red branch
        // still runs. Once timeInLoop passes 6, the final branch resets it to 0 without changing
        // the color that frame.
        if (timeInLoop >= 0f && timeInLoop <= 1f)
        {
            timeInLoop += Time.deltaTime;
            // The Color32 fields convert to Color for Lerp. With colorChangeSpeed 50 the factor
            // reaches 1 at 50 fps or lower, which snaps straight to the target.
            Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, red, Time.deltaTime * colorChangeSpeed);
        } else if (timeInLoop >= 1f && timeInLoop <= 2f)
        {
            timeInLoop += Time.deltaTime;
            Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, yellow, Time.deltaTime * colorChangeSpeed);
        } else if (timeInLoop >= 2f && timeInLoop <= 3f)
        {
            timeInLoop += Time.deltaTime;
            Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, green, Time.deltaTime * colorChangeSpeed);
        } else if (timeInLoop >= 3f && timeInLoop <= 4f)
        {
            timeInLoop += Time.deltaTime;
            Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, blue, Time.deltaTime * colorChangeSpeed);
        } else if (timeInLoop >= 4f && timeInLoop <= 5f)
        {
            timeInLoop += Time.deltaTime;
            Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, green, Time.deltaTime * colorChangeSpeed);
        } else if (timeInLoop >= 5f && timeInLoop <= 6f) {
            timeInLoop += Time.deltaTime;
            Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, yellow, Time.deltaTime * colorChangeSpeed);
        } else {
            timeInLoop = 0f;
        }
    }
}
