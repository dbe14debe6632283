/*
 * Level select screen. Start picks the title and button labels for the language. ShowPanel shows
 * the panel, rebuilds one PreLevelItem per level from 1 to sumLevel and sizes the grid to fit
 * them. The sound button flips the stored setting and sets the shared audio volume to match, while
 * the ad and restore buttons only play the click sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartPanel : MonoBehaviour
{
    public GameObject preLevelItem;
    public GridLayoutGroup grid;
    public GameObject gameNameZhGo;
    public GameObject gameNameEnGo;
    public Text restoreButtoonText;
    public Text removeAdButtonText;
    public Text soundButtonText;

    /// <summary>
    /// Buttons spawned by the last refresh, destroyed before the next so repeated ShowPanel calls
    /// do not pile up copies.
    /// </summary>
    private List<GameObject> levelItemList = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        gameNameZhGo.SetActive(CommonDefine.isChinese);
        gameNameEnGo.SetActive(!CommonDefine.isChinese);

        if (CommonDefine.isChinese)
        {
            restoreButtoonText.text = "恢复购买";
            removeAdButtonText.text = "去除广告";
        }
        else
        {
            restoreButtoonText.text = "Restore";
            removeAdButtonText.text = "RmoveAd";
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowPanel()
    {
        gameObject.SetActive(true); // 打开游戏界面
        RefreshGameLevels();
        EditManager.editManagerInsta.zuJianButtonsPanel.nullImageGo.SetActive(false);
        GameManager.gameManagerInsta.PlayStartPanel();
    }

    private void RefreshGameLevels()
    {
        //清除之前存在的设计
        foreach (GameObject go in levelItemList)
        {
            Destroy(go);
        }
        levelItemList.Clear();

        // 生成关卡设计
        for (int i = 1; i <= CommonDefine.sumLevel; ++i)
        {
            GameObject levelItemGo = Instantiate(preLevelItem, grid.transform);
            levelItemGo.GetComponent<PreLevelItem>().SetData(i);
            levelItemList.Add(levelItemGo);
        }
        // 重设,来显示层次
        grid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
            ((CommonDefine.sumLevel + grid.constraintCount - 1) / grid.constraintCount) * grid.cellSize.y + 3 +
            ((CommonDefine.sumLevel + grid.constraintCount - 1) / grid.constraintCount - 1) * grid.spacing.y);
    }

    //静声Tog值发生改变
    public void OnSoundButtonClick()
    {
        // The new value is saved before the refresh reads it back.
        CommonDefine.SaveSound(!CommonDefine.GetSound());
        RefreshSoundButton();
    }
    public void RefreshSoundButton()
    {
        // Volume is set to 1 or 0, and the label names the action the next click will take.
        if (CommonDefine.GetSound())
        {
            GameManager.gameManagerInsta.audioSource.volume = 1.0f;
            if (CommonDefine.isChinese)
            {
                soundButtonText.text = "关闭音效";
            }
            else
            {
                soundButtonText.text = "MuteAudio";
            }
        }
        else
        {
            GameManager.gameManagerInsta.audioSource.volume = 0.0f;
            if (CommonDefine.isChinese)
            {
                soundButtonText.text = "打开音效";
            }
            else
            {
                soundButtonText.text = "OpenAudio";
            }
        }
    }
    //移除广告
    public void OnRemoveAdButtonClick()
    {
        GameManager.gameManagerInsta.PlayButton();
    }
    //恢复购买
    public void OnRestoreButtonClick()
    {
        GameManager.gameManagerInsta.PlayButton();
    }

}
