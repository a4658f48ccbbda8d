/*
 * Adds up elapsed time while type is not None and, once the total reaches saveTime, adds all of it
 * to the time-in-game achievement and starts counting again.
 */
using UnityEngine;



public enum TimeCounterType { None,InHelixGame}

public class TimeCounter : MonoBehaviour {

    public static TimeCounter Instance;

    public TimeCounterType type;

    public float saveTime;

    private float curTimer;
    
	void Awake () {
        Instance = this;
	}

    public void ChangeType(TimeCounterType _newType)
    {
        type = _newType;

        // Switching type discards any time not yet reported.
        curTimer = 0;

    }

    void Update()
    {
        if(type == TimeCounterType.None)
        {
            return;
        }

        UpdateTimer();        
    }

    void UpdateTimer()
    {
        curTimer += Time.deltaTime;

        if(curTimer < saveTime)
        {
            return;
        }


        if (AchieveManager.Instance == null)
        {
            // The timer is not reset here, so time keeps adding up until a manager exists.
            return;
        }
        
        switch (type)
        {
            case TimeCounterType.InHelixGame:
                // The whole total is sent, not saveTime: with saveTime 5 and 0.3 s frames, 5.1 is
                // added, so no time is lost.
                AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.TimeInGame, curTimer);
                break;
        }

        curTimer = 0;
    }



}
