using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The game's own code run inside the test process, over the engine stand-in. Its statics live as
// long as the process, so these tests share one collection and run one at a time.
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection
{
}

static class InProcess
{
    static SimpleTimerHolder timer;

    [ModuleInitializer]
    internal static void UseOwnDataFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
    }

    // GameManager keeps the first timer it is given.
    public static MelvoVel.Foundation.SimpleTimer Timer()
    {
        if (timer == null)
        {
            timer = new SimpleTimerHolder();
            timer.value = new GameObject("timer").AddComponent<MelvoVel.Foundation.SimpleTimer>();
            MelvoVel.Foundation.GameManager.Initialize(timer.value);
        }
        return timer.value;
    }

    class SimpleTimerHolder
    {
        public MelvoVel.Foundation.SimpleTimer value;
    }
}
