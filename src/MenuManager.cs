/*
 * Drives a menu scene through a lazily found singleton. On load it queues two delayed sound cues.
 * Its button handlers play a click sound and then load the game, world or shop scene. Each frame
 * it checks the Escape key, which loads a scene whose name comes from a decoded string.
 */
using UnityEngine;

public class MenuManager: MonoBehaviour {

	#region Singleton: MenuManager
	
	private static MenuManager instance;
	
	public static MenuManager Instance
	{
		get {
			// The lookup runs only while the field is null, so it repeats on each access if no
			// MenuManager exists in the scene.
			if(instance == null)
			{
				instance = (MenuManager)FindObjectOfType(typeof(MenuManager));
			}
			return instance;
		}
	}

	#endregion
    void Awake()
    {
        // Two DOTween sequences play the same decoded sound at 0.05 and 0.56 seconds, so it is
        // heard twice after the scene starts.
        DG.Tweening.DOTween.Sequence().AppendInterval(0.05f).AppendCallback(() => { Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEG")); });
        DG.Tweening.DOTween.Sequence().AppendInterval(0.56f).AppendCallback(() => { Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEG")); });
    }
    public void OnClickPlayGame()
    {
        Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
        Application.LoadLevel(Constants.GAME_SCENE);
    }

    public void OnClickButtonBackToWorld()
    {
        Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
        Application.LoadLevel(Constants.WORLD_SCENE);
    }

    public void OnClickAddMoney()
    {
        Rooster.SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));
        Application.LoadLevel(Constants.SHOP_SCENE);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel(EncryptManager.decode("Ix0TAko+AgsGSw=="));
        }
    }
}
