using UnityEngine;
using System.Collections;

/// <summary>
/// Records the game's metrics. The metrics server is not part of the game: each metric is written to the log with the device id.
/// </summary>
public class StatStoring
{
	public static IEnumerator SaveMetrics(string name, int value, int kind)
	{
		if(!PlayerPrefs.HasKey("did"))
		{
			PlayerPrefs.SetString("did", System.Guid.NewGuid().ToString());
		}

		Debug.Log("Metric: " + name + " " + value + " " + kind + " " + PlayerPrefs.GetString("did"));
		yield break;
	}
}
