/*
 * Stores one PlayerDataXML_Parent record per name as an XML file in a UserFile folder, under
 * Application.dataPath inside the editor and Application.persistentDataPath otherwise. A caller
 * sets data with SetData before CreatePlayer, or calls LoadPlayer to fill it, and SavePlayer then
 * rewrites the file. Every file method rebuilds the path from its name argument and stores it in
 * playerFile, so the name passed to each call decides which file is touched.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
public class ParentXMLControl{



	public class PlayerData{
		private const string playerDataPath = "/UserFile/";
		private FileInfo playerFile;//player XML File
		
		
		/// <summary>
		/// Null until SetData or a successful LoadPlayer; GetData logs and returns null in that
		/// case.
		/// </summary>
		private PlayerDataXML_Parent xmlData;//玩家自己的XML信息
		#region
		//取得玩家的数据给指定对象
		public PlayerDataXML_Parent GetData(){
			
			if(xmlData != null){
				return xmlData;
				
				}
			else{
				Debug.Log("ERROR : Player XML File Data is NULL.");
				return null;			
				}
			}
		
		//更新玩家数据
		public void SetData(PlayerDataXML_Parent d){
			xmlData = d;
			}
		
		
		
		
		public   PlayerData  CreatePlayer(string name){
			
			// For name PLAYER inside the editor this resolves to Application.dataPath +
			// /UserFile/PLAYER.xml.
			if(!Application.isEditor)
				playerFile = new FileInfo (Application.persistentDataPath + playerDataPath + name + ".xml");
			else
				playerFile = new FileInfo (Application.dataPath + playerDataPath + name + ".xml");
			
			
			Debug.Log(playerFile+"   "+xmlData);
			if (!playerFile.Exists) {
				
				
			
				
				//创建文件其实路径
				DirectoryInfo di; 
				// The directory is created before the null-data check, so a create that returns
				// null may still leave an empty UserFile folder.
				if(!Application.isEditor)
					di = new DirectoryInfo( Application.persistentDataPath + playerDataPath);
				else
					di = new DirectoryInfo( Application.dataPath + playerDataPath);
				
				
				if(!di.Exists)
				{
					
					di.Create();	
				}
				
				if(xmlData == null){
					Debug.Log("error when create xml files,because the xmlData is NULL");
					return null;
				}
				
				//先写入数据
				XmlSerializer xs = new XmlSerializer (typeof(PlayerDataXML_Parent));
				// Returns this only after a write, and null when the file already exists or no
				// data was set.
				TextWriter textWriter = new StreamWriter (playerFile.FullName);
				xs.Serialize (textWriter, xmlData);
				textWriter.Close ();
			
				return this;
				}
			else{
				Debug.Log("the player "+name+" , that you want to create is always exist! do you forget to delete this ? ");
				
				
				return null;
				
				
			}
			
			
		}
		
		public bool LoadPlayer(string name){
			if(!Application.isEditor)
				playerFile = new FileInfo (Application.persistentDataPath + playerDataPath + name + ".xml");
			else
				playerFile = new FileInfo (Application.dataPath + playerDataPath + name + ".xml");
			
			if (playerFile.Exists) {
				
				XmlSerializer xs = new XmlSerializer (typeof(PlayerDataXML_Parent));
				// A missing file returns false without touching xmlData; the finally closes the
				// stream even when deserialising throws.
				FileStream fs = new FileStream(playerFile.FullName,FileMode.OpenOrCreate,FileAccess.Read);
				
				
				try {
					xmlData = (PlayerDataXML_Parent)xs.Deserialize(fs);
				} finally {
					fs.Close();
				}
				
				
				return true;
			} else {
				
				Debug.Log("Load Player "+name+" 's XML File is not exist !! ");
				return false;
			}
			
		}
		
		public void SavePlayer(string playerName){
			
			if(xmlData == null){
				Debug.Log("Player xmlData is Null, do you forget Load this Player first !? ");
				return;
			}
			
			
			if(!Application.isEditor)
				playerFile = new FileInfo (Application.persistentDataPath + playerDataPath + playerName+ ".xml");
			else
				playerFile = new FileInfo (Application.dataPath + playerDataPath + playerName + ".xml");
			
			
			// Only an existing file is overwritten, StreamWriter truncating it first; a missing
			// file is just logged.
			if(playerFile.Exists){
				
				//存档,写入
				XmlSerializer xs = new XmlSerializer (typeof(PlayerDataXML_Parent));
				TextWriter textWriter = new StreamWriter (playerFile.FullName);
				xs.Serialize (textWriter, xmlData);
				textWriter.Close ();
			}
			else{
				Debug.Log("Save Player ERROR : "+playerName+" XML file does not exists!!!");
				
				
			}
			
		}
		
		
		
		public bool DeletePlayer(string name){
			if(!Application.isEditor)
				playerFile = new FileInfo (Application.persistentDataPath + playerDataPath+ name + ".xml");
			else
				playerFile = new FileInfo (Application.dataPath + playerDataPath + name + ".xml");
			
			// Returns true only when a file existed and was deleted; xmlData is left as it was.
			if (playerFile.Exists) {
				//删除player 的XML文件
				playerFile.Delete();
				return true;
			} else {
				
				Debug.Log("Player = "+name+" ,You want to delete?? noway,this 's name is not exist!  ");
				return false;
			}
			
		}
		
		
		
		
		
		
		
		
		/// <summary>
		/// Serialised under a PlayerData root; date holds ParentTrend entries, which the serializer
		/// must also handle.
		/// </summary>
		[XmlRoot("PlayerData", IsNullable = true)]
			public class PlayerDataXML_Parent
			{
			
			//Game
			[XmlElement("attEff")]
			public int attEff;
			[XmlElement("medEff")]
			public int medEff;
			[XmlElement("attMax")]
			public int attMax;
			[XmlElement("medMax")]
			public int medMax;
			[XmlElement("attSpeed")]
			public int attSpeed;
			[XmlElement("medSpeed")]
			public int medSpeed;
			

			
			[XmlElement("date")]
			public ParentTrend[] date;
			

			


		}

		#endregion
		}
	
	
	
	}
