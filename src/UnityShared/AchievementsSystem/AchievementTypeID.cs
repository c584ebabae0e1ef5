using System;

namespace UnityShared.AchievementsSystem
{
    /// <summary>
    /// The ID of one achievement type. Compared by value, so an ID read back from a save equals the
    /// game's static one.
    /// </summary>
    [Serializable]
    public struct AchievementTypeID
    {
        private ulong m_id;

        public AchievementTypeID(ulong i_id)
        {
            m_id = i_id;
        }

        public override bool Equals(object i_other)
        {
            return (i_other is AchievementTypeID) && ((AchievementTypeID)i_other).m_id == m_id;
        }

        public override int GetHashCode()
        {
            return m_id.GetHashCode();
        }

        public static bool operator ==(AchievementTypeID i_a, AchievementTypeID i_b)
        {
            return i_a.m_id == i_b.m_id;
        }

        public static bool operator !=(AchievementTypeID i_a, AchievementTypeID i_b)
        {
            return i_a.m_id != i_b.m_id;
        }
    }
}
