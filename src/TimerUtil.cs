/*
 * Keeps named stopwatches in one static dictionary shared by every caller, mapping a string ID to
 * a start time. Start records or overwrites that time, Check reads the elapsed seconds without
 * stopping, and End returns the elapsed time, logs it and removes the entry. Unknown IDs give 0
 * rather than throwing.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class TimerUtil
{
    [NonSerialized] private static Dictionary<string, float> timers = new Dictionary<string, float>();

    public static void Start(string timedID)
    {
        if (timers.ContainsKey(timedID))
            timers[timedID] = Time.realtimeSinceStartup;
        else
            timers.Add(timedID, Time.realtimeSinceStartup);
    }

    /// <summary>
    /// The caller supplies the start value, for example an earlier Time.realtimeSinceStartup
    /// reading, so elapsed time counts from that moment.
    /// </summary>
    public static void Start(string timedID, float startTime)
    {
        if (timers.ContainsKey(timedID))
            timers[timedID] = startTime;
        else
            timers.Add(timedID, startTime);
    }

    public static float Check(string timedID)
    {
        return timers.ContainsKey(timedID) ? (Time.realtimeSinceStartup - timers[timedID]) : 0;
    }

    public static float End(string timedID)
    {
        if (timers.ContainsKey(timedID))
        {
            float diffTime = Time.realtimeSinceStartup - timers[timedID];

            // Removing the entry means a second End with the same ID takes the not-found branch
            // and returns 0.
            timers.Remove(timedID);

            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Timer: ", timedID), ": "), diffTime));

            return diffTime;
        }
        else
        {
            Debug.Log("Nem létezik timer az adott ID-vel!");
            return 0;
        }
    }
}
