/*
 * Drives a hidden console screen. When enabled, it fades the background from green to black and
 * redraws a grid of random 0s and 1s every 0.04 seconds. In debug mode the staging and live
 * buttons are shown and any tap closes the console. Otherwise nine taps, each within 0.5 seconds
 * of the last, start a second phase. That phase fades again, then shows cr_constants.FINAL as
 * growing rows of random glyphs and replaces them with the real text one row at a time. Both close
 * paths reset the shared counters and ask CrossSceneUIHandler to hide the console.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;

public class cr_handler : MonoBehaviour
{
	/// <summary>
	/// Read in OnEnable to show or hide the staging and live buttons, and on each tap to close at
	/// once.
	/// </summary>
	public static bool IsDebug;

    /// <summary>
    /// Raised whenever FadeOutGreenScreen finishes. TransiteToPhase2 subscribes StartPhase2 to it,
    /// and StartPhase2 removes itself on that firing.
    /// </summary>
    public static event Action GreenScreenFadedOut;

    public Color ColorBlack;
    public Color ColorGreen;

    public Image BG;
    public Text txt1;
    public Text txt2;
    public Text CounterTXT;

    public GameObject StagingBtn;
    public GameObject LiveBtn;

    /// <summary>
    /// While true, updateT1 restarts itself after each wait. TransiteToPhase2 clears it to end the
    /// loop, and both close paths set it back for the next opening.
    /// </summary>
    bool NeedToUpdateT1 = true;
    string t1, t2;
    WaitForEndOfFrame weof;
    WaitForSeconds wfs;

    /// <summary>
    /// Counts how many FINAL rows the phase two steps draw on each pass.
    /// </summary>
    int frame;
    int taps = 0;

    bool PreventTap;

    void Awake()
    {
        weof = new WaitForEndOfFrame();
        wfs = new WaitForSeconds(0.04f);
    }

    void OnEnable()
    {
        txt1.gameObject.SetActive(true);
        BG.color = ColorGreen;
        CounterTXT.text = string.Empty;

        StartCoroutine(FadeOutGreenScreen(0.05f));
        StartCoroutine("updateT1");

        StagingBtn.SetActive(IsDebug);
        LiveBtn.SetActive(IsDebug);
    }

    public void OnTaped()
    {
        if (PreventTap)
            return;


        if(IsDebug)
        {
            CloseImidiately();
            return;
        }

        // Taps 1 to 8 raise taps to 8, and the ninth tap takes this branch. From the fifth tap the
        // counter shows 4, 3, 2, 1.
        if (taps > 7)
        {
            PreventTap = true;
            taps = 0;
            // Stops the pending close so the reset cannot end phase two. PreventTap then holds off
            // taps until ProcessPhase2_Scene2 finishes.
            StopCoroutine("CloseConsole");
            TransiteToPhase2();
            CounterTXT.text = string.Empty;
        }
        else
        {
            if (taps >= 4)
                CounterTXT.text = (8 - taps) + string.Empty;

            taps++;
            // Restarting it by name on every tap means the console closes, and the count resets,
            // only after 0.5 seconds without a tap.
            StopCoroutine("CloseConsole");
            StartCoroutine("CloseConsole");
        }
    }

    public void OnStaginClicked()
    {
        DAO.IsInDebugMode = true;

        // The save happens before the transition is requested, and the server fetch waits for the
        // show animation's event.
        DAO.Instance.LOCAL.SaveAll(true);

        // Subscribed just before showing and removed in OnSceneTransitionShown, so each click
        // handles one shown event.
        AnimationEvents.OnSceneTransitionShownEvent += OnSceneTransitionShown;
        SceneTransitionContainer.Instance.showTransition();
    }

    public void OnLiveClicked()
    {
        DAO.IsInDebugMode = false;

        DAO.Instance.LOCAL.SaveAll(true);

        AnimationEvents.OnSceneTransitionShownEvent += OnSceneTransitionShown;
        SceneTransitionContainer.Instance.showTransition();
    }

    void OnSceneTransitionShown()
    {
        AnimationEvents.OnSceneTransitionShownEvent -= OnSceneTransitionShown;

        DAO.Instance.SERVER.GetData();

        CloseImidiately();
    }

    IEnumerator CloseConsole()
    {
        yield return new WaitForSeconds(0.5f);

        taps = 0;
        frame = 0;
        NeedToUpdateT1 = true;
        txt2.text = string.Empty;
        t1 = string.Empty;
        t2 = string.Empty;
        PreventTap = false;
        CounterTXT.text = string.Empty;

        CrossSceneUIHandler.Instance.ConsoleHide();
    }

    private void CloseImidiately()
	{
        taps = 0;
        frame = 0;
        NeedToUpdateT1 = true;
        txt2.text = string.Empty;
        t1 = string.Empty;
        t2 = string.Empty;
        PreventTap = false;
        CounterTXT.text = string.Empty;

        CrossSceneUIHandler.Instance.ConsoleHide();
	}

    IEnumerator updateT1()
    {
        t1 = string.Empty;

        // Both loops use <=, so the grid has NUM_OF_LINES + 1 rows of NUM_OF_CHARS + 1 digits. Two
        // spaces go before every column index that is a multiple of 6, such as 6, 12 and 18.
        for (int y = 0; y <= cr_constants.NUM_OF_LINES; y++)
        {
            for (int x = 0; x <= cr_constants.NUM_OF_CHARS; x++)
            {
                if(x!=0)
                    if(x%6==0)
                        t1 +="  ";

                // Each digit is 0 or 1.
                t1 += UnityEngine.Random.Range(0, 2) + string.Empty;
            }
            t1 += "\n";
        }

        txt1.text = t1;

        // wait for 0.04s
        yield return wfs;

        // refresh
        if (NeedToUpdateT1)
        {
            StartCoroutine("updateT1");
        }
    }

    IEnumerator FadeOutGreenScreen(float speed)
    {
        // One step runs per end of frame, about 20 frames at 0.05 and 40 at 0.025. Black is set
        // after the loop so the fade ends on ColorBlack whatever the last step was.
        for (float i = 0.0f; i < 1.0f; i += speed)
        {
            BG.color = Color.Lerp(ColorGreen, ColorBlack, i);
            yield return weof;
        }

        BG.color = ColorBlack;

        if (GreenScreenFadedOut != null)
            GreenScreenFadedOut();
    }

    void TransiteToPhase2()
    {
        BG.color = ColorGreen;

        NeedToUpdateT1 = false;
        txt1.gameObject.SetActive(false);
        GreenScreenFadedOut += StartPhase2;

        // Resetting to green restarts the flash, and fading at 0.025 takes twice as many steps as
        // the opening fade.
        StartCoroutine(FadeOutGreenScreen(0.025f));
    }

    void StartPhase2()
    {
        // Unsubscribing first keeps later fades, such as the one the next OnEnable starts, from
        // starting phase two again.
        GreenScreenFadedOut -= StartPhase2;

        frame = 1;
        StartCoroutine(ProcessPhase2_Scene1());
    }

    IEnumerator ProcessPhase2_Scene1()
    {
        // 1) Build Random texts

        t2 = string.Empty;

        // generate total chars
        for (int i = 0; i < frame; i++)
        {
            // A row longer than one character becomes that many random glyphs, and an empty or
            // one-character row becomes a single glyph, so spacer rows still show one moving
            // glyph.
            if (cr_constants.FINAL[i].Length > 1)
                for (int char_count = 0; char_count < cr_constants.FINAL[i].Length; char_count++)
                {
                    t2 += cr_constants.RandomChar;
                }
            else
            {
                t2 += cr_constants.RandomChar;
            }

            t2 += "\n";
        }

        txt2.text = t2;

        // 2) refresh
        frame = frame + 1;

        // wait for 0.04s
        yield return wfs;

        // refresh
        if (frame < cr_constants.FINAL.Length)
        {
            // Scene 1 starts at frame 1 and adds one row per pass, so with 40 rows its last pass
            // draws 39 rows. Scene 2 then starts over at frame 1 and always draws every row.
            StartCoroutine(ProcessPhase2_Scene1());
        }
        else // 3) start new scene 2 transition
        {
            frame = 1;
            StartCoroutine(ProcessPhase2_Scene2());

        }
    }

    IEnumerator ProcessPhase2_Scene2()
    {
        //1) show! final text
        t2 = string.Empty;

        // generate total chars
        for (int i = 0; i < cr_constants.FINAL.Length; i++)
        {
            // original text frame
            if (i < frame)
            {
                // Rows above frame show their real text and the rest stay scrambled, so each pass
                // reveals one more row from the top.
                t2 += cr_constants.FINAL[i];
            }
            else //  random text frame
            {
                if (cr_constants.FINAL[i].Length > 1)
                    for (int char_count = 0; char_count < cr_constants.FINAL[i].Length; char_count++)
                    {
                        t2 += cr_constants.RandomChar;
                    }
                else
                {
                    t2 += cr_constants.RandomChar;
                }
            }

            t2 += "\n";
        }

        txt2.text = t2;

        // 2) refresh
        frame = frame + 1;

        // wait for 0.04s
        yield return wfs;

        // refresh, up to the step that shows every line; taps come back once it is done
        if (frame <= cr_constants.FINAL.Length)
        {
            StartCoroutine(ProcessPhase2_Scene2());

        }
        else
        {
            PreventTap = false;
        }
    }
}
