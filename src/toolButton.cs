/*
 * Toggles one of three boosters for the next level, chosen by _name: 1 is bomb, 2 is brush and 3
 * is color, each counted in PlayerPrefs. Start finds the child widgets and shows the icon and
 * count. A click selects the tool if its count is non-zero, ticking its sprite, clearing the count
 * and setting the matching LevelDataPanel flag to 1. Otherwise it deselects the tool, restoring
 * the count and setting the flag to 0. Each click then calls LevelDataPanel.setTool.
 */
using UnityEngine;

public class toolButton : MonoBehaviour
{
    /// <summary>
    /// Tool selector, 1, 2 or 3; any other value leaves the button with no icon and makes clicks
    /// change nothing.
    /// </summary>
    public int _name; 
    /// <summary>
    /// True while the tool is not selected.
    /// </summary>
    private bool isOpen = true;
    private Transform ButtonBg;
    private Transform NumSprite;
    private Transform Num;
    
	void Start () {
        ButtonBg = FindChild("Background");
        NumSprite = FindChild("NumSprite");
        Num = FindChild("Num");
        _names();
	}
    void OnClick()
    {
        if(isOpen)
        {
            openTrue();
        }
        else
        {
            openFalse();
        }
        // Called after every click, including one that changed nothing because the count was 0.
        LevelDataPanel.setTool();
    }

    void openTrue()
    {

        // A zero count leaves the button unselected with isOpen still true; selecting only sets a
        // flag and does not change the stored count.
        switch (_name)
        {
            case 1:
                if (PlayerPrefs.GetInt("Bomb_num") !=0)
                {
                    NumSprite.GetComponent<UISprite>().spriteName ="true";
                    Num.GetComponent<UILabel>().text = string.Empty;
                    LevelDataPanel.isBomb = 1;
                    isOpen = false;
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("Brush_num") != 0)
                {
                    NumSprite.GetComponent<UISprite>().spriteName ="true";
                    Num.GetComponent<UILabel>().text = string.Empty;
                    LevelDataPanel.isBrush = 1;
                    isOpen = false;
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("Color_num") != 0)
                {
                    NumSprite.GetComponent<UISprite>().spriteName ="true";
                    Num.GetComponent<UILabel>().text = string.Empty;
                    LevelDataPanel.isColor = 1;
                    isOpen = false;
                }
                break;
        }
    }
    void openFalse()
    {

        // Deselecting re-reads the count from PlayerPrefs, so the label shows any change made
        // while the tool was selected.
        switch (_name)
        {
            case 1:
                NumSprite.GetComponent<UISprite>().spriteName ="shuzi0";
                Num.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Bomb_num").ToString();
                LevelDataPanel.isBomb = 0;
                isOpen = true;
                break;
            case 2:
                NumSprite.GetComponent<UISprite>().spriteName ="shuzi0";
                Num.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Brush_num").ToString();
                LevelDataPanel.isBrush = 0;
                isOpen = true;
                break;
            case 3:
                NumSprite.GetComponent<UISprite>().spriteName ="shuzi0";
                Num.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Color_num").ToString();
                LevelDataPanel.isColor = 0;
                isOpen = true;
                break;
        }
    }
    void _names()
    {
        switch (_name)
        {
            case 1:
                ButtonBg.GetComponent<UISprite>().spriteName = "Bomb";
                Num.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Bomb_num").ToString();
                break;
            case 2:
                ButtonBg.GetComponent<UISprite>().spriteName = "Brush";
                Num.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Brush_num").ToString();
                break;
            case 3:
                ButtonBg.GetComponent<UISprite>().spriteName = "Color";
                Num.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Color_num").ToString();
                break;
        }
    }
    private Transform FindChild(string childName)
    {
        // Searches this object and all its descendants; returns the first name match, or null.
        Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildren)
        {
            if (child.gameObject.name == childName)
            {
                return child;
            }
        }
        return null;
    }
}
