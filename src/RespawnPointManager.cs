/*
 * Inherits PointTimer unchanged, so it uses the same static point pool.
 */
using UnityEngine;

public class RespawnPointManager : PointTimer {

}
