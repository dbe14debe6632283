/*
 * Level select button: SetData writes the level number into its label and tints cleared levels
 * green. A click parses that label back and starts the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreLevelItem : MonoBehaviour
{
    public Text levelText;
    public Image levelBkImage;

    // Start is called before the first frame update
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }

    //关卡按钮点击
    public void OnLevelClick()
    {
        GameManager.gameManagerInsta.PlayButton();
        int level = int.Parse(levelText.text);
        // Outside edit mode only levels up to maxLevel + 1 open, e.g. with maxLevel 4 level 5
        // starts and level 6 shows the prompt; edit mode opens all.
        if (!GameManager.gameManagerInsta.isEditMode && level > CommonDefine.maxLevel + 1)
        {
            string prompt = "不可挑战当前关卡";
            if (!CommonDefine.isChinese)
            {
                prompt = "Cannot\u00A0be\u00A0challenged";
            }
            GameManager.gameManagerInsta.ShowPromptText(prompt, true);
            return;
        }
        GameManager.gameManagerInsta.currentLevel = level;
        GameManager.gameManagerInsta.DoGameStart();
    }

    //设置数据
    public void SetData(int level)
    {
        levelText.text = level.ToString();
        if (level <= CommonDefine.maxLevel)
        {
            levelBkImage.color = Color.green;
        }
    }
}
