using System;

/// <summary>
/// One achievement tier: id is the tier index within its title, currentNumber the progress toward
/// maxNumber, coinReward what it pays and aGoogleGame its Play Games id.
/// </summary>
[Serializable]
public class AchivementGame
{
    public int id;
    public string title;
    public int maxNumber;
    public int coinReward;
    public string aGoogleGame;
    public int currentNumber;
}
