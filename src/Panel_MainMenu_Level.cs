/*
 * Runs the level select. Each of eight buttons stores its index as the current level and enters
 * the classroom. F_设置关卡选择 enables each button from the unlocked flags, and reset asks the scene
 * manager to reset, then refreshes them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_MainMenu_Level : MonoBehaviour
{
    [SerializeField] private Button _Btn_空白;
    [SerializeField] private Button[] _Btns_关卡选择按钮;
    [SerializeField] private Button _Btn_重置;
    [SerializeField] private Panel_MainMenu _MainMenu;
    #region 初始化
    private void Start()
    {
        // The fixed count of 8 means both arrays need at least eight entries.
        for (int i = 0; i < 8; i++)
        {
            // Copying i gives each lambda its own value; capturing i itself would make every
            // button use 8.
            int id = i;
            _Btns_关卡选择按钮[id].onClick.AddListener(() =>
            {
                Debug.Log("点击关卡" + id);
                MySceneManager.Instance._当前关卡 = id;
                _MainMenu.F_进入教室();
            });
        }
        _Btn_空白.onClick.AddListener(F_Button_空白);
        _Btn_重置.onClick.AddListener(F_Button_重置);
    }

    public void F_设置关卡选择()
    {
        bool[] 关卡信息 = MySceneManager.Instance._MyLevelData._关卡信息;
        for (int i = 0; i < 8; i++)
        {
            _Btns_关卡选择按钮[i].interactable = 关卡信息[i];
        }
    }
    #endregion

    private void F_Button_空白()
    {
        _MainMenu.F_关闭关卡选择();
    }
    private void F_Button_重置()
    {
        MySceneManager.Instance.F_重置();
        F_设置关卡选择();
    }
}
