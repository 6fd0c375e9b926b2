/*
 * XML-serializable level record holding gold, silver and copper counts and a lock flag defaulting
 * to locked.
 */
using System.Xml.Serialization;
[System.Serializable]
public class ModelLevel{
	[XmlElement("numGold")]
	public int numGold;
	[XmlElement("numSilver")]
	public int numSilver;
	[XmlElement("numCopper")]
	public int numCopper;
	[XmlElement("isLocked")]
	public bool isLocked = true;
}
