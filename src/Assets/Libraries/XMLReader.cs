using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

[SerializeAll]
public class XMLReader : MonoBehaviour {
	public string fileName;
	private List<tenant> tenantRoster = new List<tenant>();
	private TextAsset tenantTextAsset;
	private static XMLReader mInst;
	
	[DoNotSerialize]
	private XmlDocument xmlDocument;

	public static XMLReader Instance()
	{
		return mInst;
	}
	
	public int GetCount()
	{
		return tenantRoster.Count;
	}
	
	private void Awake()
	{
		// Later instances still parse their own file, but Instance keeps returning the first one.
		if (!mInst)
		{
			mInst = this;
		}
		
		tenantTextAsset = (TextAsset)Resources.Load(fileName, typeof (TextAsset) ); 
	
		xmlDocument = new XmlDocument();	
		// No external DTDs or entities are resolved while loading.
		xmlDocument.XmlResolver = null;

		StringReader mStringReader = new StringReader (tenantTextAsset.text);
		// The asset text must start with one character that is not part of the XML, since it is
		// consumed before parsing.
		mStringReader.Read();
		
		xmlDocument.Load(mStringReader);	
		
		GenerateTenantList();
	}
	
	/// <summary>
	/// Children are read by position, not tag name: 0 character, 1 bad habits, 2 preferences.
	/// Reordering them in the file misreads fields, and non-numeric text makes int.Parse throw.
	/// </summary>
	private void GenerateTenantList()
	{
		
		XmlElement data = xmlDocument.DocumentElement;
			
		XmlNodeList tenantList = data.GetElementsByTagName("Tenant");
		
		Debug.Log(tenantList.Count);
		
		for (int i = 0; i < tenantList.Count; i++)
		{
			XmlElement tenantElement = (XmlElement)tenantList[i];
			
			int id = int.Parse(tenantElement.GetAttribute("id"));
			
			XmlNode characterData = tenantElement.ChildNodes[0];
			XmlNode badHabitsData = tenantElement.ChildNodes[1];
			XmlNode preferencesData = tenantElement.ChildNodes[2];
			
			//head
			string headName = characterData.ChildNodes[4].InnerText;
			// Every "s" becomes "h", e.g. "boss3" becomes "bohh3".
			headName = headName.Replace("s", "h");
			Texture headPic = Resources.Load("Graphics/People/Heads/" + headName ) as Texture; 
			
			//tenant
			string pictureName = characterData.ChildNodes[4].InnerText;
			Texture tenPic = Resources.Load("Graphics/People/StaticPeople/" + pictureName ) as Texture; 
			
			int socialReq = int.Parse(preferencesData.ChildNodes[0].InnerText);
			int bedroomReq = int.Parse(preferencesData.ChildNodes[2].InnerText);
			
			int happiness = int.Parse(characterData.ChildNodes[1].InnerText);
			string firstName = characterData.ChildNodes[0].InnerText;
			string lastName = characterData.ChildNodes[2].InnerText;
			string description = characterData.ChildNodes[3].InnerText;
			int creditScore = int.Parse(badHabitsData.ChildNodes[0].InnerText);
			string employedText = badHabitsData.ChildNodes[1].InnerText;
			bool employed = false;
			

			// Only the exact text "yes" counts as employed. Likewise, any gender other than
			// exactly "Female" gives Male.
			if (employedText == "yes")
			{
				employed = true;
			}
			
			string dreamRoom = preferencesData.ChildNodes[1].InnerText;
			
			Gender theGender = Gender.Male;
			
			string gender = characterData.ChildNodes[5].InnerText;
			
			
			if(gender == "Female")
			{
				theGender = Gender.Female;
			}

			tenant addMe = new tenant();
			
			addMe.Initialize (tenPic, headPic, socialReq, bedroomReq, happiness, firstName, lastName, description, creditScore, employed, dreamRoom, theGender, pictureName, id);
			
			tenantRoster.Add (addMe);
		}
	}

	/// <summary>
	/// Linear search. The first match wins on duplicate ids, and null is returned when none
	/// matches.
	/// </summary>
	public tenant GetTenant(int idToFind) {
		foreach (tenant tan in tenantRoster) {
			if (tan.XmlId == idToFind) {
				return tan;
			}
		}

		return null;
	}
}
