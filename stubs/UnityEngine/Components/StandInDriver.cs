// Not a Unity type: the stand-in's own hidden runner. Unity advances tweens, animations and
// animator states inside the engine; here one hidden MonoBehaviour (on an object kept with
// DontDestroyOnLoad, made again if a test's reset destroyed it) runs them from its Update, once a
// frame of the frame clock, with Time.deltaTime.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal class StandInDriver : MonoBehaviour
    {
        static StandInDriver sDriver;
        readonly List<Func<float, bool>> mJobs = new List<Func<float, bool>>();

        internal static StandInDriver Ensure()
        {
            if (sDriver == null)
            {
                GameObject go = new GameObject("[StandInDriver]");
                DontDestroyOnLoad(go);
                sDriver = go.AddComponent<StandInDriver>();
            }
            return sDriver;
        }

        // Runs the job once a frame until it answers false; a job already running is not added twice.
        internal static void Add(Func<float, bool> job)
        {
            List<Func<float, bool>> jobs = Ensure().mJobs;
            if (!jobs.Contains(job)) jobs.Add(job);
        }

        void Update()
        {
            Func<float, bool>[] jobs = mJobs.ToArray();
            foreach (Func<float, bool> job in jobs)
            {
                if (!job(Time.deltaTime)) mJobs.Remove(job);
            }
        }
    }
}
