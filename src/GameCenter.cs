using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameCenter : MonoBehaviour
{
    public static GameCenter instance;
    public bool Set_Infinit_Mode = false;
    public Daifu Player;
    public float Ground_min;
    public Dictionary<string, GameObject> AllPrefabs = new Dictionary<string, GameObject>();
    public CameraShake CameraShake;
    public Transform CameraRig;
    public Vector3 CameraOffset = new Vector3(3, 2, -10);
    public GameObject DieUI;
    public GameObject PassUI;
    public Text SunText;
    public Text BrainsText;
    public bool GamePass = false;
    // Everything that GetObject made; the inactive ones are free.
    readonly List<(GameObject prefab, GameObject item)> pool = new List<(GameObject, GameObject)>();

    void Awake()
    {
        instance = this;
    }

    public void AddSunAmount(int total)
    {
        SunText.text = total.ToString();
        DataSave.DataSaveCenter.AllSun = total;
    }

    public void ShowBrainsAmount(float health)
    {
        BrainsText.text = health.ToString();
    }

    // Ahead of the player on the facing side.
    public void SetCamera(int face)
    {
        CameraRig.position = Player.transform.position + new Vector3(CameraOffset.x * face, CameraOffset.y, CameraOffset.z);
    }

    public GameObject GetObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        int i = pool.FindIndex(p => p.prefab == prefab && !p.item.activeSelf);
        if (i < 0)
        {
            pool.Add((prefab, Instantiate(prefab, position, rotation)));
            i = pool.Count - 1;
        }
        GameObject item = pool[i].item;
        item.transform.position = position;
        item.SetActive(true);
        return item;
    }

    public void PutObject(GameObject item, float seconds)
    {
        StartCoroutine(延迟执行(seconds, () => item.SetActive(false)));
    }

    public IEnumerator 延迟执行(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    public void GameComplete()
    {
        PassUI.SetActive(true);
    }
}
