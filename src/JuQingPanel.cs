/*
 * Plays a numbered sequence of story images and captions. Awake fills jueQingStrings with six
 * captions in one of two languages. ShowPanel starts at entry 1 when maxLevel is 0 and at entry 6
 * otherwise, and each click advances until the sequence runs out. The opening run then starts
 * level 1, while the closing run returns to the start panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JuQingPanel : MonoBehaviour
{
    public Image juQingImage;   //剧情图片
    public Text juQingText; //剧情文字
    public Text juQingJinDuText; //剧情进度文本
    public Text nextPromptText; //下一步的提示文本
    /// <summary>
    /// 1-based; also names the sprite loaded from Resources, e.g. JuQing/3.
    /// </summary>
    private int currentJuQingIndex = 1; //当前剧情索引
    /// <summary>
    /// Entries 1 to startJuQingCount form the opening; the next endJuQingCount entries, here just
    /// 6, form the closing.
    /// </summary>
    private int startJuQingCount = 5;
    private int endJuQingCount = 1;
    /// <summary>
    /// Must hold a caption for every index RefreshJuQing can reach, or the lookup throws.
    /// </summary>
    private Dictionary<int, string> jueQingStrings = new Dictionary<int, string>();

    private void Awake()
    {
        if (CommonDefine.isChinese)
        {
            //第一段
            jueQingStrings.Add(1, "你是一个温柔可爱年轻漂亮的小公主，生命中的某一天你和那个王子相遇了");
            jueQingStrings.Add(2, "你的眼睛就像天上的星星");
            jueQingStrings.Add(3, "他对你一见如故，你们坠入了爱河");
            jueQingStrings.Add(4, "然而，狗血的一幕发生了——没错，你的爹地反对这门婚事，他设了重重机关，想要为难你的小笨蛋男友");
            //游戏
            jueQingStrings.Add(5, "为了能和他幸福地生活在一起，你决定发挥你的聪明才智，前去闯关！加油小公主，小男友在终点等你！");

            //游戏结束后的第二段
            jueQingStrings.Add(6, "你们克服了你爹地设置的重重障碍，最后幸福快乐的生活在一起，走向美好的生活。");

        }
        else
        {
            //第一段
            jueQingStrings.Add(1, "You're a sweet and beautiful little princess.Until One day…you meet the prince");
            jueQingStrings.Add(2, "He said your eyes are like the stars in the sky");
            jueQingStrings.Add(3, "He fell in love with you at first sight, you fell in love soonly");
            jueQingStrings.Add(4, "But a sad thing happened, your father against this marriage. He set up a lot of organs, trying to embarrass your boyfriend");
            //游戏
            jueQingStrings.Add(5, "You decided to use your intelligence to break through the checkpoints! Come on princess! Your boyfriend is waiting for you at the end!");

            //游戏结束后的第二段
            jueQingStrings.Add(6, "You overcome the hinders you father setted. Finally, a happy life together");
        }

        if (CommonDefine.isChinese)
        {
            nextPromptText.text = "点击进行下一步";
        }
        else
        {
            nextPromptText.text = "Click to next";
        }
    }


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowPanel()
    {
        gameObject.SetActive(true); // 打开剧情界面

        if (CommonDefine.maxLevel == 0)
        {
            currentJuQingIndex = 1; // 当前索引改为1
        }
        else
        {
            currentJuQingIndex = startJuQingCount + 1;
        }
        RefreshJuQing();
        GameManager.gameManagerInsta.PlayStartPanel();
    }

    //点击下一步
    public void OnNextButtonClick()
    {
        GameManager.gameManagerInsta.PlayButton();
        currentJuQingIndex += 1;
        // The last valid index is 5 before any level is cleared and 6 after; e.g. with maxLevel 0,
        // clicking on entry 5 gives 6, which fails the test and starts level 1, while the closing
        // run goes from 6 to 7 and returns to the start panel.
        if (currentJuQingIndex <= (CommonDefine.maxLevel == 0 ? startJuQingCount : (startJuQingCount + endJuQingCount)))
        {
            RefreshJuQing();
        }
        else
        {
            if (CommonDefine.maxLevel == 0)
            {
                GameManager.gameManagerInsta.currentLevel = 1;
                GameManager.gameManagerInsta.DoGameStart();
            }
            else
            {
                GameManager.gameManagerInsta.startPanel.ShowPanel();
            }
            gameObject.SetActive(false);
        }
    }

    //刷新剧情
    private void RefreshJuQing()
    {
        // If no sprite has that name, the cast yields null and the image gets no sprite.
        juQingImage.sprite = Resources.Load("JuQing/" + currentJuQingIndex, typeof(Sprite)) as Sprite;
        juQingImage.SetNativeSize();
        juQingText.text = jueQingStrings[currentJuQingIndex];
        // Shows progress such as "3/5" in the opening or "6/6" in the closing.
        juQingJinDuText.text = currentJuQingIndex + "/" + (CommonDefine.maxLevel == 0 ? startJuQingCount : (startJuQingCount + endJuQingCount));
    }
}
