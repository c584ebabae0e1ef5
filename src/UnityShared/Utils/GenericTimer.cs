namespace UnityShared.Utils
{
    /// <summary>
    /// Frame-driven tick timer. Call Process once per frame; IsTriggered is true only for the call
    /// in which a tick happened.
    /// </summary>
    public class GenericTimer
    {
        private float m_durationBetweenTicks_Sec;                           // how long should one "tick" last before sending a trigger on the next tick

        private float m_timeSinceLastTick_Sec;                              // how much time has passed since the last tick


        // private vars for important boolean data
        private bool m_timerOn;
        private bool m_triggered;




        // settings for auto switch off timer stuff
        private bool m_autoSwitchOff_AfterXTicks;
        private int m_numTicksBeforeSwitchOff;
        private bool m_autoSwitchOff_AfterTime;
        private float m_timeBeforeSwitchOff;


        // how many ticks have happened since start time (starts at first point where you call process AFTER timer is overriden)
        private int m_numTicksSoFar;


        // timers
        private float m_timeSinceSwitchOnInSec;


        public GenericTimer()
        {
            Reset();
        }


        public void Reset()
        {
            // float.MaxValue means no tick fires until a duration or frequency is set.
            m_durationBetweenTicks_Sec = float.MaxValue;
            m_timeSinceLastTick_Sec = 0f;


            m_timerOn = false;
            m_triggered = false;


            m_autoSwitchOff_AfterXTicks = false;
            // -1 limits are unused placeholders; the auto-off flags decide whether they apply.
            m_numTicksBeforeSwitchOff = -1;
            m_autoSwitchOff_AfterTime = false;
            m_timeBeforeSwitchOff = -1;


            m_numTicksSoFar = 0;

            m_timeSinceSwitchOnInSec = 0f;
        }




        /// <summary>
        /// The trigger is cleared at the start of every call, so read IsTriggered after Process in
        /// the same frame.
        /// </summary>
        public void Process(float i_timeDeltaSec)
        {
            // consumables
            m_triggered = false;


            // process timer only if it is on
            if(m_timerOn)
            {
                m_timeSinceLastTick_Sec += i_timeDeltaSec;

                // Leftover time is dropped, so at most one tick fires per call. With duration 0.5
                // and delta 1.2 there is one tick, not two.
                if(m_timeSinceLastTick_Sec >= m_durationBetweenTicks_Sec)
                {
                    // reset the tick time so that this event doesn't keep activating
                    m_timeSinceLastTick_Sec = 0f;


                    // add to total ticks
                    m_numTicksSoFar += 1;


                    // set the flag to say that the user activated this trigger
                    m_triggered = true;
                }





                // process stop timer criteria at end (prevent excess 1 trigger problems)
                m_timeSinceSwitchOnInSec += i_timeDeltaSec;

                // Checked after the tick so the final tick is still reported in the call that
                // switches the timer off. With a 3-tick limit, the third tick both triggers and
                // stops the timer.
                if( (m_autoSwitchOff_AfterXTicks && (m_numTicksSoFar >= m_numTicksBeforeSwitchOff)) ||
                    (m_autoSwitchOff_AfterTime && ((m_timeSinceSwitchOnInSec) >= m_timeBeforeSwitchOff)) )
                {
                    m_timerOn = false;
                }
            }
        }









        /// <summary>
        /// A limit of zero or less leaves that auto-off disabled. Reset is not called, so tick
        /// counts, elapsed time and earlier auto-off settings carry over unless Reset is called
        /// first.
        /// </summary>
        public void StartTimer_WithTickDelay(float i_durationBetweenTicksInSec, float i_timeBeforeAutoSwitchOff, int i_numTicksBeforeAutoSwitchOff)
        {
            SetDurationBetweenTicks(i_durationBetweenTicksInSec);


            if(i_timeBeforeAutoSwitchOff > 0f)
            {
                m_autoSwitchOff_AfterTime = true;
                m_timeBeforeSwitchOff = i_timeBeforeAutoSwitchOff;
            }

            if(i_numTicksBeforeAutoSwitchOff > 0)
            {
                m_autoSwitchOff_AfterXTicks = true;
                m_numTicksBeforeSwitchOff = i_numTicksBeforeAutoSwitchOff;
            }



            m_timerOn = true;
        }



        public void StartTimer_WithFrequency(float i_ticksPerSecond, float i_timeBeforeAutoSwitchOff, int i_numTicksBeforeAutoSwitchOff)
        {
            SetFrequency(i_ticksPerSecond);


            if (i_timeBeforeAutoSwitchOff > 0f)
            {
                m_autoSwitchOff_AfterTime = true;
                m_timeBeforeSwitchOff = i_timeBeforeAutoSwitchOff;
            }

            if (i_numTicksBeforeAutoSwitchOff > 0)
            {
                m_autoSwitchOff_AfterXTicks = true;
                m_numTicksBeforeSwitchOff = i_numTicksBeforeAutoSwitchOff;
            }



            m_timerOn = true;
        }


        public void SetDurationBetweenTicks(float i_durationInSec)
        {
            m_durationBetweenTicks_Sec = i_durationInSec;
        }

        public void SetFrequency(float i_ticksPerSecond)
        {
            // Example: 4 ticks per second gives 0.25 s. 0 gives infinity, so no tick ever fires. A
            // negative rate ticks on every Process call.
            m_durationBetweenTicks_Sec = 1f / i_ticksPerSecond;
        }



        /// <summary>
        /// Resumes without clearing counters or elapsed time.
        /// </summary>
        public void SwitchTimerOn()
        {
            m_timerOn = true;
        }

        public void SwitchTimerOff()
        {
            m_timerOn = false;
        }

        public bool IsTimerOn()
        {
            return m_timerOn;
        }



        public bool IsTriggered()
        {
            return m_triggered;
        }


        public int GetTicksSoFar()
        {
            return m_numTicksSoFar;
        }


        private float GetSecondsSinceLastTick()
        {
            return m_timeSinceLastTick_Sec;
        }
    }
}
