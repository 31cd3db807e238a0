/*
 * Describes one choice an event can offer: description text, a normal and a sad picture, an
 * optional required month and day, a cost, a happiness change and a tier. Every constructor chains
 * to the three-argument one, which sets the text and the pictures.
 */
using UnityEngine;

public class EventOption
{
    protected string mResultDesc;
	public Texture picture;
	public Texture sadPicture;
	/// <summary>
	/// Stays -1 unless the five-argument date constructor sets a day; the month-only constructor
	/// leaves it at -1.
	/// </summary>
	public int requiredDay = -1;
	public Month requiredMonth;
	protected int cost;
	protected int happinessChange;
	
	TierType tier;
	
	public EventOption() { }
	public EventOption(string optionText, Texture pic, Texture sadPic)
	{
		mResultDesc = optionText;
		picture = pic;
		sadPicture = sadPic;
	}
	
	public EventOption(string optionText, int newCost, int newSoc, Texture pic, Texture sadPic) : this(optionText, pic, sadPic)
	{
		cost = newCost;
		happinessChange = newSoc;
	}

	public EventOption(string optionText, Texture pic, Texture sadPic, Month requiredMonth, int requiredDay) : this(optionText, pic, sadPic)
	{
		this.requiredMonth = requiredMonth;
		this.requiredDay = requiredDay;
	}

	public EventOption(string optionText, Texture pic, Texture sadPic, Month requiredMonth) : this(optionText, pic, sadPic)
	{
		this.requiredMonth = requiredMonth;
	}
	
	public int Cost
	{
		get { return cost; }
		set { cost = value; }
	}
	
	public int HappinessChange
	{
		get 
		{
			return happinessChange; 
		}
		set { happinessChange = value; }
	}
	
	public string Name
	{
		get { return mResultDesc; }
	}
	
	public TierType Tier
	{
		get { return tier; }
		set { tier = value; }
	}
	
	public string PrintForm()
	{
		// Appending string.Empty returns the description, or an empty string if it is null.
		string result = mResultDesc + string.Empty;
		
		return result;
	}
}
