/// <summary>
/// Value type that pairs an inclusive score range with a flag recording whether its popup has been
/// shown. IsConditionMeetWithValue is true when min ≤ value ≤ max, so the range 10–20 accepts 10
/// and 20 but not 21.
/// </summary>
public struct BestScoreProgressPopupCondition
{
    int min;
    int max;
    bool poppedUp;

    public BestScoreProgressPopupCondition(int minValue, int maxValue, bool poppedUp)
    {
        min = minValue;
        max = maxValue;
        this.poppedUp = poppedUp;
    }

    public bool IsConditionMeetWithValue(int value)
    {
        return min <= value && max >= value ? true : false;
    }

    public bool WasPoppedUp()
    {
        return poppedUp;
    }

    public void SetConditionValue(int minValue, int maxValue)
    {
        min = minValue;
        max = maxValue;
    }

    public void SetPoppedUp(bool value)
    {
        poppedUp = value;
    }
}
