/*
 * Static game-wide settings and helpers. InitGameData fills xiaoMieDuiXiangs, which pairs each
 * component type with a list of other types. It also counts the level assets, picks the language
 * flag, and loads the ad flag and max level from PlayerPrefs. The other methods store sound, max
 * level and the HaoPing flag in PlayerPrefs, format times, hash text, and write level files under
 * the project's Resources folder. EnCrypt and DeCrypt turn strings into digit strings and back
 * through a shared XOR step. InitGameData has to run before anything reads xiaoMieDuiXiangs,
 * sumLevel, isChinese or maxLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System;
using Random = UnityEngine.Random;

public class CommonDefine
{
    /// <summary>
    /// The dictionary is static and is never cleared, and Dictionary.Add throws ArgumentException
    /// on a key that already exists, so a second call fails at its first Add.
    /// </summary>
    public static void InitGameData()
    {
        List<enZuJianType> zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        zuJianTypeList.Add(enZuJianType.BaoZha);
        zuJianTypeList.Add(enZuJianType.TaiJie);
        zuJianTypeList.Add(enZuJianType.ZhaDan);
        zuJianTypeList.Add(enZuJianType.XueQiu);
        zuJianTypeList.Add(enZuJianType.YaoShi);
        zuJianTypeList.Add(enZuJianType.YueLiang);
        // LaZhu and TuDun get the same list instance, so a change made through one key shows up
        // under the other.
        xiaoMieDuiXiangs.Add(enZuJianType.LaZhu, zuJianTypeList);
        xiaoMieDuiXiangs.Add(enZuJianType.TuDun, zuJianTypeList);

        // A fresh list is allocated for each group so that keys added earlier keep their own
        // contents; calling Clear on the old list would empty those entries too.
        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        zuJianTypeList.Add(enZuJianType.YaoShi);
        zuJianTypeList.Add(enZuJianType.YueLiang);
        xiaoMieDuiXiangs.Add(enZuJianType.TaiJie, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        zuJianTypeList.Add(enZuJianType.TaiJie);
        zuJianTypeList.Add(enZuJianType.ZhaDan);
        zuJianTypeList.Add(enZuJianType.XueQiu);
        zuJianTypeList.Add(enZuJianType.YaoShi);
        zuJianTypeList.Add(enZuJianType.YueLiang);
        xiaoMieDuiXiangs.Add(enZuJianType.HuaJuan, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        zuJianTypeList.Add(enZuJianType.TaiJie);
        zuJianTypeList.Add(enZuJianType.BaoZha);
        zuJianTypeList.Add(enZuJianType.HuaJuan);
        zuJianTypeList.Add(enZuJianType.LaZhu);
        zuJianTypeList.Add(enZuJianType.TuDun);
        zuJianTypeList.Add(enZuJianType.ZhaDan);
        zuJianTypeList.Add(enZuJianType.XueQiu);
        zuJianTypeList.Add(enZuJianType.YaoShi);
        zuJianTypeList.Add(enZuJianType.YueLiang);
        zuJianTypeList.Add(enZuJianType.ShanGuang);
        zuJianTypeList.Add(enZuJianType.TaoDao);
        xiaoMieDuiXiangs.Add(enZuJianType.JianZhu, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        zuJianTypeList.Add(enZuJianType.TaiJie);
        xiaoMieDuiXiangs.Add(enZuJianType.Fly, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        zuJianTypeList.Add(enZuJianType.TaiJie);
        xiaoMieDuiXiangs.Add(enZuJianType.BaoZha, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.ZhaDan);
        zuJianTypeList.Add(enZuJianType.XueQiu);
        zuJianTypeList.Add(enZuJianType.YaoShi);
        zuJianTypeList.Add(enZuJianType.YueLiang);
        xiaoMieDuiXiangs.Add(enZuJianType.TaoDao, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        zuJianTypeList.Add(enZuJianType.TaiJie);
        zuJianTypeList.Add(enZuJianType.BaoZha);
        zuJianTypeList.Add(enZuJianType.XueQiu);
        zuJianTypeList.Add(enZuJianType.YaoShi);
        zuJianTypeList.Add(enZuJianType.YueLiang);
        xiaoMieDuiXiangs.Add(enZuJianType.ZhaDan, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        zuJianTypeList.Add(enZuJianType.TaiJie);
        zuJianTypeList.Add(enZuJianType.BaoZha);
        zuJianTypeList.Add(enZuJianType.YaoShi);
        zuJianTypeList.Add(enZuJianType.YueLiang);
        xiaoMieDuiXiangs.Add(enZuJianType.XueQiu, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        zuJianTypeList.Add(enZuJianType.BaoZha);
        zuJianTypeList.Add(enZuJianType.YueLiang);
        xiaoMieDuiXiangs.Add(enZuJianType.YaoShi, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        xiaoMieDuiXiangs.Add(enZuJianType.YueLiang, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        zuJianTypeList.Add(enZuJianType.TaiJie);
        zuJianTypeList.Add(enZuJianType.LaZhu);
        zuJianTypeList.Add(enZuJianType.TuDun);
        zuJianTypeList.Add(enZuJianType.YouJi);
        zuJianTypeList.Add(enZuJianType.BoLi);
        zuJianTypeList.Add(enZuJianType.HuaJuan);
        zuJianTypeList.Add(enZuJianType.BaoZha);
        zuJianTypeList.Add(enZuJianType.ZhaDan);
        zuJianTypeList.Add(enZuJianType.XueQiu);
        zuJianTypeList.Add(enZuJianType.YaoShi);
        zuJianTypeList.Add(enZuJianType.YueLiang);
        zuJianTypeList.Add(enZuJianType.ShanGuang);
        zuJianTypeList.Add(enZuJianType.TaoDao);
        zuJianTypeList.Add(enZuJianType.JianZhu);
        xiaoMieDuiXiangs.Add(enZuJianType.Wind, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        zuJianTypeList.Add(enZuJianType.TaiJie);
        zuJianTypeList.Add(enZuJianType.ZhaDan);
        zuJianTypeList.Add(enZuJianType.XueQiu);
        zuJianTypeList.Add(enZuJianType.YaoShi);
        zuJianTypeList.Add(enZuJianType.YueLiang);
        zuJianTypeList.Add(enZuJianType.TaoDao);
        xiaoMieDuiXiangs.Add(enZuJianType.ShanGuang, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        zuJianTypeList.Add(enZuJianType.ShaShou);
        zuJianTypeList.Add(enZuJianType.LaoHu);
        zuJianTypeList.Add(enZuJianType.ShiZi);
        zuJianTypeList.Add(enZuJianType.Lang);
        zuJianTypeList.Add(enZuJianType.Gou);
        // Spikes, cannon, shell, springboard and nuke act on the same types through this one list.
        xiaoMieDuiXiangs.Add(enZuJianType.JianCi1, zuJianTypeList);
        xiaoMieDuiXiangs.Add(enZuJianType.DaPao, zuJianTypeList);
        xiaoMieDuiXiangs.Add(enZuJianType.PaoDan, zuJianTypeList);
        xiaoMieDuiXiangs.Add(enZuJianType.TiaoBan, zuJianTypeList);
        xiaoMieDuiXiangs.Add(enZuJianType.HeWuQi, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        xiaoMieDuiXiangs.Add(enZuJianType.ShaShou, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.Player);
        zuJianTypeList.Add(enZuJianType.ShaShou);
        // The beasts hunt, and coin and beauty lure, the same types through this one list.
        xiaoMieDuiXiangs.Add(enZuJianType.LaoHu, zuJianTypeList);
        xiaoMieDuiXiangs.Add(enZuJianType.ShiZi, zuJianTypeList);
        xiaoMieDuiXiangs.Add(enZuJianType.Lang, zuJianTypeList);
        xiaoMieDuiXiangs.Add(enZuJianType.Gou, zuJianTypeList);
        xiaoMieDuiXiangs.Add(enZuJianType.JinQian, zuJianTypeList);
        xiaoMieDuiXiangs.Add(enZuJianType.MeiNv, zuJianTypeList);

        zuJianTypeList = new List<enZuJianType>();
        zuJianTypeList.Add(enZuJianType.LaoHu);
        zuJianTypeList.Add(enZuJianType.ShiZi);
        zuJianTypeList.Add(enZuJianType.Lang);
        zuJianTypeList.Add(enZuJianType.Gou);
        xiaoMieDuiXiangs.Add(enZuJianType.ShiWu, zuJianTypeList);

        sumLevel = 0;
        // Counts consecutive level assets starting from 1 and stops at the first missing number.
        // For example, if assets 1, 2 and 4 exist, sumLevel ends at 2.
        while(Resources.Load("GameLevelDatas/" + (sumLevel + 1)) != null)
        {
            sumLevel++;
        }
        // Any of the three Chinese system languages sets isChinese. Every other language clears
        // it.
        if(Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            isChinese = true;
        }
        else
        {
            isChinese = false;
        }

        // Only the key's presence is checked and its stored value is never read, so ads stay on
        // until some code creates the key.
        isShowAd = !PlayerPrefs.HasKey(isShowAdKey);
        ReadMaxLevel();
    }

    /// <summary>
    /// Falls back to 0 when nothing has been saved yet, so a fresh install starts with maxLevel 0.
    /// </summary>
    public static void ReadMaxLevel()
    {
        maxLevel = 0;
        if (PlayerPrefs.HasKey(MaxLevelKey))
        {
            maxLevel = PlayerPrefs.GetInt(MaxLevelKey);
        }
    }

    public static void SaveMaxLevel()
    {
        // Writes whatever maxLevel currently holds without comparing it to the stored value, so
        // the caller must raise maxLevel before saving.
        PlayerPrefs.SetInt(MaxLevelKey, maxLevel);
        PlayerPrefs.Save();
    }
    public static bool GetSound()
    {
        // Sound defaults to on when the key has never been saved. Once a value is stored, only 1
        // counts as on and any other value means off.
        if (!PlayerPrefs.HasKey(SoundKey) || PlayerPrefs.GetInt(SoundKey) == 1)
        {
            return true;
        }
        return false;
    }
    public static void SaveSound(bool isOpen)
    {
        PlayerPrefs.SetInt(SoundKey, isOpen?1:0);
        PlayerPrefs.Save();
    }

    public static bool IsHaoPing()
    {
        // This is a presence-only flag: SaveHaoPing creates the key and nothing reads its value.
        return PlayerPrefs.HasKey(haoPingKey);
    }

    public static void SaveHaoPing()
    {
        PlayerPrefs.SetString(haoPingKey, "");
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds and truncates the fractions. Example: 3725.9
    /// gives hour 1, leaving 125.9; then min 2, leaving 5.9; then sec 5, so the result is
    /// "01:02:05". Hours above 99 print in full, because padding never cuts digits.
    /// </summary>
    public static string TimeToString(float time)
    {
        int hour, min, sec;

        hour = (int)(time / 3600);
        time -= hour * 3600;
        min = (int)(time / 60);
        time -= min * 60;
        sec = (int)time;

        return IntToString(hour, 2) + ":" + IntToString(min, 2) + ":" + IntToString(sec, 2);
    }

    /// <summary>
    /// Left-pads with zeros up to len and never truncates. For example, (7, 2) gives "07" and (123,
    /// 2) gives "123".
    /// </summary>
    private static string IntToString(int number, int len)
    {
        string result = number.ToString();

        while (result.Length < len) result = "0" + result;

        return result;
    }

    public static string MD5Code(string text)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        // The text is hashed as UTF-8 bytes. BitConverter.ToString produces uppercase hex pairs
        // joined by dashes, so removing the dashes leaves 32 uppercase hex characters.
        byte[] result = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
        return BitConverter.ToString(result).Replace("-", "");
    }

    /// <summary>
    /// 写文件
    /// </summary>
    /// <param name="text">要储存的内容</param>
    /// <param name="path">关卡文件名（为空时按序号自动命名）</param>
    public static void WriteFile(string text, string path = null)
    {
        // With no name, the loop probes 1.txt, 2.txt and so on and takes the first free number,
        // which also fills gaps: if 1.txt and 3.txt exist, the file becomes 2.txt. Paths are built
        // from Environment.CurrentDirectory, so they reach the project's Resources folder only
        // when the process runs with the project root as its current directory.
        if (path == null)
        {
            int i = 1;
            while (true)
            {
                path = Environment.CurrentDirectory + "/Assets/Resources/GameLevelDatas/" + i.ToString() + ".txt";
                if (!File.Exists(path))
                {
                    break;
                }
                i++;
            }
        }
        else
        {
            // ".txt" is appended here, so callers pass the bare level name without an extension.
            path = Environment.CurrentDirectory + "/Assets/Resources/GameLevelDatas/" + path + ".txt";
        }

        // The old file has to be deleted first because FileMode.CreateNew throws IOException when
        // the file already exists, so an overwrite works as delete then create.
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        FileStream fs = new FileStream(path, FileMode.CreateNew);
        byte[] data = Encoding.Default.GetBytes(text);
        fs.Write(data, 0, data.Length);
        fs.Flush();
        fs.Close();
    }

    public static int RandomInt(int min, int max)
    {
        // Seeding each new System.Random from a fresh Guid's hash gives every call its own seed.
        // Next excludes its upper bound, hence the +1: RandomInt(1, 6) returns 1 to 6 inclusive.
        // If max is int.MaxValue, max + 1 wraps to int.MinValue and Next throws
        // ArgumentOutOfRangeException.
        var ran = new System.Random(Guid.NewGuid().GetHashCode());
        return ran.Next(min, max + 1);
    }

    public const string AppId = "APP_ID_PLACEHOLDER";

    public const string SoundKey = "SoundKey";

    public static string haoPingKey = "HaoPing";

    public const string MaxLevelKey = "MaxLevelKey";

    public static int maxLevel;

    public static bool isShowAd = true;
    public static string isShowAdKey = "isShowAdKey2";

    private static readonly string m_strKeyT = "XOR_KEY_PLACEHOLDER"; //异或密钥

    public const enChannelId channelId = enChannelId.TapTap;

    public const char splitChar = ',';

    /// <summary>
    /// Each byte of the XOR result is written as exactly three decimal digits, so byte 7 becomes
    /// "007" and byte 200 becomes "200". The output length is therefore always three times the byte
    /// count, which is what DeCrypt relies on.
    /// </summary>
    public static string EnCrypt(string strSource)
    {
        string strXOR = XOR(strSource);
        Byte[] b = Encoding.Default.GetBytes(strXOR);
        string result = string.Empty;
        foreach (Byte bt in b)
        {
            result += string.Format("{0:D3}", bt);    //D3指将数字打印成三位
        }
        return result;
    }

    public static string DeCrypt(string strDest)
    {
        // A length that is not a multiple of three cannot come from EnCrypt, so it yields an empty
        // string. Digit groups above 255 make Convert.ToByte throw OverflowException, and
        // non-digits make it throw FormatException. Example: "072101" becomes the bytes 72 and 101
        // before the XOR step.
        if (strDest.Length % 3 != 0)
        {
            return string.Empty;
        }
        int length = strDest.Length / 3;
        Byte[] b = new Byte[length];
        for (int i = 0; i < length; i++)
        {
            b[i] = Convert.ToByte(strDest.Substring(i * 3, 3));
        }
        // Applying XOR twice with the same key bytes at the same positions restores the original
        // bytes, which is why one routine serves both directions.
        return XOR(Encoding.Default.GetString(b));
    }

    //异或加密
    private static string XOR(string strSource)
    {
        // Key bytes come from Encoding.Unicode while source bytes come from Encoding.Default. The
        // key repeats cyclically through i % buffKey.Length.
        byte[] buffKey = Encoding.Unicode.GetBytes(m_strKeyT);
        byte[] buffSource = Encoding.Default.GetBytes(strSource);
        for (int i = 0; i < buffSource.Length; i++)
        {
            buffSource[i] = (byte)(buffSource[i] ^ buffKey[i % buffKey.Length]);
        }
        return Encoding.Default.GetString(buffSource);
    }

    public static void ChangeHingeJointAnchor(PreZuJianItem zuJianItem, HingeJoint2D joint)
    {
        float anchorLength = 0.25f;

        // Auto-configuring would have Unity recompute connectedAnchor and replace the value set
        // below, so it is turned off first.
        joint.autoConfigureConnectedAnchor = false;
        // For TuZhu, the pivot sits 0.25 above its own center in local space and 0.25 below the
        // connected body's center. Every other type pivots at its own center.
        if (zuJianItem.zuJianType == enZuJianType.TuZhu)
        {
            joint.anchor = new Vector2(0, anchorLength);
            joint.connectedAnchor = new Vector2(0, -anchorLength);
        }
        else
        {
            joint.anchor = new Vector2(0, 0);
            joint.connectedAnchor = new Vector2(0, -anchorLength);
        }
    }

    public const float MoveSpeed = 2f;  // 移动速度
    public const float ZiDanSpeed = 10f;    // 子弹飞行速度

    /// <summary>
    /// Filled only by InitGameData. Reading a type that has no entry through the indexer throws
    /// KeyNotFoundException, so lookups need ContainsKey or TryGetValue.
    /// </summary>
    public static Dictionary<enZuJianType, List<enZuJianType>> xiaoMieDuiXiangs = new Dictionary<enZuJianType, List<enZuJianType>>();

    public static List<enZuJianType> keCaiZuJianTypeList = new List<enZuJianType>() {
        enZuJianType.LaZhu,
        enZuJianType.TuDun,
        enZuJianType.JianZhu,
        enZuJianType.TuZhu,
        enZuJianType.TaoDao,
        enZuJianType.Fly,
        enZuJianType.ShanGuang,enZuJianType.TuDun_1,enZuJianType.Men,
        };
    /// <summary>
    /// Holds the count of consecutive level assets found by InitGameData's scan.
    /// </summary>
    public static int sumLevel;
    /// <summary>
    /// Stays true until InitGameData checks the system language.
    /// </summary>
    public static bool isChinese = true;
}
