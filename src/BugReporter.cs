/*
 * Fills a Raport with the device name, model, system name and system version from iPhoneSettings,
 * then XML-serializes it into a memory stream. The resulting text is printed to the Unity console
 * and returned.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;


/// <summary>
/// Plain data holder; XmlSerializer writes each of its public fields as an XML element.
/// </summary>
public class Raport {
	public int bugID=0;
	public string name = null;
	public string model = null;
	public string systemName = null;
	public string systemVersion = null;
}

public class BugReporter : MonoBehaviour 
{	
	public string GenerateRaport()
	{
		Raport raport=new Raport();
		raport.bugID=0;
				
        raport.name = iPhoneSettings.name;
		raport.model = iPhoneSettings.model;
        raport.systemName = iPhoneSettings.systemName;
		raport.systemVersion = iPhoneSettings.systemVersion;
		
		string xmlizedString = string.Empty;
		
		if(raport != null)
		{
			XmlSerializer xs = new XmlSerializer(raport.GetType());
			using (MemoryStream ms = new MemoryStream())
			{			
				xs.Serialize(ms, raport);
				// The stream's bytes are turned into text with the ASCII encoding.
				xmlizedString = System.Text.Encoding.ASCII.GetString(ms.ToArray());
			}
		}
		print(xmlizedString);			
		return xmlizedString;
    }
}
