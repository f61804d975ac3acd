/// <summary>
/// Tag names kept as string constants; Ballloon compares a hit collider's tag to BulletPlayer, and
/// the fish compare to Player. Each value must match a tag defined in the Unity project.
/// </summary>
public class Tags
{
	public const string StaticEnvironment = "StaticEnvironment";

	public const string Coin = "ItemBonus_Coin";

	public const string Enemy = "Enemy";
	public const string CayAnthit = "CayAnthit";

	public const string TrapSaw = "TrapSaw";

	public const string Boss = "Boss";

	public const string BulletPlayer = "BulletPlayer";

	public const string BulletEnemy = "BulletEnemy";

	public const string Through = "Through";

	public const string Player = "Player";

	public const string CheckPoint = "CheckPoint";

	public const string EndMap = "EndMap";

	public const string Traplua = "Traplua";
}
