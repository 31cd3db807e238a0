/*
 * Moves the camera rig (the main camera's parent) from touch input. One finger on a collider drags
 * the rig within fixed x and z bounds, and on release it glides and slows. Two fingers pinch to
 * zoom by placing a Follow sibling along a diagonal and easing this transform toward it. Update
 * runs the tutorial timer, the pinch, a game-state gate, the drag, the zoom easing, the pinch
 * commit and the glide, in that order.
 */
using UnityEngine;

[DoNotSerialize]
public class cameraSliding : MonoBehaviour {

	private Ray cameraRay;
	private RaycastHit cameraRayHit;
	private Camera mainCamera;
	private bool sliding = false;
	public float slideSpeed = 1f;
	private Vector3 firstPos = new Vector3();
	private Vector3 updatedPos = new Vector3();
	private Vector3 scrollDirection = new Vector3();
	private bool canSlide = true;
	[System.NonSerialized]
	public Transform follow;
	[System.NonSerialized]
	public Vector3 initFollowPos;

	private bool began = false;

	private mainInterface mainRef;

	private int widthMargin = 0;
	private int heightMargin = 0;

	private float initialDistance = 0;
	private float currDistance = 0;
	private bool zoomInit = false;
	private float currAdjust = 0;
	private float totalAdjust = 0;
	
	[System.NonSerialized]
	public bool forcingFollow = false;

	private float minMovementX = -60f;
	private float maxMovementX = 200f;
	private float minMovementZ = -70f;
	private float maxMovementZ = 200f;
	private Vector3 restrictBackCorner;
	private int restrictDistance;

	private static cameraSliding mInst;

	private bool startTut = false;
	private bool startTimer = false;
	private float timer = 2f;

	public Transform dragAndZoom;
	public Transform dragAndZoomDesktop;

	private Transform dragT;

	public void SetCanSlide(bool setting) {
		canSlide = setting;
	}

	public static cameraSliding Instance() {
		return mInst;
	}
	
	private Vector2 oldMouse = Vector2.zero;
	private Vector2 newMouse = Vector2.zero;

	enum SlidePhase {
		None,
		Began,
		Stationary,
		Moved,
		Ended
	}

	private SlidePhase currentSlide;

	/// <summary>
	/// Creates the drag-and-zoom hint into dragT; the next pinch starts a two-second timer that
	/// advances the tutorial and removes the hint.
	/// </summary>
	public void StartTut() {
		startTut = true;
		managerInterface.Instance().CreateNGUI(ref dragT, dragAndZoom, Vector3.zero);
	}

	void Start () {
		if (!mInst) {
			mInst = this;
		}

		dragT = null;

		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		mainRef = GetComponent<mainInterface>();
		
		widthMargin = mainRef.WidthMargin;
		heightMargin = mainRef.HeightMargin;

		// Keeps the first tile's position, then takes any later tile whose x and z are both at
		// least as large; a zero vector counts as unset.
		foreach (tile ti in mainRef.TileData.GetDatabase()) {
			if (restrictBackCorner == Vector3.zero) {
				restrictBackCorner = ti.TileObject.transform.position;
			}
			else {
				if (ti.TileObject.transform.position.x >= restrictBackCorner.x) {
					if (ti.TileObject.transform.position.z >= restrictBackCorner.z) {
						restrictBackCorner = ti.TileObject.transform.position;
					}
				}
			}
		}

		// E.g. 100 tiles of size 10 give (10 - 5) * 10 = 50; under 25 tiles the result goes
		// negative.
		restrictDistance = ((int)Mathf.Sqrt(mainRef.TileData.GetDatabase().Count) - 5) * mainRef.TileData.TileSize;

		initialDistance = currDistance = 0;
		zoomInit = forcingFollow = false;

		// Follow must be a sibling named Follow, as its local position is read at once.
		follow = this.transform.parent.Find("Follow");
		initFollowPos = follow.localPosition;

	}

	void Update() {
		if (startTimer) {
			timer = timer - Time.deltaTime;

			if (timer <= 0f) {
				Tutorial.Instance().Next();
				startTimer = false;
				if (dragT != null && dragT != this.transform) {
					Destroy (dragT.gameObject);
				}
			}
		}

		bool isTouching = false;
		bool isPinching = false;
		Vector2 touch0 = Vector2.zero;
		isTouching = Input.touchCount == 1;

		if(isTouching) {
			touch0 = Input.GetTouch(0).position;
		}

		isPinching = Input.touchCount == 2;

		// PINCH TO ZOOM
		if (isPinching && mainRef.canSlide && !HitTest()) {
			// The pinch distance is fixed when both fingers first land; later frames measure the
			// change from it, ignoring changes of 5 pixels or less.
			if (!zoomInit) {
				initialDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
				zoomInit = true;
			}

			if (Input.touches[0].phase == TouchPhase.Stationary ||
			    Input.touches[0].phase == TouchPhase.Moved) {
				if (Input.touches[1].phase == TouchPhase.Stationary ||
				    Input.touches[1].phase == TouchPhase.Moved) {
					currDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
					if (Mathf.Abs(initialDistance - currDistance) > 5f) {
						// Fingers moving apart give a negative value. The clamp keeps totalAdjust
						// + currAdjust within -70 to 100, e.g. with totalAdjust 90 a 30-pixel
						// pinch inward is cut to 10.
						currAdjust = initialDistance - currDistance;
						currAdjust = Mathf.Clamp(currAdjust, -70f - totalAdjust, 100f - totalAdjust);
					}
				}
			}
		}

		if (startTut && isPinching) {
			startTimer = true;
			startTut = false;
		}

		// Outside gameNone and gameTiles the frame ends here, so dragging, zoom easing, the pinch
		// commit and the glide all wait.
		if (mainRef.currGameState != gameState.gameNone && mainRef.currGameState != gameState.gameTiles) {
			return;
		}

		if (isTouching) {
			cameraRay = mainCamera.ScreenPointToRay(touch0);

			if (Physics.Raycast (cameraRay.origin, cameraRay.direction, out cameraRayHit)) {
				if (mainRef.canSlide && !HitTest() && canSlide) {
					SlideCamera();
				}
			}
		}

		if (!forcingFollow && follow != null) {
			// Places Follow at (1, 2, 1) times half the total zoom, e.g. 40 gives (20, 40, 20),
			// and moves this transform a 2 * deltaTime share of the gap each frame.
			follow.localPosition = new Vector3(1,2,1) * (currAdjust + totalAdjust) * .5f;
			this.transform.localPosition += (follow.localPosition - this.transform.localPosition) * Time.deltaTime * 2f;
		}

		// When the pinch ends, the gesture's adjustment is folded into totalAdjust, kept within
		// -70 to 100.
		if (!isPinching && zoomInit) {
			zoomInit = false;
			totalAdjust += currAdjust;
			totalAdjust = Mathf.Clamp(totalAdjust, -70f, 100f);
			currAdjust = 0f;
		}

		if (sliding) {
			Slide();
		}
	}

	/// <summary>
	/// Reads touches[0], so it needs at least one touch. Each GUITexture's rectangle is its
	/// transform position plus pixelInset over screen size, widened by the margins; the first one
	/// holding the touch returns true.
	/// </summary>
	public bool HitTest() {
		Vector2 mousePosition = Vector2.zero;
		mousePosition = Input.touches[0].position;

		GUITexture theGUITexture = null;
		Object[] theGameObjectArray = FindSceneObjectsOfType (typeof(GameObject) );
		
		foreach ( Object o in theGameObjectArray ) {
			GameObject g = o as GameObject;
			
			if ( g.GetComponent<GUITexture>() != null ) {
				GUITexture myGUITexture = g.GetComponent<GUITexture>();

				if ( mousePosition.x/Screen.width > g.transform.position.x + myGUITexture.pixelInset.x/Screen.width - widthMargin) {
					if ( mousePosition.x/Screen.width < g.transform.position.x + myGUITexture.pixelInset.x/Screen.width + myGUITexture.pixelInset.width/Screen.width + widthMargin) {
						if (mousePosition.y/Screen.height > g.transform.position.y + myGUITexture.pixelInset.y/Screen.height - heightMargin) {
							if (mousePosition.y/Screen.height < g.transform.position.y + myGUITexture.pixelInset.y/Screen.height + myGUITexture.pixelInset.height/Screen.height + heightMargin ) {

								if (theGUITexture == null || theGUITexture.transform.position.z < g.transform.position.z) {
									return true;
								}
							}
						}
					}
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// firstPos is the world point hit when the drag began and updatedPos the point hit now; the
	/// rig moves by their x and z difference times deltaTime. Moved with no start acts as the
	/// start, and Ended arms the glide.
	/// </summary>
	private void SlideCamera()
	{
		SetSlide();
		updatedPos = cameraRayHit.point;
		
		if (currentSlide == SlidePhase.Began) {
			sliding = false;
			began = true;
			firstPos = cameraRayHit.point;
			updatedPos = firstPos;
		}
		else if (currentSlide == SlidePhase.Moved) {			
			if (!began) {
				sliding = false;
				began = true;
				firstPos = cameraRayHit.point;
				updatedPos = firstPos;
			} else {
				Vector3 move = new Vector3((updatedPos.x - firstPos.x) * Time.deltaTime, 0, (updatedPos.z - firstPos.z) * Time.deltaTime);
				MoveCamera(move);
			}
		}
		else if (currentSlide == SlidePhase.Stationary) {
			if (began) {
				Vector3 move = new Vector3((updatedPos.x - firstPos.x) * Time.deltaTime, 0, (updatedPos.z - firstPos.z) * Time.deltaTime);
				MoveCamera(move);
			}
		}
		else if (currentSlide == SlidePhase.Ended) {
			if (began) {
				sliding = true;
				scrollDirection = updatedPos - firstPos;
			} else {
				sliding = false;
			}
			began = false;
			currentSlide = SlidePhase.None;
		}
	}
	
	private void SlideCameraDesktop() {
		float getMiddleScroll = Input.GetAxis("Mouse ScrollWheel");
	}

	/// <summary>
	/// Canceled and other phases become None, which SlideCamera handles with no branch.
	/// </summary>
	private void SetSlide() {
		switch (Input.GetTouch(0).phase) {
		case TouchPhase.Began:
			currentSlide = SlidePhase.Began;
			break;
		case TouchPhase.Moved:
			currentSlide = SlidePhase.Moved;
			break;
		case TouchPhase.Stationary:
			currentSlide = SlidePhase.Stationary;
			break;
		case TouchPhase.Ended:
			currentSlide = SlidePhase.Ended;
			break;
		default:
			currentSlide = SlidePhase.None;
			break;
		}
	}

	/// <summary>
	/// Subtracts the offset from the rig's position and clamps x and z; y is left as it is.
	/// </summary>
	private void MoveCamera(Vector3 updatedPosition) {
		Vector3 wantedPosition;

		wantedPosition = mainCamera.transform.parent.position - updatedPosition;

		float xMin = Mathf.Clamp(wantedPosition.x, minMovementX, maxMovementX);
		float zMin = Mathf.Clamp(wantedPosition.z, minMovementZ, maxMovementZ);

		wantedPosition.x = xMin;
		wantedPosition.z = zMin;

		if (mainCamera.transform.parent.position != firstPos - updatedPos + GetComponent<Camera>().transform.parent.position) {
			mainCamera.transform.parent.position = wantedPosition;
		}
	}
	
	/// <summary>
	/// Decays the glide by 5% a frame and stops below 0.5, e.g. a magnitude of 10 stops after 59
	/// frames.
	/// </summary>
	private void Slide() {
		Vector3 slideMoveAmount = scrollDirection * Time.deltaTime * 2;

		MoveCamera(slideMoveAmount);
		scrollDirection *= .95f;
		if (scrollDirection.magnitude < .5f) {
			sliding = false;
		}
	}
	
	public void Clear() {
		sliding = false;
		began = false;
	}
}
