using System;

namespace IdleTools
{
    /// <summary>
    /// Keeps the time of the last save as a state file beside the others, so the time spent away
    /// can be measured at the next start or resume.
    /// </summary>
    class TimeTools
    {
        class SavedTime
        {
            public long Ticks;
        }

        public static void SaveTime()
        {
            States.SaveState("TimeState", new SavedTime { Ticks = DateTime.UtcNow.Ticks }, "LastTime");
        }

        /// <summary>
        /// The time since the last SaveTime, or zero when none is stored.
        /// </summary>
        public static TimeSpan TimeSpentOffline()
        {
            SavedTime saved = States.LoadState<SavedTime>("TimeState", "LastTime");
            return saved == null ? TimeSpan.Zero : DateTime.UtcNow - new DateTime(saved.Ticks);
        }
    }
}
