/*
 * Keeps parent settings and child profiles in one XML file, under Application.dataPath in the
 * editor and under Application.persistentDataPath elsewhere, both inside the UserFile folder.
 * CreateXML makes the folder and a default file once. Every other method rebuilds the same path,
 * loads the whole file fresh and, when writing, saves it back, so no document is held between
 * calls. Settings are direct children of the ParentConfig root and are found by element name.
 * Profiles are User children keyed by their id attribute, with the age as their text.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class ParentConfig{
	/// <summary>
	/// Placed between the chosen data root and the file name, so the file always sits in a UserFile
	/// folder beneath that root.
	/// </summary>
	const string playerDataPath="/UserFile/";
	FileInfo playerFile;
	
	public ParentConfig(){	
	}
	
	//自动创建XML文件
	public void CreateXML(){
		// The folder is made before anything is saved, because XmlDocument.Save does not create
		// missing directories.
		if(Application.isEditor){
			DirectoryInfo dinfo=new DirectoryInfo(Application.dataPath+playerDataPath);
			if(!dinfo.Exists){
				dinfo.Create();
			}
			
		}else{
			DirectoryInfo dinfo=new DirectoryInfo(Application.persistentDataPath+playerDataPath);
			if(!dinfo.Exists){
				dinfo.Create();
			}
		}
		
		string playerFilePath = string.Empty;
		if(Application.isEditor){
			playerFilePath=Application.dataPath+playerDataPath+"/ParentConfig.xml";
		}else{
			playerFilePath=Application.persistentDataPath+playerDataPath+"/ParentConfig.xml";
		}
		
		
		// An existing file is left as it is, so calling this on every launch keeps earlier edits.
		// A new file holds one player, current user "User1", switching off, blank times and one
		// User1 profile.
		if(!File.Exists(playerFilePath)){
			XmlDocument doc=new XmlDocument();
			XmlElement root=doc.CreateElement("ParentConfig");
			
			XmlElement singlePlayer=doc.CreateElement("singlePlayer");
			singlePlayer.InnerText="true";
			
			XmlElement currentNum=doc.CreateElement("currentNum");
			currentNum.InnerText="1";
			
			XmlElement currentUser=doc.CreateElement("currentUser");
			currentUser.InnerText="User1";
			
			XmlElement isSwitch=doc.CreateElement("isSwitch");
			isSwitch.InnerText="false";
			
			XmlElement playTime=doc.CreateElement("playTime");
			playTime.InnerText=string.Empty;
			
			XmlElement restTime=doc.CreateElement("restTime");
			restTime.InnerText=string.Empty;
			
			XmlElement childNode = doc.CreateElement("User");
			childNode.SetAttribute("id","User1");
			// Empty text marks a profile whose age has not been entered yet, and readers treat
			// empty text as missing.
			childNode.InnerText = string.Empty;
			
			root.AppendChild(singlePlayer);
			root.AppendChild(currentNum);
			root.AppendChild(currentUser);
			root.AppendChild(isSwitch);
			root.AppendChild(playTime);
			root.AppendChild(restTime);
			root.AppendChild(childNode);
			doc.AppendChild(root);
			doc.Save(playerFilePath);
			Debug.Log("createXml OK!");
		}
		
		
		
	}
	
	//读取XML节点
	public string GetXMLTxt(string node,string id){
		string playerFilePath = string.Empty;
		if(Application.isEditor){
			playerFilePath=Application.dataPath+playerDataPath+"/ParentConfig.xml";
		}else{
			playerFilePath=Application.persistentDataPath+playerDataPath+"/ParentConfig.xml";
		}
		if(File.Exists(playerFilePath)){
			XmlDocument xmlDoc=new XmlDocument();	
			xmlDoc.Load(playerFilePath);
			
			XmlElement player = null;
			// Only "User" uses id, matched against the id attribute. A missing file, a missing
			// node and an empty node all return an empty string, so callers cannot tell them
			// apart.
			if(node!="User"){
				player = (XmlElement)xmlDoc.SelectSingleNode("/ParentConfig/"+node);
			}else{
				player=(XmlElement)xmlDoc.SelectSingleNode("/ParentConfig/User[@id='"+id+"']");
			}
	
			if(player!=null){
				return player.InnerText;					
			}
		}
		return string.Empty;
	}
	
	//修改XML
	public void UpdateXML(string node,string value,string id){
		string playerFilePath = string.Empty;
		if(Application.isEditor){
			playerFilePath=Application.dataPath+playerDataPath+"/ParentConfig.xml";
		}else{
			playerFilePath=Application.persistentDataPath+playerDataPath+"/ParentConfig.xml";
		}
		
		if(File.Exists(playerFilePath)){
			XmlDocument xmlDoc=new XmlDocument();	
			xmlDoc.Load(playerFilePath);
			
			XmlElement player=null;
			if(node!="User"){
				player=(XmlElement)xmlDoc.SelectSingleNode("/ParentConfig/"+node);
			}else{
				player=(XmlElement)xmlDoc.SelectSingleNode("/ParentConfig/User[@id='"+id+"']");
			}
	
			// When no node matches, the file is still saved with its content unchanged. When the
			// file is missing, nothing is written.
			if(player!=null){
				player.InnerText=value;
			}
			
			xmlDoc.Save(playerFilePath);
					
		}
	}
	
	public void AddNode(string id,string value){
		string playerFilePath = string.Empty;
		if(Application.isEditor){
			playerFilePath=Application.dataPath+playerDataPath+"/ParentConfig.xml";
		}else{
			playerFilePath=Application.persistentDataPath+playerDataPath+"/ParentConfig.xml";
		}
		
		if(File.Exists(playerFilePath)){
			XmlDocument xmlDoc=new XmlDocument();	
			xmlDoc.Load(playerFilePath);
			XmlNode root=xmlDoc.SelectSingleNode("ParentConfig");
			
			XmlElement element=xmlDoc.CreateElement("User");
			element.SetAttribute("id",id);
			element.InnerText=value;
			
			// The new profile goes after all existing children. Nothing is written when the file
			// or its root is missing.
			if(root!=null){
				root.AppendChild(element);
				xmlDoc.AppendChild(root);
				xmlDoc.Save(playerFilePath);
			}
			
		}
	}
	
	public void DeleteNode(string id){
		string playerFilePath = string.Empty;
		if(Application.isEditor){
			playerFilePath=Application.dataPath+playerDataPath+"/ParentConfig.xml";
		}else{
			playerFilePath=Application.persistentDataPath+playerDataPath+"/ParentConfig.xml";
		}
		
		if(File.Exists(playerFilePath)){
			XmlDocument xmlDoc=new XmlDocument();	
			xmlDoc.Load(playerFilePath);
			XmlNode root=xmlDoc.SelectSingleNode("ParentConfig");
			
			
			if(root!=null){
				XmlNodeList nodeList=root.ChildNodes;
				// Settings elements have no id attribute, and GetAttribute returns empty for them,
				// so an empty id matches the first settings element. The loop stops right after
				// one removal, so at most one child goes and the changed list is not walked
				// further.
				foreach(XmlNode node in nodeList){
					XmlElement element=(XmlElement)node;
					if(element.GetAttribute("id")==id){
						root.RemoveChild(node);
						break;
					}
				}
				
				xmlDoc.Save(playerFilePath);
			}				
		}
	}
	
	public string[] GetNodeId(){
		string playerFilePath = string.Empty;
		if(Application.isEditor){
			playerFilePath=Application.dataPath+playerDataPath+"/ParentConfig.xml";
		}else{
			playerFilePath=Application.persistentDataPath+playerDataPath+"/ParentConfig.xml";
		}
		if(File.Exists(playerFilePath)){
			XmlDocument xmlDoc=new XmlDocument();	
			xmlDoc.Load(playerFilePath);
			XmlNode root=xmlDoc.SelectSingleNode("ParentConfig");
			if(root!=null){
				XmlNodeList nodeList=root.ChildNodes;
				// The first pass counts the children with a non-empty id, which are the profiles,
				// so the array can be sized exactly.
				int j=0;
				foreach(XmlNode node in nodeList){
					
					XmlElement element=(XmlElement)node;
					
					if(element.GetAttribute("id").Length>0){
						j++;
					}
				}
				// The result is flat pairs: the id at an even index and the age text at the next
				// one. For example, User1 aged "5" and User2 with no age give j=2 and
				// {"User1","5","User2",""}.
				string[] userId=new string[j*2];
				int i=0;
				for(int u=0;u<nodeList.Count;u++){
					XmlElement element=(XmlElement)nodeList[u];
					string id=element.GetAttribute("id");
					
					if(id.Length>0){
						userId[i*2]=id;
						userId[i*2+1]=element.InnerText;
						i++;
					}
						
				}
				return userId;
			}				
		}
		// Null comes back only when the file or its root is missing. A file with no profiles gives
		// an empty array.
		return null;
	}
}
