/*
 * Singleton whose gameStart activates the GameObject set in onGameObject.
 */
using UnityEngine;
public class SceneLoadManager : MonoSingleton<SceneLoadManager>{

	public GameObject onGameObject;
	public void gameStart()
	{
		onGameObject.SetActive(true);
	}
}
