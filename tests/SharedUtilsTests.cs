/*
 * Covers three shared helpers: the tick-delay timer, traced call by call, text hashing, and binary
 * save loading when the text can't be read.
 */
using UnityShared.AchievementsSystem;
using UnityShared.IO;
using UnityShared.Utils;
using Xunit;

namespace Tests
{
    public class SharedUtilsTests : EngineTest
    {
        /// <summary>
        /// Each case has a 1-second delay. The 2.5-second step in the first case yields one tick,
        /// not two. A tick limit of 2 stops at "110". A 2.5-second time limit still ticks on the
        /// third whole second, and the timer is off by the end.
        /// </summary>
        [Theory]
        [InlineData(1f, 0f, 0, new[] { 0.5f, 0.5f, 0.1f, 2.5f, 0.5f }, "01010", true)]
        [InlineData(1f, 0f, 2, new[] { 1f, 1f, 1f }, "110", false)]
        [InlineData(1f, 2.5f, 0, new[] { 1f, 1f, 1f, 1f }, "1110", false)]
        public void TheTimerTicksAtMostOncePerCallAndSwitchesOffAtItsLimits(float i_fDelay, float i_fTimeLimit, int i_iTickLimit, float[] i_tDeltas, string i_sTicks, bool i_bOnAtEnd)
        {
            GenericTimer timer = new GenericTimer();
            timer.StartTimer_WithTickDelay(i_fDelay, i_fTimeLimit, i_iTickLimit);
            string ticks = "";
            foreach (float delta in i_tDeltas)
            {
                timer.Process(delta);
                // Adds one character per Process call, so the expected string lines up with the
                // deltas.
                ticks += timer.IsTriggered() ? "1" : "0";
            }

            Assert.Equal(i_sTicks, ticks);
            Assert.Equal(i_bOnAtEnd, timer.IsTimerOn());
        }

        [Fact]
        public void TheSameTextHashesToTheSameValue()
        {
            // Builds a separate string with the same characters, so equal hashes come from the
            // content alone and changing one letter's case gives a different hash.
            Assert.Equal(HashUtils.Hash("Game End"), HashUtils.Hash(new string("Game End".ToCharArray())));
            Assert.NotEqual(HashUtils.Hash("Game End"), HashUtils.Hash("Game end"));
        }

        /// <summary>
        /// The inputs are empty text, text that isn't base64, and a short base64 text.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("not base64")]
        [InlineData("AAEAAAD/////")]
        public void UnreadableSaveTextGivesNothing(string i_sSaved)
        {
            Assert.Null(MyGameFileSystem.Get().DeserialiseFromBinString<AchievementCollection>(i_sSaved, out bool success));
            Assert.False(success);
        }
    }
}
