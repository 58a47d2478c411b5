/*
 * Reads the planePos XML from Resources and turns the "data" attribute of each "position" element
 * under the root "datas" into points in _arr. The attribute holds "x,y" pairs separated by ';',
 * and each pair becomes a Vector3 with z = 0. ParseXML has to be called for _arr to be filled.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System;
using System.Collections.Generic;

public class player_pos : MonoBehaviour {

	public List<Vector3> _arr = new List<Vector3>();
	// Use this for initialization
	void Start () {
	}
	
	void ParseXML()
	{ 
		string back_attr_str = string.Empty;
        TextAsset asset = (TextAsset)Resources.Load("Data/planePos");
        if (asset == null)
            Debug.LogError("'planePos' failed to load the board file!"); 
		
		XmlDocument xmlDoc = new XmlDocument();
		// With the resolver set to null, no external DTDs or entities are fetched while loading.
		xmlDoc.XmlResolver = null;
		StringReader sr = new StringReader(asset.text);	
       	xmlDoc.Load(sr);
		
		XmlNode datas = xmlDoc.SelectSingleNode("datas");
		if (datas != null)
		{
			XmlNodeList xmlNodeList = datas.ChildNodes;
     	    foreach (XmlNode xmlNodeRow in xmlNodeList)
			{
				XmlElement xmlRow = (XmlElement)xmlNodeRow;
				switch (xmlRow.Name) 
				{
				case "position":
					back_attr_str = xmlRow.GetAttribute("data");
					string[] _positions = back_attr_str.Split(';');
					myglobal.GLlogError(_arr.Count);
					// Each "position" element replaces the list, so only the last one in the file
					// remains in _arr.
					if(_arr.Count > 0)
					{
						_arr.Clear();
					}
					for(int i = 0; i < _positions.Length; i++)
					{
						// Empty entries, such as the one left by a trailing ';', are skipped.
						// Example: "1,2;3.5,4;" gives (1,2,0) and (3.5,4,0).
						if(_positions[i] != string.Empty)
						{
							string[] _coords = _positions[i].Split(',');
							float x = 0, y = 0;
							// An empty coordinate stays 0, so ",5" gives (0,5,0).
							if(_coords[0] != string.Empty)
							{
								x = float.Parse(_coords[0]);
							}
							if(_coords[1] != string.Empty)
							{
								y = float.Parse(_coords[1]);
							}
							myglobal.GLlogError("x = " + x + " y = " + y);
							_arr.Add(new Vector3(x,y,0));
						}
					}
					myglobal.GLlogError(_arr.Count);
					break;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
