/*
 * Keeps an on-screen battle log of at most five entries. Push instantiates the log prefab under
 * the log parent, types the text in over one second with a DOTween animation, and queues the
 * entry. When the queue is full, the oldest entry is dropped first. DeleteLogText removes entries
 * by their tag rather than through the queue.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class BattleLogManager : MonoBehaviour {

    const int MAX = 5;

    public GameObject logPrefab;
    public GameObject logParent;

    [HideInInspector]
    public Queue<GameObject> logs = new Queue<GameObject>();

    public void Push(string value)
    {
        // Nothing is logged while the log panel is inactive in the hierarchy.
        if (!logParent.activeInHierarchy)
        {
            return;
        }

        // With five entries queued, the oldest is dequeued and destroyed before the new one is
        // added, so the count stays at five.
        if (logs.Count >= MAX)
        {
            GameObject deleteLog = logs.Dequeue();
            Destroy(deleteLog);
        }

        GameObject newLog = Instantiate(logPrefab);
        newLog.transform.SetParent(logParent.transform, false);
        newLog.GetComponent<Text>().DOText(value, 1f);
        logs.Enqueue(newLog);
    }

    public void DeleteLogText()
    {
        
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("LogText"))
        {
            Destroy(go);
        }
    }
}
