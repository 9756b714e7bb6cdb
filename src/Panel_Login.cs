/*
 * Start runs as a coroutine: it waits one second of scaled time, then asks the scene manager to
 * load the main menu scene.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Panel_Login : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI Text_加载信息;
    [SerializeField] private Button Button_进入游戏;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        MySceneManager.Instance.F_加载主菜单场景();
    }
}
