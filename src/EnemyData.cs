/// <summary>
/// One enemy row from EnemyStats; every value is kept encrypted.
/// </summary>
public class EnemyData {
	public string dataMaxHP;
	public string dataAttackDamage;
	public string dataArrowDamage;
	public string dataAttackdelayTime;
	public string dataPoint;
}
