/*
 * Runs timed levels. Init shows the panel with the level's full time. StartSubTime shows the kill
 * target and starts a once-per-second countdown, and UpdateNumberKill counts kills. When time
 * reaches zero, the result depends only on kills: reaching the level's kill value wins, and fewer
 * loses.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class ModeTimer : MonoBehaviour
{

    private static ModeTimer instance;
    public GameObject panelTimer;
    public tk2dTextMesh txtTimer;
    public tk2dTextMesh txtNumberKill;

    private int totalKill;
    private int totalTime;

    public static ModeTimer Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<ModeTimer>();
            }
            return instance;
        }
    }

    public void Init()
    {
        totalTime = LevellManager.Instance.levelData.time;
        panelTimer.SetActive(true);
        txtTimer.gameObject.SetActive(true);
        txtTimer.text = Utils.ConvertSecondToTimer(LevellManager.Instance.levelData.time);
    }

    public void StartSubTime()
    {
        txtNumberKill.gameObject.SetActive(true);
        txtNumberKill.text = string.Empty + EncryptManager.decode("PxsNAg5dQUFI") + LevellManager.Instance.levelData.kill;
        StartCoroutine(UpdateTimer());
    }

    public void UpdateNumberKill()
    {
        totalKill++;
        txtNumberKill.text = string.Empty + EncryptManager.decode("PxsNAg4=") + totalKill + EncryptManager.decode("VF1B") + LevellManager.Instance.levelData.kill;
    }

    private IEnumerator UpdateTimer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // With a time of 90, the label counts down from 89 to 0 over 90 ticks, and the round
            // then ends.
            totalTime--;
            txtTimer.text = Utils.ConvertSecondToTimer(totalTime);
            if (totalTime <= 0)
            {
                // Stopping all coroutines ends this loop after the current pass, so Winning or
                // GameOver is called only once.
                StopAllCoroutines();
                // win
                if (totalKill >= LevellManager.Instance.levelData.kill)
                {
                    GameManager.Instance.Winning();
                }
                else
                {
                    GameManager.Instance.GameOver();
                }
            }
        }
    }
}
