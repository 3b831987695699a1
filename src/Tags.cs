/// <summary>
/// Object tags; ENEMY is the tag every enemy carries and MapManager counts.
/// </summary>
public static class Tags
{
    public static readonly string ENEMY = EncryptManager.decode("MRwEA1c=");
}
