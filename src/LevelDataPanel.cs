/*
 * Start creates three tool buttons from the "toolButton" resource under DataPanel, numbers them 1
 * to 3 and places them in a row 110 units apart. The static flags hold per-tool values, and
 * setTool writes them to player prefs as one int array.
 */
using UnityEngine;

public class LevelDataPanel : MonoBehaviour {
   
    public static int isBomb = 0;
    public static int isBrush = 0;
    public static int isColor = 0;
    int _Num;
    GameObject toolButtons;

	// Use this for initialization
	void Start () {
        for (int i = 0; i < 3; i++) {
            Toolbar();
        }	
	}

    void Toolbar() {
        toolButtons = (GameObject)Instantiate(Resources.Load("toolButton"));
        toolButtons.transform.parent = GameObject.Find("DataPanel").transform;

        toolButtons.transform.localScale = new Vector3(1f, 1f, 1f);
        // _Num is raised before _position runs, so the first button gets 1; a count above 3
        // matches no case and leaves that button unplaced.
        _Num++;
        _position();
    }
    void _position() {
        switch (_Num) {
            case 1:
                toolButtons.transform.localPosition = new Vector3(-164.3348f, -356.4642f, 0);
                toolButtons.GetComponent<toolButton>()._name = _Num;
                break;
            case 2:
                toolButtons.transform.localPosition = new Vector3(-54.33459f, -356.4642f, 0);
                toolButtons.GetComponent<toolButton>()._name =_Num;
                break;
            case 3:
                toolButtons.transform.localPosition = new Vector3(55.66525f, -356.4642f, 0);
                toolButtons.GetComponent<toolButton>()._name = _Num;
                break;
        }
    }

    public static void setTool() {
        // Slots two and three are always 0, so the stored array is [bomb, brush, 0, 0, color]; the
        // old key is deleted before the write.
        int[] _toolBar = new int[] { isBomb, isBrush,0,0,isColor };
        PlayerPrefs.DeleteKey("toolBar");
        PlayerPrefsX.SetIntArray("toolBar", _toolBar);
    }

}
