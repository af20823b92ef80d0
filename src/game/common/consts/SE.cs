/*
 * Static sound helper: named resource paths, one-shot effect playback, and mute flags for sound
 * effects and background music.
 */
using game.common.model;
using UnityEngine;
using teltabex.mvc;

namespace game.common.consts
{
	public class SE
	{
        public const string BGM = "snd/bgm";
        public const string CLICK = "snd/click";
        public const string CRIT = "snd/crit";
        public const string HIT = "snd/hit";
        public const string CAST = "snd/cast";
        public const string BLESS = "snd/bless";
        public const string ATTACK = "snd/attack";
        public const string ADD_HP = "snd/addHp";
        public const string PET_UPGRADE = "snd/pet_upgrade";
        public const string STRENGTH = "snd/strength";
        /// <summary>
        /// Background music source registered by setBGMAudio; muteBGM changes are applied to it
        /// directly.
        /// </summary>
        static private AudioSource m_adsBGM;
        private static bool m_bMuteSE;
        private static bool m_bMuteBGM;

        /// <summary>
        /// Loads the clip from Resources on every call and plays it at the world origin; nothing
        /// plays while effects are muted.
        /// </summary>
        public static void playSE(string res)
        {
            if (m_bMuteSE == true)
            {
                return;
            }
            AudioClip ac = Resources.Load<AudioClip>(res);
            AudioSource.PlayClipAtPoint(ac, Vector3.zero);
        }

        public static void playSE(AudioClip ac)
        {
            if (m_bMuteSE == true)
            {
                return;
            }
            AudioSource.PlayClipAtPoint(ac, Vector3.zero);
        }

        /** 是否关闭音效播放 */
        public static bool muteSE
        {
            get { return m_bMuteSE; }
            set { m_bMuteSE = value;}
        }

        /** 是否关闭背景音乐播放 */
        public static bool muteBGM
        {
            get { return m_bMuteBGM; }
            // Kept for sources registered later, and applied at once to the current source if
            // there is one.
            set { m_bMuteBGM = value;
            
            if(m_adsBGM != null)
            {
                m_adsBGM.mute = value;
            }
            }
        }

        /// <summary>
        /// The current mute flag is applied at registration, so muting before any source exists
        /// still takes effect.
        /// </summary>
        public static void setBGMAudio(AudioSource ados)
        {
            m_adsBGM = ados;
            m_adsBGM.mute = m_bMuteBGM;
        }
    }
}
