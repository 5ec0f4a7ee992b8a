/*
 * Tints the main camera's background to match the top card among this object's children, with an
 * optional white flash. Each frame Update takes the last child's name up to the first underscore,
 * so a top card named "blue_7" gives "blue", and lerps toward the matching color field. Any other
 * prefix lerps toward black. Setting flashWhite starts a timed sequence: fade to white, call
 * GameManager.switchArrows once, hold white, then resume color tracking.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class BackgroundColor : MonoBehaviour
{

    /// <summary>
    /// Single shared instance; a second copy that finds another instance in Start destroys its own
    /// GameObject.
    /// </summary>
    public static BackgroundColor instance;

    public Color red;
    public Color blue;
    public Color green;
    public Color yellow;
    public Color black;

    public bool flashWhite;
    private bool stayWhite;

    public float colorChangeSpeed = 50f;
    public float maxWhiteTime = 1f;
    public float maxTimeWhite = 1f;
    private float whiteTime;
    private float timeWhite;


    void Start()
    {
        if (instance && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    void Update()
    {
        // The top most card
        if (transform.childCount == 0)
            return;

        var cardColor = transform.GetChild(transform.childCount - 1).name.Split('_')[0];

        if (flashWhite)
        {
            // Color.Lerp clamps its factor to 1. With colorChangeSpeed 50 at 60 fps the factor is
            // 50/60 ≈ 0.83, so each frame closes about 83% of the remaining gap, and a frame
            // slower than 1/50 s jumps straight to the target.
            Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, Color.white, Time.deltaTime * colorChangeSpeed);
            if (whiteTime >= maxWhiteTime)
            {
                Camera.main.backgroundColor = Color.white;
                flashWhite = false;
                whiteTime = 0f;
                GameManager.instance.switchArrows();
                stayWhite = true;
            }
            else
            {
                whiteTime += Time.deltaTime;
            }
        }
        else
        {
            // During the hold the background is left untouched, so it stays white for maxTimeWhite
            // seconds before card colors take over again.
            if (stayWhite)
            {
                if (timeWhite >= maxTimeWhite)
                {
                    timeWhite = 0f;
                    stayWhite = false;
                }
                else
                {
                    timeWhite += Time.deltaTime;
                }
            }
            else
            {
                if (cardColor == "red")
                {
                    Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, red, Time.deltaTime * colorChangeSpeed);
                }
                else if (cardColor == "blue")
                {
                    Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, blue, Time.deltaTime * colorChangeSpeed);
                }
                else if (cardColor == "green")
                {
                    Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, green, Time.deltaTime * colorChangeSpeed);
                }
                else if (cardColor == "yellow")
                {
                    Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, yellow, Time.deltaTime * colorChangeSpeed);

                }
                else
                {
                    Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, black, Time.deltaTime * colorChangeSpeed);
                }
            }

        }


    }


}
