/*
 * Tracks lives and the wave label for wave levels. Init loads the lives and the wave count from
 * the level data. MapManager calls UpdateWave at the start of each wave, and UpdateLife removes
 * one life, ending the game at zero.
 */
using Rooster;
using UnityEngine;

public class ModeWave : MonoBehaviour
{

	private static ModeWave instance;
	public GameObject panelNormal;
	public tk2dTextMesh txtLife;
	public tk2dTextMesh txtWave;

	private int numberLife;
	private int totalWave;

	public static ModeWave Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<ModeWave>();
			}
			return instance;
		}
	}

	public int NumberLife { get { return numberLife; } }

	public void Init()
	{
		numberLife = LevellManager.Instance.levelData.life;
		totalWave = LevellManager.Instance.levelData.waves.Length;
		panelNormal.SetActive(true);
		txtLife.gameObject.SetActive(true);
		txtLife.text = numberLife.ToString();
	}

	public void StartWave()
	{
		txtWave.gameObject.SetActive(true);
	}

	public void UpdateWave(int wave)
	{
        // wave is one-based: with 5 waves, waves 1 to 4 show a count label and wave 5 shows a
        // separate decoded text.
        if(wave == totalWave)
        {
            txtWave.text = EncryptManager.decode("MjsvL2JNNi8+aw==");
        }
        else
        {
            txtWave.text = EncryptManager.decode("IxMXCw5XQQ==") + wave + EncryptManager.decode("VF1B") + totalWave;
        }

		// Each wave start while lives remain adds a pass-wave achievement entry.
		if(numberLife > 0)
		{
			SingletonGame<AchivementManager>.Instance.AddObject(AchivementManager.PassWave);
		}
    }

    public void UpdateLife()
    {
        numberLife--;
        if (numberLife <= 0)
        {
			txtLife.text = "0";
            GameManager.Instance.GameOver();
        }
        else
        {
            txtLife.text = numberLife.ToString();
        }
    }
}
