/*
 * Empty marker component. InfoButton checks for it before asking managerInterface to change a
 * popup's secondary label.
 */
using UnityEngine;

public class TriggerSecondaryLabel : MonoBehaviour {
	
}
