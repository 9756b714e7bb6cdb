/*
 * Makes a pickup fragment whose id, chosen from the current level in Start, also selects its
 * sprite. When a collider tagged Player enters its trigger, it records the id with MySceneManager,
 * raises the "显示奖励界面" event with that id, and destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class C_彩蛋碎片 : MonoBehaviour
{
    public SpriteRenderer _SR;
    private int _m碎片ID;
    public int _碎片ID
    {
        get => _m碎片ID;
        private set
        {
            _m碎片ID = value;
            // Ids are 1-based and the sprite list is 0-based; id 1 uses element 0.
            _SR.sprite = GameManager.Instance._List_彩蛋碎片图案[_m碎片ID-1];
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        int 当前关卡 = MySceneManager.Instance._当前关卡;
        // Levels 3 and 4 share id 2, levels 5–7 map to ids 3–5, and every other level gets id 1.
        if(当前关卡 == 3 || 当前关卡 == 4)
        {
            _碎片ID = 2;
        }
        else if(当前关卡 == 5)
        {
            _碎片ID = 3;
        }
        else if (当前关卡 == 6)
        {
            _碎片ID = 4;
        }
        else if (当前关卡 == 7)
        {
            _碎片ID = 5;
        }
        else
        {
            _碎片ID = 1;
        }

    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Debug.LogError($"--------获得碎片{_碎片ID}--------");
            MySceneManager.Instance.F_获得碎片(_碎片ID);
            EventCentre.Instance.Trigger("显示奖励界面", _碎片ID);
            Destroy(gameObject);
        }
    }
}
