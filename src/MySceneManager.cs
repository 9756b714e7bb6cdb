/*
 * Survives scene loads and holds the global settings and progress. Awake loads the level unlocks
 * and egg-fragment flags from PlayerPrefs. The save methods write each change straight back.
 * F_游戏中退出游戏 decides between the main menu and reloading the game scene. When moving on to the next
 * level, it hooks a one-shot sceneLoaded handler that shows the level intro.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 从登录场景开始一直存在：设置开关、当前关卡、关卡解锁和彩蛋碎片（PlayerPrefs 存档）、切换场景、关卡介绍
/// </summary>
public class MySceneManager : MonoSingleton_Common<MySceneManager>
{
    public static bool _开启颤动 = true;
    public static bool _是红色表情 = true;
    public static bool _是暂停时间 = false;

    public int _当前关卡;
    public bool _是下一关;
    public bool _是返回主页;

    public MyLevelDataSO _MyLevelData;
    //下标为碎片ID 1~5，0 不用
    public bool[] _Bools_5个碎片获取情况 = new bool[6];

    public UICanvas_关卡介绍 _UICanvas_关卡介绍;

    const string _Key_关卡解锁 = "关卡解锁_";
    const string _Key_彩蛋碎片 = "彩蛋碎片_";

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        F_读取存档();
    }

    void F_读取存档()
    {
        bool[] 关卡信息 = _MyLevelData._关卡信息;
        for (int i = 0; i < 关卡信息.Length; i++)
        {
            // The first level is always unlocked; for the others the stored value wins, and a
            // level with no saved key keeps whatever the data asset held. The result is written
            // into the shared asset's array.
            关卡信息[i] = i == 0 || PlayerPrefs.GetInt(_Key_关卡解锁 + i, 关卡信息[i] ? 1 : 0) == 1;
        }
        for (int id = 1; id < _Bools_5个碎片获取情况.Length; id++)
        {
            _Bools_5个碎片获取情况[id] = PlayerPrefs.GetInt(_Key_彩蛋碎片 + id, 0) == 1;
        }
    }

    #region 场景
    public void F_加载主菜单场景()
    {
        SceneManager.LoadScene("MainMenu");
    }
    public void F_加载关卡()
    {
        SceneManager.LoadScene("Game");
    }
    public void F_游戏中退出游戏()
    {
        if (_是返回主页)
        {
            // The flag is cleared before leaving so the next exit does not go home again.
            _是返回主页 = false;
            F_加载主菜单场景();
            return;
        }
        //再来一次或下一关（_当前关卡 已由 Panel_InGame 改好）；下一关的介绍在游戏场景加载后显示
        if (_是下一关)
            SceneManager.sceneLoaded += F_下一关加载后;
        F_加载关卡();
    }
    void F_下一关加载后(Scene scene, LoadSceneMode mode)
    {
        // The handler removes itself first, so the intro appears for this one load only.
        SceneManager.sceneLoaded -= F_下一关加载后;
        F_显示关卡介绍();
    }
    #endregion

    #region 关卡介绍
    string F_关卡标题()
    {
        // _当前关卡 is zero-based: index 0 shows as "第1关".
        return "第" + (_当前关卡 + 1) + "关";
    }
    public void F_显示关卡介绍()
    {
        _UICanvas_关卡介绍.F_显示(F_关卡标题());
    }
    public void F_隐藏关卡介绍()
    {
        // A fade cannot run while the game is frozen (paused or over), so it closes at once then.
        _UICanvas_关卡介绍.F_隐藏(Time.timeScale == 0);
    }
    #endregion

    #region 存档
    public void F_解锁关卡(int 关卡)
    {
        _MyLevelData._关卡信息[关卡] = true;
        // Saves under the prefix plus the index, e.g. "关卡解锁_3" for index 3, and flushes at once.
        PlayerPrefs.SetInt(_Key_关卡解锁 + 关卡, 1);
        PlayerPrefs.Save();
        Debug.Log("解锁关卡" + 关卡);
    }
    public void F_获得碎片(int id)
    {
        _Bools_5个碎片获取情况[id] = true;
        PlayerPrefs.SetInt(_Key_彩蛋碎片 + id, 1);
        PlayerPrefs.Save();
    }
    public void F_重置()
    {
        // Resets the level unlocks only; collected egg fragments stay saved.
        bool[] 关卡信息 = _MyLevelData._关卡信息;
        for (int i = 0; i < 关卡信息.Length; i++)
        {
            关卡信息[i] = i == 0;
            PlayerPrefs.SetInt(_Key_关卡解锁 + i, 关卡信息[i] ? 1 : 0);
        }
        PlayerPrefs.Save();
    }
    #endregion
}
