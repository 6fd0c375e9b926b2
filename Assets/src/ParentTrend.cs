/*
 * One dated record of attValue and medValue, stored through XML serialization. ParentMenu3 and
 * ParentMenu4 average these values over a user's records.
 */
using System.Xml.Serialization;
using System;
using UnityEngine;

[Serializable]
public class ParentTrend
{
    /// <summary>
    /// Date parts are unpadded strings from the local clock at construction, for example 3 and 5
    /// for the fifth of March.
    /// </summary>
    [XmlElement("Year")]
    [SerializeField]
    public string year = DateTime.Now.Year.ToString();

    [SerializeField]
    [XmlElement("Mouth")]
    public string month = DateTime.Now.Month.ToString(); 

    [SerializeField]
    [XmlElement("Day")]
    public string day = DateTime.Now.Day.ToString();
    
    [XmlElement("AttValue")]
    [SerializeField]
    public int attValue;

    [XmlElement("MedValue")]
    [SerializeField]
    public int medValue;

    /// <summary>
    /// XmlSerializer needs this public parameterless constructor. Values read from XML then replace
    /// these defaults.
    /// </summary>
    public ParentTrend()
    {
        this.year = DateTime.Now.Year.ToString();
        this.month = DateTime.Now.Month.ToString();
        this.day = DateTime.Now.Day.ToString();
        
        this.attValue = 0;
        this.medValue = 0;
    }

    public ParentTrend(int attValue,int medValue)
    {
        this.year = DateTime.Now.Year.ToString();
        this.month = DateTime.Now.Month.ToString();
        this.day = DateTime.Now.Day.ToString();

        this.attValue = attValue;
        this.medValue = medValue;
    }


}
