/*
 * Rescales this object to follow the camera's orthographic size. When no camera is set, it uses
 * Camera.main. The scale is recomputed only when the size or the pixel dimensions change, and this
 * also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SysFontBase : MonoBehaviour {
	public Camera cam;
	Transform _transform;

	private float _lastOrthographicSize;
	private float _lastPixelWidth;
	private float _lastPixelHeight;
	
	private float _MyScale_ = 0.8f;

	void Awake () {
		_transform = this.transform;
	}

	void Update () {
		if(cam==null)
			cam = Camera.main;
		
		if(cam!=null)
		{
			if(cam.orthographicSize!=_lastOrthographicSize || cam.pixelWidth!=_lastPixelWidth || cam.pixelHeight!=_lastPixelHeight)
			{
		       // The two axes come out equal, since (9/16)/1080 equals 1/1920. For example,
		       // orthographic size 5 gives 10000/1920/1000×0.8 ≈ 0.00417 on each axis.
		       _transform.localScale = new Vector3(cam.orthographicSize * 2000f * (9f / 16f) / 1080f / 1000f * _MyScale_, cam.orthographicSize * 2000f / 1920f / 1000f * _MyScale_, _transform.localScale.z);
				
				_lastOrthographicSize = cam.orthographicSize;
				_lastPixelWidth = cam.pixelWidth;
				_lastPixelHeight = cam.pixelHeight;
			}
		}
		
		
		
	}
}
