/*
 * Base component for timed effects, where progress counts seconds since Start, clamped to
 * duration. OnUpdate runs every frame, and OnLoop runs when progress reaches duration; a looping
 * timer then restarts, and a one-shot timer stops updating.
 */
using UnityEngine;

namespace ObveVex.Utilities
{
    public class TimedBehaviour : MonoBehaviour
    {
        public void Update()
        {
            if (complete && !loop)
                return;

            // With duration 2 and a start time of 10, progress at time 13 clamps to 2 and triggers
            // the end branch. A zero duration ends on the first frame.
            if (!complete && !paused)
                progress = Mathf.Clamp(Time.time - startTime, 0, duration);

            try
            {
                OnUpdate();
            }
            catch
            {
            }

            if (progress >= duration && !complete)
            {
                try
                {
                    OnLoop();
                }
                catch
                {
                }
                if (loop)
                    startTime = Time.time;
                complete = !loop;
            }
        }
        public void Start()
        {
            startTime = Time.time;
        }

        public virtual void OnUpdate()
        {

        }

        public virtual void OnLoop()
        {

        }


        public bool complete, loop;
        public float progress;
        protected bool paused;
        protected float startTime;
        public float duration;
    }
}
