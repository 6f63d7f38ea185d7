/*
 * Shows, hides and sets text on the first child of the scene object named "Boss UI", which Start
 * finds once. The message methods need a Text component on that child. displayBossUI and
 * hideBossUI only toggle visibility and keep the last text written. Calls made before Start runs
 * find bossUI unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossUIManager : MonoBehaviour
{
    GameObject bossUI;
    // Start is called before the first frame update
    void Start()
    {
        bossUI = GameObject.Find("Boss UI");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void displayBossUI()
    {
        bossUI.transform.GetChild(0).gameObject.SetActive(true);
    }

    public void hideBossUI()
    {
        bossUI.transform.GetChild(0).gameObject.SetActive(false);
    }
    public void displayBossDeathMessage()
    {
        bossUI.transform.GetChild(0).gameObject.SetActive(true);
        bossUI.transform.GetChild(0).gameObject.GetComponent<Text>().text = "This... will be deducted... from your... pay...";
    }

    public void StartLevelBoss()
    {
        bossUI.transform.GetChild(0).gameObject.SetActive(true);
        bossUI.transform.GetChild(0).gameObject.GetComponent<Text>().text = "First one in my office doesn't get fired";
    }
}
