/*
 * Pairs an enemy GameObject with its respawn time; as a struct, assignment copies both fields.
 */
using UnityEngine;

public struct RespawnEnemy
{
	public GameObject go_Enemy;
	public float respawnTime;
}
