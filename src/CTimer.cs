/*
 * Measures elapsed real milliseconds with a Stopwatch: StartTimer restarts from zero and StopTimer
 * stops and resets to zero. The once-only subclass resets the watch when it reports a timeout, so
 * TimeOut gives true a single time until StartTimer runs again.
 */
using System.Diagnostics;

/// <summary>
/// 计时器：开始后经过的真实毫秒数，未开始时为0
/// </summary>
public class CTimer
{
    protected Stopwatch _watch = new Stopwatch();

    public void StartTimer()
    {
        _watch.Restart();
    }

    public void StopTimer()
    {
        _watch.Reset();
    }

    public long GetTime_ms()
    {
        return _watch.ElapsedMilliseconds;
    }
}

/// <summary>
/// 一次性超时：时间到后TimeOut只返回一次true
/// </summary>
public class CTimer_OutOnce : CTimer
{
    public bool TimeOut(uint ms)
    {
        if (!_watch.IsRunning || _watch.ElapsedMilliseconds < ms)
        {
            return false;
        }
        StopTimer();
        return true;
    }
}
