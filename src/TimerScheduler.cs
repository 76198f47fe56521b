using dodohold.core;

namespace obrifen.core;

/// <summary>
/// 定时任务
/// </summary>
public class TimerScheduler(TimerScheduler.TaskContainers containers)
{
    /// <summary>
    /// 静态化，定时器不被回收
    /// </summary>
    private static readonly List<Timer> _timers = [];

    /// <summary>
    /// 定时任务列表
    /// </summary>
    public class TaskContainers
    {
        public List<(string name, TimeSpan interval, Action action)> Tasks { get; } =
        [
            ("tk_pool", TimeSpan.FromMinutes(10), TkPoolCore.Refresh),
            ("jd_pool", TimeSpan.FromMinutes(10), JdPoolCore.Refresh),
            ("pangolin_pool", TimeSpan.FromMinutes(10), PangolinPoolCore.Refresh),
            ("veapi_pool", TimeSpan.FromMinutes(10), VeapiPoolCore.Refresh),
        ];
    }

    /// <summary>
    /// 启动时执行一次，之后按间隔执行
    /// </summary>
    public void Start()
    {
        foreach (var (name, interval, action) in containers.Tasks)
        {
            Run(name, action);
            _timers.Add(new Timer(_ => Run(name, action), null, interval, interval));
        }
    }

    private static void Run(string name, Action action)
    {
        try
        {
            action();
        }
        catch (Exception ex)
        {
            new LoggerLibrary("timer", name)
                .Info(ex.Message, ex.StackTrace)
                .Save();
        }
    }
}
