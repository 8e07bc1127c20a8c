using System;

/// <summary>
/// Recharges hearts with time: one every HEART_CHARGE_SECONDS up to MAX_HEART, keeping the part of
/// an interval already waited in DataManager.miHeartTimeElapsed.
/// </summary>
public class HeartManager
{
    public const int MAX_HEART = 5;
    public const int HEART_CHARGE_SECONDS = 600;
    public const int ALARM_HEART = 103;

    static HeartManager instance;
    public static HeartManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HeartManager();
            }

            return instance;
        }
    }

    // 마지막 확인 때 하트가 가득 차 있었으면 그 사이 시간은 충전에 쓰지 않는다
    bool mbFull = false;

    public void CheckHeart()
    {
        DateTime now = DateTime.Now;
        DateTime last = DateTime.FromBinary(Convert.ToInt64(DataManager.msLastHeartTime));

        int elapsed = 0;
        if (!mbFull)
        {
            elapsed = Math.Max(0, (int)(now - last).TotalSeconds) + DataManager.miHeartTimeElapsed;
        }

        if (DataManager.miHeart < MAX_HEART)
        {
            DataManager.miHeart = Math.Min(MAX_HEART, DataManager.miHeart + elapsed / HEART_CHARGE_SECONDS);
        }

        mbFull = DataManager.miHeart >= MAX_HEART;
        DataManager.miHeartTimeElapsed = mbFull ? 0 : elapsed % HEART_CHARGE_SECONDS;
        DataManager.msLastHeartTime = now.ToBinary().ToString();

        if (!mbFull && DataManager.mbAlarm)
        {
            int seconds = (MAX_HEART - DataManager.miHeart) * HEART_CHARGE_SECONDS - DataManager.miHeartTimeElapsed;
            UModule.instance.SetAlarm(MyConst.ALARM_MESSAGE2, ALARM_HEART, seconds);
        }
    }
}
