/*
 * Saves and loads a PlayerDataXML record, an array of ModelMap entries, as XML files named after a
 * player in a UserFile folder, under Application.dataPath in the editor and
 * Application.persistentDataPath otherwise. Calling SetData and then CreatePlayer writes a new
 * file. LoadPlayer fills the held data that GetData returns, and SavePlayer only overwrites an
 * existing file. Each call rebuilds the path from its name argument into playerFile.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;





public class XMLCreator
{
	public class PlayerData
	{
		//读取和保存地址 路径
		private const string playerDataPath = "/UserFile/";
		private FileInfo playerFile;
		
		
		/// <summary>
		/// Null until SetData or a successful LoadPlayer; GetData logs and returns null then.
		/// </summary>
		private PlayerDataXML xmlData;//玩家自己的XML信息
		
		
		public PlayerDataXML GetData ()
		{
			if (xmlData != null) {
				return xmlData;
			} else {
				Debug.Log ("ERROR : Player XML File Data is NULL.");
				return null;
			}
		}
		
		public void SetData (PlayerDataXML d)
		{
			this.xmlData = d;
		}
		
		public PlayerData CreatePlayer (string name)
		{
			if (!Application.isEditor) {
				this.playerFile = new FileInfo (Application.persistentDataPath + playerDataPath + name + ".xml");
			} else {
				this.playerFile = new FileInfo (Application.dataPath + playerDataPath + name + ".xml");
			}
			Debug.Log (this.playerFile);
			// An existing file is never overwritten here: the method logs and returns null, as it
			// does when xmlData is null, and returns this only after writing.
			if (!this.playerFile.Exists) {
				DirectoryInfo di;
				if (!Application.isEditor) {
					di = new DirectoryInfo (Application.persistentDataPath + playerDataPath);
				} else {
					di = new DirectoryInfo (Application.dataPath + playerDataPath);
				}
				// The folder is made before the data check, so it may exist even when nothing gets
				// written.
				if (!di.Exists) {
					di.Create ();
				}
				if (this.xmlData == null) {
					Debug.Log ("error when create xml files,because the xmlData is NULL");
					return null;
				}
				XmlSerializer xmlSerializer = new XmlSerializer (typeof(PlayerDataXML));
				TextWriter textWriter = new StreamWriter (this.playerFile.FullName);
				xmlSerializer.Serialize (textWriter, this.xmlData);
				textWriter.Close ();
				return this;
			} else {
				Debug.Log ("the player " + name + " , that you want to create is always exist! do you forget to delete this ? ");
				return null;
			}
		}
		
		public bool LoadPlayer (string name)
		{
			if (!Application.isEditor) {
				this.playerFile = new FileInfo (Application.persistentDataPath + playerDataPath + name + ".xml");
			} else {
				this.playerFile = new FileInfo (Application.dataPath + playerDataPath + name + ".xml");
			}
			if (this.playerFile.Exists) {
				XmlSerializer xmlSerializer = new XmlSerializer (typeof(PlayerDataXML));
				// Opened only once Exists is true; the finally closes the stream if deserialising
				// throws, and the exception then reaches the caller.
				FileStream fileStream = new FileStream (this.playerFile.FullName, FileMode.OpenOrCreate, FileAccess.Read);
				try {
					this.xmlData = (PlayerDataXML)xmlSerializer.Deserialize (fileStream);
				} finally {
					fileStream.Close ();
				}
				return true;
			}
			Debug.Log ("Load Player " + name + " 's XML File is not exist !! ");
			return false;
		}
		
		public void SavePlayer (string playerName)
		{
			if (this.xmlData == null) {
				Debug.Log ("Player xmlData is Null, do you forget Load this Player first !? ");
				return;
			}
			if (!Application.isEditor) {
				this.playerFile = new FileInfo (Application.persistentDataPath + playerDataPath + playerName + ".xml");
			} else {
				this.playerFile = new FileInfo (Application.dataPath + playerDataPath + playerName + ".xml");
			}
			// StreamWriter truncates the existing file before writing; a missing file is logged
			// and nothing is created.
			if (this.playerFile.Exists) {
				XmlSerializer xmlSerializer = new XmlSerializer (typeof(PlayerDataXML));
				TextWriter textWriter = new StreamWriter (this.playerFile.FullName);
				xmlSerializer.Serialize (textWriter, this.xmlData);
				textWriter.Close ();
			} else {
				Debug.Log ("Save Player ERROR : " + playerName + " XML file does not exists!!!");
			}
		}
		
		public bool DeletePlayer (string name)
		{
			if (!Application.isEditor) {
				this.playerFile = new FileInfo (Application.persistentDataPath + playerDataPath + name + ".xml");
			} else {
				this.playerFile = new FileInfo (Application.dataPath + playerDataPath + name + ".xml");
			}
			// Returns false and logs when no file exists for the name.
			if (this.playerFile.Exists) {
				this.playerFile.Delete ();
				return true;
			}
			Debug.Log ("Player = " + name + " ,You want to delete?? noway,this 's name is not exist!  ");
			return false;
		}
		
		[XmlRoot("PlayerData", IsNullable = true)]
		public class PlayerDataXML
		{
			
			/// <summary>
			/// Each ModelMap is written as a MapData element under the PlayerData root.
			/// </summary>
			[XmlElement("MapData")]
			public ModelMap[] maps;
			

						

		}
	}
}
