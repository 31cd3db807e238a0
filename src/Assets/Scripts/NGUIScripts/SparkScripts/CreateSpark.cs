/*
 * Picks the first shortfall in a fixed order. It checks bathroom, kitchen, laundry and garage
 * ratios below 1, then unpaid bills, then trash in a bad state. It spawns that spark prefab under
 * the owner transform and records the kind on the tenant, or LastSpark.None if nothing is found. A
 * category whose prefab is unassigned is skipped and the next one is checked.
 */
using UnityEngine;

[DoNotSerialize]
public class CreateSpark : MonoBehaviour
{
	public Transform bathromSpark;
	public Transform kitchenSpark;
	public Transform laundrySpark;
	public Transform billsSpark;
    public Transform trashSpark;
	public Transform garageSpark;
	private managerInterface manage;

	// Use this for initialization
	void Start()
	{
		// managerInterface must be on the same GameObject.
		manage = GetComponent<managerInterface>();
	}

	/// <summary>
	/// Example: a bathroom ratio of 1 and a kitchen ratio of 0.8 with kitchenSpark set spawn only
	/// the kitchen spark, even if bills are unpaid.
	/// </summary>
	public void DetermineSpark(Transform owner, tenant t) {
		if(bathromSpark && manage.GetBathroomRatio < 1) {
			MakeSpark(bathromSpark, owner);
			t.SetSpark(tenant.LastSpark.Bathroom);
		}
		else if(kitchenSpark && manage.GetKitchenRatio < 1) {
			MakeSpark(kitchenSpark, owner);
			t.SetSpark(tenant.LastSpark.Kitchen);
		}
		else if(laundrySpark && manage.GetLaundryRatio < 1) {
			MakeSpark(laundrySpark, owner);
			t.SetSpark(tenant.LastSpark.Laundry);
		}
		else if(garageSpark && manage.GetGarageRatio < 1) {
			MakeSpark(garageSpark, owner);
			t.SetSpark(tenant.LastSpark.Garage);
		}
		else if(billsSpark && manage.GetNumberOfUnpaidBills() > 0) {
			MakeSpark(billsSpark, owner);
			t.SetSpark(tenant.LastSpark.Bills);
		}
        else if(trashSpark && manage.mainRef.tInterface.IsTrashInABadState()) {
            MakeSpark(trashSpark, owner);
            t.SetSpark(tenant.LastSpark.Trash);
        }
		else {
			t.SetSpark(tenant.LastSpark.None);
		}
	}

	private void MakeSpark(Transform spark, Transform owner) {
		Transform instance = (Transform)Instantiate(spark);
		// The parent is set first, so the scale, rotation and position below are relative to
		// owner.
		instance.parent = owner;
		instance.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		Quaternion newRot = Quaternion.identity;
		newRot.eulerAngles = new Vector3(300f, 0, 0);
		instance.localRotation = newRot;
		instance.localPosition = new Vector3(0.167f, 3.1f, -.55f);
	}
}
