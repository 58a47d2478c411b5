/*
 * Writes level-button positions to a data file on click. It reads the local x and y of every
 * object in Level_arr on the UIController of _UIco. It saves them as an XML document whose root
 * datas holds one level_pos element.
 */
using UnityEngine;


using System.Xml;
using System.IO;

public class Level_tool:MonoBehaviour{

    private float _time;
    public GameObject _UIco;
    void Start () 
    {
		
	}

    void Update()
    {
    }
    private float stop_time = 10.0f;

    void OnClick()
    {
        writeXML();
    }


    private void writeXML()
    {
        
        int i;
        // In the editor, Application.dataPath is the project's Assets folder, so this is the
        // folder that Resources.Load reads from.
        string newPath = Application.dataPath + "/Resources/Data";

        string path = string.Empty;
        //创建一个xml文档，并添加xml的描述  
        XmlDocument xml = new XmlDocument();
        xml.AppendChild(xml.CreateNode(XmlNodeType.XmlDeclaration, string.Empty, string.Empty));

        //创建根节点Datas 
        XmlElement xmlData = xml.CreateElement("datas");
        xml.AppendChild(xmlData);
        XmlElement xmlEle = xml.CreateElement("level_pos");
        path = string.Empty;
        for (i = 0; i < _UIco.GetComponent<UIController>().Level_arr.Count; i++)
        {
            // Each entry is written as source-style text, such as "new Vector3(12.5f, -30f), ",
            // and every entry ends with a comma and a space.
            path = path + "new Vector3(" + _UIco.GetComponent<UIController>().Level_arr[i].transform.localPosition.x + "f, " + _UIco.GetComponent<UIController>().Level_arr[i].transform.localPosition.y + "f), ";
        }
        xmlEle.SetAttribute("data", path);
        xmlData.AppendChild(xmlEle);
        //保存路径
        xml.Save(Path.Combine(newPath, @"level_pos.txt"));

    }
}
