/*
 * Pans the camera by touch. In each frame that has a touch, a ray from the first touch that hits
 * an object tagged Terrain feeds SlideCamera. It records a start point on Began, moves the camera
 * against the drag while Moved or Stationary, and turns sliding on at Ended. Slide then keeps
 * moving the camera by the last per-frame hit delta, shrinking it each frame.
 */
using UnityEngine;

public class CameraScrolling : MonoBehaviour {
	Ray cameraRay;
	RaycastHit cameraRayHit;
	Vector3 firstPos;
	Vector3 updatedPos;
	Vector3 previousPos;
	Vector3 scrollDirection;
	bool sliding;
	public float slideSpeed = 1.0f;

	// Use this for initialization
	void Start () {
		firstPos = new Vector3();
		updatedPos = new Vector3();
		previousPos = new Vector3();
		scrollDirection = new Vector3();
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.touchCount > 0)
		{
			cameraRay = GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(0).position);
			if(Physics.Raycast(cameraRay.origin, cameraRay.direction, out cameraRayHit))
			{
				if(cameraRayHit.transform.tag == "Terrain")
					SlideCamera();
			}
		}
	
		if(sliding)
			Slide();
	}
	
	void SlideCamera()
	{
		updatedPos = cameraRayHit.point;
		// Delta since the previous processed touch; Slide reuses it after release.
		scrollDirection = updatedPos - previousPos;
		previousPos = updatedPos;
		
		if(Input.GetTouch(0).phase == TouchPhase.Began)
		{
			sliding = false;
			firstPos = cameraRayHit.point;
			updatedPos = firstPos;
		}
		
		// True only when the hit point differs from the start point; the camera moves opposite the
		// offset on x and z, scaled by deltaTime, and keeps its height.
		if(Input.GetTouch(0).phase == TouchPhase.Moved && GetComponent<Camera>().transform.position != firstPos-updatedPos+GetComponent<Camera>().transform.position)
			GetComponent<Camera>().transform.position = GetComponent<Camera>().transform.position - new Vector3((updatedPos.x-firstPos.x)*Time.deltaTime,0.0f,(updatedPos.z-firstPos.z)*Time.deltaTime);

		if(Input.GetTouch(0).phase == TouchPhase.Stationary && GetComponent<Camera>().transform.position != firstPos-updatedPos+GetComponent<Camera>().transform.position)
			GetComponent<Camera>().transform.position = GetComponent<Camera>().transform.position - new Vector3((updatedPos.x-firstPos.x)*Time.deltaTime,0.0f,(updatedPos.z-firstPos.z)*Time.deltaTime);

		if(Input.GetTouch(0).phase == TouchPhase.Ended)
			sliding = true;
	}
	
	void Slide()
	{
		GetComponent<Camera>().transform.position = GetComponent<Camera>().transform.position - ((scrollDirection)*Time.deltaTime)*2.0f;
		// With 5% decay per frame, about 36% remains after 20 frames; sliding stays on until a new
		// touch begins on terrain.
		scrollDirection = scrollDirection * 0.95f;
	}
}
