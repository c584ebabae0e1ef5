/*
 * Runs a schedule of up to three permission prompts. The first is allowed once a "MainSceneLoaded"
 * analytic event arrives. The second needs such an event at least three days after the previous
 * prompt, and the third at least four days after the second. When the current step's condition
 * holds, the base clear-to-ask flag is raised. PlayerWasAskedForPermission advances the step and
 * clears both flags. After the third prompt the step stays at TRIED_ALL_ATTEMPTS, where no event
 * can satisfy it.
 */
using UnityEngine;
using System;
using UnityShared.Analytics;

namespace UnityShared.PushNotifications
{
    [Serializable]
    public class PushNotifPermissionRequestMethod_DeferredMode_DayOneDayFourDayEight : PushNotifPermissionRequestMethod
    {
        public enum STEPS
        {
            /// <summary>
            /// The values are consecutive from zero, which PlayerWasAskedForPermission relies on
            /// when it advances the step with an integer +1.
            /// </summary>
            FIRST_ASK_PERM_ATTEMPT____AFTER_DAY_ONE = 0,
            SECOND_ASK_PERM_ATTEMPT____AFTER_THREE_DAYS_SINCE_FIRST_REQUEST,
            THIRD_ASK_PERM_ATTEMPT____AFTER_FOUR_DAYS_SINCE_SECOND_REQUEST,
            TRIED_ALL_ATTEMPTS
        }




        private STEPS m_currentStep;
        private bool m_isCurrentStepSatisfied;



        public PushNotifPermissionRequestMethod_DeferredMode_DayOneDayFourDayEight()
            : base("DeferredMode_DayOneDayFourDayEight")
        {
            m_currentStep = STEPS.FIRST_ASK_PERM_ATTEMPT____AFTER_DAY_ONE;
            m_isCurrentStepSatisfied = false;
        }



        public override void PlayerWasAskedForPermission(double i_unixTimestamp)
        {
            base.PlayerWasAskedForPermission(i_unixTimestamp);

            // as the user was asked for permission, advance to the next step, and reset the tracking as to whether that step is marked complete
            m_currentStep = (STEPS)(((int)m_currentStep) + 1);
            m_isCurrentStepSatisfied = false;

            // guard against going out of bounds
            if( m_currentStep >= STEPS.TRIED_ALL_ATTEMPTS )
            {
                // Clamping keeps the step at TRIED_ALL_ATTEMPTS if another prompt is recorded
                // after the last attempt, so 3 + 1 = 4 is pulled back to 3.
                m_currentStep = STEPS.TRIED_ALL_ATTEMPTS;
            }
        }



		#region IAnalyticEventBuildListener

        public override void AnalyticEventWasBuilt(AnalyticEvent i_eventData)
        {
            // First check that the current step in not ALREADY complete, if it is then we don't need to even check this event build
            if (!m_isCurrentStepSatisfied)
            {
                switch (m_currentStep)
                {
                    case STEPS.FIRST_ASK_PERM_ATTEMPT____AFTER_DAY_ONE:
                        if (i_eventData.GetName() == "MainSceneLoaded")
                        {
                            m_isCurrentStepSatisfied = true;
                        }

						break;
                    case STEPS.SECOND_ASK_PERM_ATTEMPT____AFTER_THREE_DAYS_SINCE_FIRST_REQUEST:
                        if (i_eventData.GetName() == "MainSceneLoaded")
                        {
                            float THREE_DAYS_IN_SECONDS = 3 * 24 * 60 * 60;

                            // Example: with the last prompt at 1,000,000, an event at 1,259,199
                            // gives a gap of 259,199, below 259,200, and waits; an event at
                            // 1,259,200 passes.
                            if (HelperUtils.UnixTimeStamp() - m_unixTimestampOfLatestPermissionRequest >= THREE_DAYS_IN_SECONDS)
                            {
                                m_isCurrentStepSatisfied = true;
                            }
                        }
                        break;
                    case STEPS.THIRD_ASK_PERM_ATTEMPT____AFTER_FOUR_DAYS_SINCE_SECOND_REQUEST:
                        if (i_eventData.GetName() == "MainSceneLoaded")
                        {
                            float FOUR_DAYS_IN_SECONDS = 4 * 24 * 60 * 60;

                            if (HelperUtils.UnixTimeStamp() - m_unixTimestampOfLatestPermissionRequest >= FOUR_DAYS_IN_SECONDS)
                            {
                                m_isCurrentStepSatisfied = true;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }


			// check if the current step is satisified
			if (m_isCurrentStepSatisfied)
            {
                // The flag is only ever raised here; it is lowered in the base
                // PlayerWasAskedForPermission.
                m_isClearToAskUserForPermission = true;
            }
        }
		#endregion
    }
}
