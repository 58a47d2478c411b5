/*
 * Plays the cutscene dialogue for the current level. Start reads the level's speaker order and
 * lines from Resources/Data/Dialogue, then shows the first line. Each line slides its speaker's
 * portrait in. After four seconds, or on a click, the portrait slides out, the label clears and
 * _Dialogue shows the next line at once. The flags _king and _monsters mark which speaker is on
 * screen, and _time counts toward the automatic advance. When the sequence runs out, control goes
 * back to UIControllerGame on MainPanel.
 */
using UnityEngine;
using System;

using System.Xml;
using System.IO;

public class Dialogue:MonoBehaviour{


    /// <summary>
    /// Speaker order for the level. An entry of 1 means the king speaks and any other value means a
    /// monster. King_arr and Monsters_arr are read in order through their own counters.
    /// </summary>
    private int[] sequence_arr = new int[0];
    private string[] King_arr = new string[0];
    private string[] Monsters_arr = new string[0];

    private float _time;

    private int sequence_i;
    private int King_i;
    private int Monsters_i;

    /// <summary>
    /// Seconds a line stays on screen before it advances by itself.
    /// </summary>
    private float change_time = 4f;

    public GameObject Dialogue_label;
    public GameObject King_sprite;
    public GameObject Monsters_sprite;

    public GameObject bg;

    void Start () 
    {
        parsexml(myglobal.loadBoardNum);
        _Dialogue();
	}

    private bool _king = false;
    private bool _monsters = false;
    void Update()
    {
        // The timer runs only while a line is shown. After the last line neither flag is set, so
        // this stops.
        if (_king || _monsters)
        {
            _time += Time.deltaTime;
            if (_time >= change_time)
            {
                if (_king)
                {
                    king_out();
                }
                else if (_monsters)
                {
                    monsters_out();
                }
                _time = 0;
            }
        }
    }
    void OnClick()
    {
        if (_king)
        {
            king_out();
        }
        else if (_monsters)
        {
            monsters_out();
        }
        // Restarts the automatic timer so the next line gets its full four seconds.
        _time = 0;
    }
    void _Dialogue()
    {
        // The sequence is finished. This is also reached at once when the level has no sequence
        // entries.
        if (sequence_i == sequence_arr.Length)
        {
            GameObject Main_UIControllerGame = GameObject.Find("MainPanel");
            Main_UIControllerGame.GetComponent<UIControllerGame>().out_Dialogue();
            return;
        }

        // For example, the sequence 1;2;1 gives king, monster, king, with King_i going from 0 to 1
        // along the way.
        if (sequence_arr[sequence_i] == 1)
        {
            king();
        }
        else
        {
            monsters();
        }
        sequence_i++;
    }

    void king()
    {
        GSTweenExtends.MoveTo(King_sprite, "position", new Vector3(-88.5f, -268, -15), "time", 0.5f, "EaseType", iTween.EaseType.linear);
        // King_arr needs one entry for every 1 in the sequence, or this index goes out of range.
        Dialogue_label.GetComponent<UILabel>().text = King_arr[King_i];
        Dialogue_label.transform.localPosition = new Vector3(-25, -284, -1.29f);
        Dialogue_label.transform.localScale = new Vector3(24,24,1);
        _king = true;
        King_i++;
    }
    void king_out()
    {
        GSTweenExtends.MoveTo(King_sprite, "position", new Vector3(-412, -268, -15), "time", 0.3f, "EaseType", iTween.EaseType.linear);
        // The label is set to a single space, which clears the visible text. _Dialogue then picks
        // the next speaker right away, so that speaker slides in while this portrait slides out.
        Dialogue_label.GetComponent<UILabel>().text = " ";
        Dialogue_label.transform.localPosition = new Vector3(-25, -284, -1.29f);
        Dialogue_label.transform.localScale = new Vector3(24, 24, 1);
        _king = false;
        _Dialogue();
    }
    void monsters()
    {
        GSTweenExtends.MoveTo(Monsters_sprite, "position", new Vector3(227, -268, -15), "time", 0.5f, "EaseType", iTween.EaseType.linear);
        // Monsters_arr needs one entry for every non-1 value in the sequence.
        Dialogue_label.GetComponent<UILabel>().text = Monsters_arr[Monsters_i];
        Dialogue_label.transform.localPosition = new Vector3(-131, -284, -1.29f);
        Dialogue_label.transform.localScale = new Vector3(24, 24, 1);
        _monsters = true;
        Monsters_i++;
    }
    void monsters_out()
    {
        GSTweenExtends.MoveTo(Monsters_sprite, "position", new Vector3(529, -268, -15), "time", 0.3f, "EaseType", iTween.EaseType.linear);
        Dialogue_label.GetComponent<UILabel>().text = " ";
        Dialogue_label.transform.localPosition = new Vector3(-131, -284, -1.29f);
        Dialogue_label.transform.localScale = new Vector3(24, 24, 1);
        _monsters = false;
        _Dialogue();
    }


    void parsexml(int _level)
    {
        string _text = string.Empty;
        TextAsset textAsset = (TextAsset)Resources.Load("Data/Dialogue");
        if (textAsset == null)
        {
            Debug.LogError("Failed to load the board file!");
        }

        StringReader textReader = new StringReader(textAsset.text);
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(textReader);

        XmlNode xmlRoot = xmlDoc.SelectSingleNode("datas");
        if (xmlRoot != null)
        {
            XmlNodeList xnl = xmlRoot.ChildNodes;
            foreach (XmlNode xn in xnl)
            {
                XmlElement xe = (XmlElement)xn;
                // Level 3 matches the element L3. If several elements match, the last one wins. If
                // none match, the arrays stay empty and the dialogue ends immediately.
                if (xe.Name == "L" + _level)
                {
                    _text = xe.GetAttribute("sequence");
                    // RemoveEmptyEntries drops the blank pieces left by a trailing or doubled ';',
                    // so "1;2;" gives [1,2]. int.Parse throws on any entry that is not an integer.
                    string[] _leveldata = _text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    sequence_arr = new int[_leveldata.Length];
                    int i = 0;
                    foreach (var item in _leveldata)
                    {
                        sequence_arr[i] = int.Parse(item);
                        i++;
                    }
                    _text = xe.GetAttribute("King");
                    King_arr = _text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                    _text = xe.GetAttribute("Monsters");
                    Monsters_arr = _text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                }
            }
        }
        textAsset = null;
        textReader = null;
    }
}
