/*
 * XML- and Unity-serializable map record with two icon paths, a name, a lock flag and a level
 * array.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class ModelMap{
	[XmlElement("pathOfIconUnlock")]
	[SerializeField]
	public string pathOfIconUnlock;
	
	[XmlElement("pathOfIconLock")]
	[SerializeField]
	public string pathOfIconLock;
	
	[XmlElement("levels")]
	[SerializeField]
	public ModelLevel[] levels;
	
	[XmlElement("nameOfMap")]
	[SerializeField]
	public string nameOfMap = string.Empty;
	/// <summary>
	/// 当前地图的关卡是否被解锁，不包含第一关，第一关默认为解锁.
	/// </summary>
	[XmlElement("isLocked")]
	[SerializeField]
	public bool isLocked = true;
	
	/// <summary>
	/// XmlSerializer needs a parameterless constructor; this one yields eight level slots, each
	/// null.
	/// </summary>
	public ModelMap(){
		nameOfMap = string.Empty;
		isLocked = true;
		levels = new ModelLevel[8];
		pathOfIconUnlock = string.Empty;
		pathOfIconLock = string.Empty;
	}
	
	/// <summary>
	/// The levels array gets _numLevels slots, each left null until filled.
	/// </summary>
	public ModelMap(string _name,bool _isLocked,int _numLevels,string _pathOfIconUnlock,string _pathOfIconLock){
		nameOfMap = _name;
		isLocked = _isLocked;
		levels = new ModelLevel[_numLevels];
		pathOfIconUnlock = _pathOfIconUnlock;
		pathOfIconLock = _pathOfIconLock;
	}
}
