/*
 * Shows the collected egg fragments and a button for them. The fragment button is hidden when no
 * fragment is collected, visible but disabled with one to four, and clickable only when all five
 * are collected.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_彩蛋 : MonoBehaviour
{
    public Button _Btn_彩蛋;
    public GameObject[] _彩蛋碎片;

    // Start is called before the first frame update
    void Start()
    {
        bool[] 获取情况 = MySceneManager.Instance._Bools_5个碎片获取情况;
        int 获取碎片数量 = 0;
        for (int i = 0; i < 5; i++)
        {
            // The flags array is read from index 1, so slot i shows fragment id i + 1, matching
            // the 1-based fragment ids.
            if (获取情况[i + 1])
            {
                _彩蛋碎片[i].SetActive(true);
                获取碎片数量++;
            }
            else
            {
                _彩蛋碎片[i].SetActive(false);
            }
        }
        // The button is disabled first, so only a full set of five turns it back on.
        _Btn_彩蛋.interactable = false;

        if (获取碎片数量 > 0)
        {
            _Btn_彩蛋.gameObject.SetActive(true);
            if (获取碎片数量 >= 5)
            {
                _Btn_彩蛋.interactable = true;
            }
        }
        else
        {
            _Btn_彩蛋.gameObject.SetActive(false);
        }
    }
}
