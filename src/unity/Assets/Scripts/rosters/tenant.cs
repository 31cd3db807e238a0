/*
 * Holds a tenant's stats and world avatar. Initialize stores data read from XML and derives rent
 * reliability from credit score and employment. PlaceInWorld binds a spawned object, sets its
 * texture and starts it at a random node, and after that each UpdatePlayer call walks it from node
 * to node. ChangeHappiness clamps happiness to 0–100 and picks one of four sprite images.
 * CollectRent rolls against reliability, pays according to the roster's rent level and prorates
 * the month the tenant joined. After a load, ResetVariables and ResetTexture restore the pictures
 * from the XML reader.
 */
using UnityEngine;

[System.Serializable]
[SerializeAll]
public class tenant {
	private XMLReader xmlScript;
	private int xmlId;
	
	// Non-exported Texture2D's
	public Texture rosterPicture;
	public Texture headPicture;

	/* Tenant Stats */
	private float socialReq;
	private int bedroomReq;
	private int currHappiness;
	private int startHappiness;
	public roster.attributes attribute;
	private string description; 
	private int creditScore;
	private bool employed;
	private string bonusRoom;
	private float rentReliability;

	private string mFirstName;
	private string mLastName;
	private Gender mGender;
	
	private int mDaysLate;
	private int missedRentTimes;
	
	private int joinedYear;
	private int joinedDay;
	private Month joinedMonth;

	private node _targetNode;
	private node _prevNode;
	private Transform _transform;
	private GameObject _tenant;
	private SpriteController _spriteController;
	private float _movSpeed = 5f;
	
	public int roomValueChosen;
	private Bedroom ownedBedroom = null;
	
	/// <summary>
	/// Values start at 1, with None first.
	/// </summary>
	public enum LastSpark{
		None = 1,
		Bathroom,
		Kitchen,
		Laundry,
		Bills,
		Trash,
		Dream,
		Garage
	}
	
	private LastSpark currentSpark = LastSpark.None;
	
	/// <summary>
	/// Number of times the tenant has paid rent, 
	/// and number of times the tenant was required to pay rent.
	/// </summary>
	private int rentTimesPaid = 0;
	private int rentTimesTotal = 0;
	
	private bool hasDreamRoom = false;

	private string id = string.Empty;
	
	public int XmlId { get { return xmlId; } set{ xmlId = value; } }

	public string GetId() { return id; }
	public float SocialReq { get { return socialReq; } }
	public int BedroomReq { get { return bedroomReq; } }
	public int GetHappiness { get { return currHappiness; } }
	public string Description { get { return description; } }
	public int CreditScore { get { return creditScore; } }
	public bool Employed { get { return employed; } }
	public string BonusRoom { get { return bonusRoom; } }
	public float RentReliability { get { return rentReliability; } }
	
	public string GetLastName(){ return mLastName; }
	
	public Gender GetGender { get { return mGender; } }
	
	public Transform GetTrans() { return _transform; }
	public GameObject tenantObject { get { return _tenant; } }
	public Bedroom OwnedBedroom { get { return ownedBedroom; } set{ ownedBedroom = value; } }
	
	public int GetRentTimesPaid(){ return rentTimesPaid; }
	public int GetRentTimesTotal(){ return rentTimesTotal; }

	public bool HasDreamRoom(){ return hasDreamRoom; }

	public bool HasPaidRent(){ return hasPaidRent; }

	public void SetSpark(LastSpark newSpark) { currentSpark = newSpark; }
	public LastSpark GetSpark() { return currentSpark; }

	
	/// <summary>
	/// attribute is always set to amateurAthlete here, whatever the source data says.
	/// </summary>
	public void Initialize(Texture rosterPic, Texture headPic, float socialReqSet, int bedroomReqSet, 
	                       int startingHappiness, string firstName, string lastName,
	                       string descrip, int creditS, bool employ, string bonusRm, Gender g, string ids, int xmlid) {
		
		rosterPicture = rosterPic;
		headPicture = headPic;
		socialReq = socialReqSet;
		bedroomReq = bedroomReqSet;
		currHappiness = startingHappiness;
		startHappiness = startingHappiness;
		description = descrip;
		creditScore = creditS;
		employed = employ;
		bonusRoom = bonusRm;
		mGender = g;
		id = ids;
		xmlId = xmlid;
		
		// 400 - 700 credit score  --> 0.5 - 1.00 rent reliability
		float creditAbove400 = Mathf.Clamp(creditScore, 400, 700) - 400;
		float creditRatio = creditAbove400 / 300f;
		rentReliability = (employed?.5f:.25f) + .5f*creditRatio;
		rentReliability = Mathf.Clamp(rentReliability, .5f, 1f);

		
		mFirstName = firstName;
		mLastName = lastName;
		attribute = roster.attributes.amateurAthlete;

		// Requires a GameObject named "XMLReader"; ResetVariables depends on this reference.
		xmlScript = GameObject.Find("XMLReader").GetComponent<XMLReader>();
	}

	public void ResetVariables(){
		// Pictures come from a new reader entry for the stored xmlId.
		tenant t = xmlScript.GetTenant(xmlId);
		headPicture = t.headPicture;
		rosterPicture = t.rosterPicture;
	}
	
	public void ResetTexture(){
		_tenant.GetComponent<Renderer>().material.mainTexture = headPicture;
		// Changing by 0 applies the sprite for the current happiness again.
		ChangeHappiness(0);
	}
	
	public void GotDreamRoom() {
		hasDreamRoom = true;
		// Any value from 0 up, plus 100, reaches the cap, so happiness becomes 100.
		ChangeHappiness(100);
	}
	
	/// <summary>
	/// Bands: below 25 gives image 3, 25–49 gives 2, 50–74 gives 1 and 75 or more gives 0. Example:
	/// 40 minus 30 is 10, so image 3 is shown. Requires a placed avatar, because the sprite
	/// controller is fetched from it.
	/// </summary>
	public void ChangeHappiness(int happinessChange) {
		
		if(_spriteController == null){
			_spriteController = _tenant.GetComponent<SpriteController>();
		}
		
		currHappiness += happinessChange;
		
		if(currHappiness < 25){
			if(currHappiness < 0) {
				currHappiness = 0;
			}
			_spriteController.ChangeStillImage(3);
			
		} else if(currHappiness < 50) {
			_spriteController.ChangeStillImage(2);
		} else if(currHappiness < 75) {
			_spriteController.ChangeStillImage(1);
		} else {
			if(currHappiness > 100) {
				currHappiness = 100;
			}
			_spriteController.ChangeStillImage(0);
		}
	}

	public string GetName(){
		return mFirstName + " " + mLastName;
	}

	public string GetFirstName(){
		return mFirstName;
	}

	// Used for Needys
	public void UpdatePlayer(){

		MovePlayer();
	}

	void MovePlayer(){
		
		// A call with no target only chooses one and does not move the avatar that frame.
		if(_targetNode == null){
			ChangeTargetNode();
			return;
		}
		
		Vector3 destinationLocation = _targetNode.GetPosition;
		Vector3 currentLocation = _transform.position;
		
		Vector3 difference = destinationLocation - currentLocation;

		// Squared distance under 0.1, about 0.32 units, counts as arrived.
		if(difference.sqrMagnitude < 0.1f){
			ChangeTargetNode();
			return;
		}
		
		Vector3 directionNormal = Vector3.Normalize(difference);
		
		Vector3 increment = Time.deltaTime * _movSpeed * directionNormal;
		
		Vector3 targetPos = currentLocation + increment;
		
		// Divides the step's projection on the direction by the remaining distance; 1 or more
		// means the step would overshoot, so the avatar snaps to the node. Example: distance 0.4
		// at speed 5 with a 0.1 s frame gives a step of 0.5 and a ratio of 1.25.
		if(Vector3.Dot((targetPos - currentLocation), ((destinationLocation - currentLocation).normalized))/(destinationLocation - currentLocation).magnitude >= 1f){
			targetPos = destinationLocation;
		}
		
		_transform.position = targetPos;
	}

	void ChangeTargetNode(){
		node reachedNode = _targetNode;
		if(_targetNode != null && _prevNode != null){
			_targetNode = _targetNode.GetRandomNextNode(_prevNode).GetComponent<node>();
			_prevNode = reachedNode;
		}else if (_targetNode != null){
			_targetNode = _targetNode.GetRandomNextNode().GetComponent<node>();
			_prevNode = reachedNode;
		} else {
			// Falls back to the nearest node-tagged object by squared distance.
			GameObject[] allNodeObjects = GameObject.FindGameObjectsWithTag("node");
			Vector3 currentLocation = _transform.position;
			
			// Already assumes at least 1 nearest node
			float closestDistance = float.MaxValue;
			GameObject closestNodeObject = null;
			foreach(GameObject nearestNodeObject in allNodeObjects){
				float dif = (_transform.position - nearestNodeObject.transform.position).sqrMagnitude;
				if(dif < closestDistance){
					
					closestDistance = dif;
					closestNodeObject = nearestNodeObject;
				}
			}
			
			_targetNode = closestNodeObject.GetComponent<node>();
		}
	}

	public void PlaceInWorld(GameObject tenant){
		_tenant = tenant;
		_transform = _tenant.transform;
		_spriteController = _tenant.GetComponent<SpriteController>();
		_tenant.GetComponent<Renderer>().material.mainTexture = headPicture;
		
		ChangeHappiness(0);
		GameObject[] allNodeObjects = GameObject.FindGameObjectsWithTag("node");
		// The int upper bound is exclusive, and at least one node must exist.
		int randomInt = UnityEngine.Random.Range(0, allNodeObjects.Length);
		GameObject nearestNodeObject = allNodeObjects[randomInt];
		_transform.position = nearestNodeObject.GetComponent<node>().GetPosition; // ResetNeedyToStart
		_prevNode = nearestNodeObject.GetComponent<node>();
		// The start node becomes the previous node and is passed to GetRandomNextNode.
		_targetNode = _prevNode.GetRandomNextNode(_prevNode).GetComponent<node>();
	} 
	
	private void SetEmotionLevel(int level){
	}
	
	public int GetDaysTillRentPayment() {
		// Set only when rent is missed, to a value from 1 to 4.
		return mDaysLate;
	}
	
	/// <summary>
	/// Example: with reliability 0.75 a roll of 0.6 pays, and medium rent brings 300. Low rent adds
	/// 5 happiness and high rent takes 5 away; this is written directly, with no clamp and no
	/// sprite update. A missed payment sets mDaysLate and marks the tenant unpaid.
	/// </summary>
	public float CollectRent(){
		
		float rentIncome = 0f;
		
		float ratio = RentReliability;
		
		float result = UnityEngine.Random.Range(0.0f, 1.0f);
		
		// Looks up the roster on every call in order to read CurrentRent.
		roster mainRoster = GameObject.FindGameObjectWithTag("MainInterface").GetComponentInChildren<roster>();

		if(result <= ratio) {
			rentTimesPaid++;
			hasPaidRent = true;
			switch (mainRoster.CurrentRent) {
			case Rent.low :
				rentIncome += 250f;
				currHappiness += 5;
				break;
			case Rent.medium :
				rentIncome += 300f;
				break;
			case Rent.high :
				rentIncome += 350f;
				currHappiness -= 5;
				break;
			}

			// In the month the tenant joined, rent is prorated. Example: 300 over a 30-day month
			// with the tenant joined on day 10 and collected on day 20 gives 300/30*10=100, cut to
			// a whole number.
			if(joinedMonth == Calendar.Instance().CurrentMonth.monthValue && joinedYear == Calendar.Instance().CurrentYearInt){
				rentIncome /= MonthEntity.GetDaysInMonth(Calendar.Instance().CurrentMonth);
				rentIncome *= Calendar.Instance().CurrentDayInt - joinedDay;
				rentIncome = (int)rentIncome;
			}

		}
		else {
			mDaysLate = UnityEngine.Random.Range(1, 5);
			missedRentTimes++;
			hasPaidRent = false;
		}

		rentTimesTotal++;
		return rentIncome;
	}
	
	/// <summary>
	/// Starts true, so a tenant counts as paid until a roll fails.
	/// </summary>
	private bool hasPaidRent = true;

	
	public void setJoined(int year, Month month, int day){
		joinedYear = year;
		joinedMonth = month;
		joinedDay = day;
	}

	public void ResetHappiness(){
		currHappiness = startHappiness;
	}
}
