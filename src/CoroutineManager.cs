/*
 * Runs coroutines for plain classes that cannot start their own, attaching itself to the
 * GameManager object on first use. Keyed coroutines are kept in a dictionary, so starting a key
 * again first stops the earlier run. The DelayStart methods fire an untracked callback after one
 * frame, after scaled seconds, or after real seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager m_Instance;
    public static CoroutineManager Instance
    {
        get
        {
            // The component is created on first access, so GameManager.Instance must already be
            // set. After that, every caller shares this one component.
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }
            return m_Instance;
        }
    }

    private Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();

    public void AddCoroutine(string Key, IEnumerator Coroutine)
    {
        // Stopping any earlier entry keeps at most one coroutine per key and lets the Add below
        // succeed instead of throwing on a duplicate key.
        RemoveCoroutine(Key);

        m_Coroutines.Add(Key, StartCoroutine(Coroutine));
    }

    public void RemoveCoroutine(string Key)
    {
        Coroutine TempCoroutine;
        if (m_Coroutines.TryGetValue(Key, out TempCoroutine))
        {
            StopCoroutine(TempCoroutine);
            m_Coroutines.Remove(Key);
        }
    }

    public void DelayStart(System.Action Action)
    {
        StartCoroutine(Delay(Action));
    }

    public void DelayStart(float Time, System.Action Action)
    {
        StartCoroutine(Delay(Time, Action));
    }

    public void DelayStartRealTime(float Time, System.Action Action)
    {
        StartCoroutine(DelayRealTime(Time, Action));
    }

    private IEnumerator Delay(System.Action Action)
    {
        yield return null;
        Action();
    }

    private IEnumerator Delay(float Time, System.Action Action)
    {
        // WaitForSeconds follows Time.timeScale, so a scale of zero holds the callback back,
        // unlike DelayRealTime.
        yield return new WaitForSeconds(Time);
        Action();
    }

    private IEnumerator DelayRealTime(float Time, System.Action Action)
    {
        yield return new WaitForSecondsRealtime(Time);
        Action();
    }
}
