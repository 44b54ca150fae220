/*
 * Value types describing a wave: each mData pairs an enemy name with a respawn time, both kept as
 * strings, and WaveData holds a list of them plus a count.
 */
using System.Collections.Generic;

public struct mData
{
    string _enemyName;
    string _respawnTime;

    public mData(string _enemy, string _respawn)
    {
        _enemyName = _enemy;
        _respawnTime = _respawn;
    }
    public string EnemyName
    {
        get { return _enemyName; }
        set { _enemyName = value; }
    }
    public string RespawnTime
    {
        get { return _respawnTime; }
        set { _respawnTime = value; }
    }
}

public struct WaveData
{
    
    int _iEnumeyCount;
	/// <summary>
	/// A default WaveData has a null list, and copies of a WaveData share one list.
	/// </summary>
	public List<mData> listEnemy;
    public int iEnemyCount
    {
        get { return _iEnumeyCount; }
        set { _iEnumeyCount = value; }
    }
}
