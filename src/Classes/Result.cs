/*
 * Pairs a value with a stat category, printed as value to category.
 */
using UnityEngine;

public class Result {
	float mValue;
	StatCategory mCategory;
	
	public Result(float val, StatCategory cat)
	{
		mValue = val;
		mCategory = cat;
	}
	
	public string PrintForm()
	{
		string result = mValue + " to " + mCategory;
		return result;
	}
}
