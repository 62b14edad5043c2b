/*
 * Runs a restartable IEnumerable as a coroutine on the shared DummyBehaviour host, and also lets
 * plain coroutines be started there. Each Start first stops the previous run, and each Stop bumps
 * a run counter. Every run keeps the counter value it began with, so a stopped or superseded run
 * ends at its next step and can't clear a newer run's flag.
 */
using System.Collections;
using UnityEngine;

namespace IXVELIX.Coroutines
{
    public class CoroutineWrapper
    {
        readonly IEnumerable routine;
        MonoBehaviour host;
        Coroutine coroutine;
        bool running;
        /// <summary>
        /// Run counter; each Stop increments it, which invalidates every earlier run.
        /// </summary>
        int run;

        public CoroutineWrapper(IEnumerable routine)
        {
            this.routine = routine;
        }

        public bool isRunning
        {
            // Also reports false once the host object has been destroyed.
            get { return running && host != null; }
        }

        public CoroutineWrapper Start()
        {
            Stop();
            running = true;
            host = DummyBehaviour.Host;
            coroutine = host.StartCoroutine(Run(run));
            return this;
        }

        public void Stop()
        {
            if (coroutine != null && host != null) host.StopCoroutine(coroutine);
            coroutine = null;
            running = false;
            run++;
        }

        IEnumerator Run(int id)
        {
            try
            {
                // Takes a fresh enumerator for each run, so a restart begins the routine from the
                // start.
                IEnumerator enumerator = routine.GetEnumerator();
                // Checked again after MoveNext, so a Stop issued during that step keeps the step's
                // yielded value from being passed on.
                while (id == run && enumerator.MoveNext() && id == run)
                    yield return enumerator.Current;
            }
            finally
            {
                // Only the current run may clear the flag; otherwise an old run's finally would
                // mark a newer run as stopped.
                if (id == run) running = false;
            }
        }
    }

    public static class CoroutineWrapperExt
    {
        public static CoroutineWrapper CreateWrapper(this IEnumerable routine)
        {
            return new CoroutineWrapper(routine);
        }
    }

    public static class CoroutineHandler
    {
        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            return DummyBehaviour.Host.StartCoroutine(routine);
        }
    }
}
