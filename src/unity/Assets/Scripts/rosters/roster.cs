/*
 * Singleton that manages resident tenants and temporary party guests. On each unpaused frame
 * Update opens a tenant card when a touch lands near a tenant, and lowers everyone's happiness on
 * timers while utilities or bills go unmet. It runs spark checks for all tenants when the cooldown
 * ends, queues zero-happiness tenants for removal and asks the manager to evict them. Movement
 * runs every frame, even while paused. AddResident spawns a tenant's avatar, charges the security
 * deposit and records the join date. GeneratePartyTenants spawns guests that a coroutine removes
 * after partyTenantDuration seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class roster : MonoBehaviour {

	private managerInterface managerRef;
	private buildingInterface buildingRef;
	private Calendar calendarRef;
	private EventInterface eventRef;
	private CreateSpark sparkSystem;

	/// <summary>
	/// Party guests move like residents but take no part in happiness, sparks or rent, and are
	/// cleared by RemoveTempTenants.
	/// </summary>
	public List<tenant> tempTenants = new List<tenant>();

	[DoNotSerialize]
	public float sparksCooldown = 5f;
	
	/// <summary>
	/// Counts down to the next spark round. It starts at 0, so the first unpaused frame with
	/// tenants triggers sparks.
	/// </summary>
	private float timer;
	
	private XMLReader xmlScript;
	
	public enum attributes {
		easygoing,
		highMaintenance,
		partyAnimal,
		neatFreak,
		decorator,
		slob,
		employee,
		moody,
		unreliable,
		movieBuff,
		varsityAthlete,
		amateurAthlete,
		cardShark,
		drama,
		serialDater,
		parlorPro,
		amateurDJ,
		nurturingParents,
		rebel,
		badDriver,
		technophobe,
		socialButterfly,
		loner,
		tightBudget,
		loaded,
		culinaryArtist
	};
	
	private Rent currentRent = Rent.medium;
	
	private int securityDeposit = 0;
	/// <summary>
	/// These counts change in AddResident and when Update sends a zero-happiness tenant away;
	/// RemoveTenant leaves them as they are.
	/// </summary>
	private int maleResidents;
	private int femaleResidents;

	[DoNotSerialize]
	public GameObject _tenantPrefab;
	[DoNotSerialize]
	public Transform tenantCard;
	/// <summary>
	/// A new card is created only while this is null or points at this transform.
	/// </summary>
	private Transform card;
	[DoNotSerialize]
	public Transform tenantLeave;

	public float partyTenantDuration = 8f;

	// Properties
	public float SparksCooldown {
		get { return sparksCooldown; }
		set { sparksCooldown = value; }
	}

	public Rent CurrentRent {
		get { return currentRent; }
		set { currentRent = value; }
	}
	
	public int SecurityDeposit {
		get { return securityDeposit; }
		set { securityDeposit = value; }
	}

	public int GetNumberOfTenants {
		get { return tenants.Count; }
	}

	public int MaleResidents {
		get { return maleResidents; }
		set { maleResidents = value; }
	}

	public int FemaleResidents {
		get { return femaleResidents; }
		set { femaleResidents = value; }
	}

	[DoNotSerialize]
	public float timeToLoseHappinessDueToUtilities = 5f;
	private float timeBathroomUnmet;
	private float timeLaundryUnmet;
	private float timeKitchenUnmet;
	
	[DoNotSerialize]
	public float timeToLoseHappinessDueToBills = 5f;
	private float timeBillsUnmet;
	/// <summary>
	/// Applied to every tenant each time bills stay unpaid for longer than
	/// timeToLoseHappinessDueToBills.
	/// </summary>
	private int happinessLossDueToBills = -3;


	public List<tenant> tenants = new List<tenant>();

	[DoNotSerialize]
	private static roster mInst = null; // static instance property
	public static roster Instance() { return mInst; } //accessor

	/// <summary>
	/// Compared against a squared screen distance, so 1000 gives a radius of about 31.6 pixels.
	/// </summary>
	private float tenantTouchDistance = 1000f;

	void Start(){
		if (!mInst) mInst = this;
		securityDeposit = 200;
		sparkSystem = GetComponent<CreateSpark>();
		timer = 0.0f;
		managerRef = GetComponent<managerInterface>();
		// The calendar, event and building interfaces must sit under the same parent, and a
		// GameObject named "XMLReader" must exist.
		calendarRef = transform.parent.GetComponentInChildren<Calendar>();
		eventRef = transform.parent.GetComponentInChildren<EventInterface>();
		buildingRef = transform.parent.GetComponentInChildren<buildingInterface>();
		xmlScript = GameObject.Find("XMLReader").GetComponent<XMLReader>();
		managerRef.UpdateHouseValues ();
	}
	
	// Will be called imediatly after the game is loaded.
	private void OnDeserialized(){
		// Pictures are reloaded first so that ResetTexture applies the restored head picture.
		foreach(tenant t in tenants){
			t.ResetVariables();
		} foreach(tenant t in tenants){
			t.ResetTexture();
		}
	}

	public void SetSparkNow()
	{
		timer = 0f;
	}

	// Update is called once per frame
	void Update () {
		if(!calendarRef.IsGamePaused){
			// Check to see if player has clicked on a tenant
			bool has_touch = false;
			Vector2 touch_pos = Vector2.zero;
			// Only the first touch is used.
			has_touch = Input.touches.Length != 0;
			if(has_touch){
				touch_pos = Input.touches[0].position;
			}
			
			if(has_touch){
				// Every tenant within range calls InstantiatePlayerCard, but a second card is not
				// opened while the first one is set.
				foreach(tenant t in tenants){
					Vector2 tenant_screen_pos = (Vector2)Camera.main.WorldToScreenPoint(t.GetTrans().position);
					float dis = (touch_pos - tenant_screen_pos).sqrMagnitude;
					if(dis < tenantTouchDistance){
						Debug.Log ("A tenant has been touched!!!!!!!!!!!!!!!");
						
						InstantiatePlayerCard(t);
					}
				}
			}
		}
		
		if(!calendarRef.IsGamePaused){
			UpdateUtilityHappiness();

			UpdateBillsHappiness ();

			// Update Sparks
			timer -= Time.deltaTime;

			bool has_spark_reset = false;
			foreach(tenant t in tenants){
				// The timer is reset only after the loop, so all tenants get a spark check in the
				// same frame. With no tenants the timer keeps falling, so the first resident added
				// triggers a check at once.
				if(timer <= 0){
					// Chech for Sparks
					has_spark_reset = true;
					sparkSystem.DetermineSpark(t.GetTrans(), t);
				}
				// Check for Unhappiness
				if(t.GetHappiness <= 0){
					// Remove Tenant From World
					managerRef.AddTenantToBeRemoved(t);
					Transform parent = this.transform;
					managerRef.CreateNGUI(ref parent, tenantLeave, Vector3.back * 50.0f);
					// The gender counts drop here, at the moment the tenant is queued for removal.
					if(t.GetGender == Gender.Male){
						--MaleResidents;
					} else{
						--FemaleResidents;
					}
				}
			} if(has_spark_reset)
				timer = sparksCooldown;
			
			// Evict Tenants
			managerRef.evictTenants();
		}

		// Needys
		foreach(tenant t in tenants){
			t.UpdatePlayer();
		} foreach(tenant t in tempTenants){
			t.UpdatePlayer();
		}
	}

	/// <summary>
	/// The timer grows only while bills are unpaid and is cleared only when it fires. Example: with
	/// a 5-second limit, once more than 5 seconds of unpaid time have added up, every tenant loses
	/// 3 and the count starts again.
	/// </summary>
	void UpdateBillsHappiness() {
		int unpaidBills = managerRef.GetNumberOfUnpaidBills ();
		if (unpaidBills > 0) {
			timeBillsUnmet += Time.deltaTime;
		} 
		
		if (timeBillsUnmet > timeToLoseHappinessDueToBills) {
			UpdateTenantHappiness(happinessLossDueToBills);
			timeBillsUnmet = 0f;
		}
		
	}
	
	/// <summary>
	/// Each utility keeps its own timer, and a ratio below 1 counts as unmet. Timers that fire in
	/// the same frame stack: if kitchen and bathroom both pass 5 seconds, every tenant loses 2.
	/// </summary>
	void UpdateUtilityHappiness()
	{
		if(managerRef.GetKitchenRatio < 1.0f) {
			timeKitchenUnmet += Time.deltaTime;
		}
		if(managerRef.GetLaundryRatio < 1.0f) {
			timeLaundryUnmet += Time.deltaTime;
		}
		if(managerRef.GetBathroomRatio < 1.0f){
			timeBathroomUnmet += Time.deltaTime;
		}
		
		int happinessChange = 0;
		if(timeKitchenUnmet > timeToLoseHappinessDueToUtilities) {
			happinessChange++;
			timeKitchenUnmet = 0.0f;
		} 
		if(timeLaundryUnmet > timeToLoseHappinessDueToUtilities) {
			happinessChange++;
			timeLaundryUnmet = 0.0f;
		}
		if(timeBathroomUnmet > timeToLoseHappinessDueToUtilities){
			happinessChange++;
			timeBathroomUnmet = 0.0f;
		}
		
		if(happinessChange != 0){
			UpdateTenantHappiness(-happinessChange);
		}
	}

	public void InstantiatePlayerCard(tenant t)
	{
		if(NGUIButton.canDoWork){
			if(card == null || card == transform){
				// Create the card and update its data
				managerRef.CreateNGUI(ref card, tenantCard, Vector3.zero);
				card.GetComponentInChildren<TenantToggle>().ChangeTenant(t);
			}
		}
	}
	
	/// <summary>
	/// Draws random ids from 1 to 50 (the int upper bound is exclusive) and ends the loop only when
	/// the name matches no potential tenant and no current resident.
	/// </summary>
	public tenant GenerateTenant(){
		bool needs_new = true;
		int id = 0;
		tenant candidate = new tenant();
		
		while(needs_new){
			needs_new = false;
			id = UnityEngine.Random.Range(1, 51);
			candidate = xmlScript.GetTenant(id);
			
			// Make sure he does not exist already
			foreach(tenant t in eventRef.PotentialTenants){
				if(t != null && t.GetName() == candidate.GetName()){
					needs_new = true;
				}
			} foreach(tenant t in tenants){
				if(candidate.GetName() == t.GetName()){
					needs_new = true;
				}
			}
		}
		
		return candidate;
	}

	public void GeneratePartyTenants()
	{
		tenant[] tens = eventRef.PotentialTenants;
		foreach(tenant t in tens){
			AddTempTenant(t);
		}
		// One coroutine removes every temporary tenant present when it fires, including any added
		// after this call.
		StartCoroutine(WaitToRemoveTempTenants());
	}

	public void AddTempTenant(tenant t)
	{
		tempTenants.Add(t);
		GameObject tenantObject = Instantiate<GameObject>(_tenantPrefab);
		t.PlaceInWorld (tenantObject);

	}
	
	public void AddResident(tenant t)
	{
		tenants.Add (t);
		if(t.GetGender == Gender.Male){
			++maleResidents;
		} else{
			++femaleResidents;
		}
		GameObject tenantObject = Instantiate<GameObject>(_tenantPrefab);
		t.PlaceInWorld (tenantObject);

		// Charges the current deposit, which Start sets to 200.
		managerRef.AddSecDep(securityDeposit);
		t.setJoined(calendarRef.CurrentYearInt, calendarRef.CurrentMonth.monthValue, calendarRef.CurrentDayInt);
		managerRef.UpdateHouseValues ();
	}
	
	/// <summary>
	/// Each resident rolls once; anyone who missed is reported to eventInterface as late. Returns
	/// the sum of all payments.
	/// </summary>
	public float CollectRent(EventInterface eventInterface){
		float rentCollected = 0f;
		
		foreach(tenant t in tenants){
			float rentCollectedForTenant = t.CollectRent ();
			
			if(!t.HasPaidRent()) {
				eventInterface.AddLateResident(t);
				Debug.Log("LateRes: " + t.GetName());
			}
			rentCollected += rentCollectedForTenant;
		}
		return rentCollected;
	}

	public void UpdateTenantHappiness(int happinessChange)
	{
		foreach(tenant t in tenants){
			t.ChangeHappiness(happinessChange);
		}
	}
	
	public void RemoveTenant(tenant t)
	{
		// Destroys the avatar and takes the tenant off the list without changing the gender
		// counts.
		Object.Destroy(t.tenantObject);
		tenants.Remove(t);
	}

	public void RemoveTempTenants()
	{
		foreach(tenant t in tempTenants){
			Object.Destroy(t.tenantObject);
		} tempTenants.Clear();
	}

	IEnumerator WaitToRemoveTempTenants()
	{
		yield return new WaitForSeconds(partyTenantDuration);
		Debug.Log ("Remove the temp tenants");
		RemoveTempTenants ();
	}

	public void ChangeRent(int newRentInt)
	{
		// Casts the int straight onto Rent's underlying values.
		CurrentRent = (Rent)newRentInt;
	}
}
