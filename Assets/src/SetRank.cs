/*
 * Picks the ranking row for the current user's age out of a JSON list. GetArrayData reads the age
 * from ParentConfig into the age field, which DeserializeJson then uses to skip other rows. It
 * returns the ten Att and Med strings of the matching row.
 */
using UnityEngine;
using System.Collections.Generic;


public class SetRank : MonoBehaviour
{
	private string[] dataNet;
	private string age = string.Empty;
	public WWW www;
	
	private void Start()
	{
	}
	
	public string[] GetArrayData (string txtNet)
	{

		ParentConfig cfg = new ParentConfig ();
		string currentUser = cfg.GetXMLTxt ("currentUser", string.Empty);
		age = cfg.GetXMLTxt ("User", currentUser);
		// Returns a single ageError entry when the age is empty or outside 4 to 14; int.Parse
		// throws on non-numeric text.
		if (string.IsNullOrEmpty (age) || int.Parse (age) < 4 || int.Parse (age) > 14) {
			return new string[] { "ageError" };
		}

		// Empty JSON text, or no row with a matching AgeId, gives null.
		if (txtNet == string.Empty) {
			return null;
		}
		List<Rank> results = DeserializeJson (txtNet);
		foreach (Rank one in results) {
			if (one.AgeId == age) {
				dataNet = new string[] {
                    one.Att0,
                    one.Att1,
                    one.Att2,
                    one.Att3,
                    one.Att4,
                    one.Med0,
                    one.Med1,
                    one.Med2,
                    one.Med3,
					one.Med4
                };
				return dataNet;
			}
		}
		return null;
		
	}
	
	public List<Rank> DeserializeJson (string json)
	{
		List<Rank> results = new List<Rank> ();
		JSONObject j = new JSONObject (json);
		for (int i = 0; i < j.list.Count; i++) {
			JSONObject one = j.list [i];
			
			Dictionary<string,string> dic = one.ToDictionary ();
			Rank item = new Rank (string.Empty, string.Empty, string.Empty,
			                      string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
			                      string.Empty, string.Empty, string.Empty);
			foreach (KeyValuePair<string,string> oneP in dic) {
				if (oneP.Key == "AgeId") {
					// A row for another age stops being read at its AgeId key, so it is still
					// added, but with an empty AgeId, and never matches.
					if (oneP.Value != age) {
						break;
					}
					item.AgeId = oneP.Value;
				}
				if (oneP.Key == "Att0") {
					item.Att0 = oneP.Value;
				}
				if (oneP.Key == "Att1") {
					item.Att1 = oneP.Value;
				}
				if (oneP.Key == "Att2") {
					item.Att2 = oneP.Value;
				}
				if (oneP.Key == "Att3") {
					item.Att3 = oneP.Value;
				}
				if(oneP.Key == "Att4"){
					item.Att4 = oneP.Value;
				}
				if (oneP.Key == "Med0") {
					item.Med0 = oneP.Value;
				}
				if (oneP.Key == "Med1") {
					item.Med1 = oneP.Value;
				}
				if (oneP.Key == "Med2") {
					item.Med2 = oneP.Value;
				}
				if (oneP.Key == "Med3") {
					item.Med3 = oneP.Value;
				}
				if(oneP.Key == "Med4"){
					item.Med4 = oneP.Value;
				}
				
				
			}
			results.Add (item);
			// Rows after the first match are not parsed.
			if (item.AgeId == age) {
				break;
			}
		}
		return results;
	}
}
