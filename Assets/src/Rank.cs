/*
 * Plain holder for one age group's ranking row: an age id plus five Att and five Med values, all
 * kept as strings and set together by the constructor.
 */
using UnityEngine;


public class Rank
{
	public string AgeId;
	public string Att0;
	public string Att1;
	public string Att2;
	public string Att3;
	public string Att4;
	public string Med0;
	public string Med1;
	public string Med2;
	public string Med3;
	public string Med4;
	
	public Rank (string age, string att0, string att1, string att2, string att3, string att4, string med0, string med1,
	             string med2, string med3, string med4)
	{
		AgeId = age;
		Att0 = att0;
		Att1= att1;
		Att2= att2;
		Att3= att3;
		Att4= att4;
		Med0= med0;
		Med1= med1;
		Med2= med2;
		Med3= med3;
		Med4= med4;

	}
}
