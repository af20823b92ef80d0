/*
 * Maps two kinds of config record onto typed read-only properties over the inherited m_objData
 * store. CSkillUpgradeVO holds integer values plus one text column. CSkillVO mixes integer
 * settings with text columns used for names, descriptions and effect data. Every getter indexes
 * m_objData by a fixed key string and calls ToString on the stored object; int properties then
 * pass that text to int.Parse. Nothing is cached, so each property read repeats the lookup and the
 * parse. Neither class refers to the other, and the only thing they share is the ObjectVO base and
 * its m_objData field.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
    /// <summary>
    /// Record with 20 integer columns and one text column, skillEffectDesc, each read straight from
    /// m_objData whenever its property is used.
    /// </summary>
    public class CSkillUpgradeVO : ObjectVO
    {
        /// <summary>
        /// Sets no data itself; every property depends entirely on what m_objData holds at the
        /// moment it is read.
        /// </summary>
        public CSkillUpgradeVO()
        {

        }

        public int id
        {
            get
            {
                // int.Parse allows surrounding whitespace and a leading sign, so " 12 " reads as
                // 12 and "-3" as -3, while "12.0" or empty text throws FormatException and text
                // beyond int range throws OverflowException.
                return int.Parse(m_objData["id"].ToString());
            }
        }

        public int skillId
        {
            get
            {
                return int.Parse(m_objData["skillId"].ToString());
            }
        }

        public int skillLevel
        {
            get
            {
                return int.Parse(m_objData["skillLevel"].ToString());
            }
        }

        public string skillEffectDesc
        {
            get
            {
                // Text column: the stored object's ToString result is returned as is, with no
                // parsing or trimming.
                return m_objData["skillEffectDesc"].ToString();
            }
        }

        public int skillLevelExp
        {
            get
            {
                return int.Parse(m_objData["skillLevelExp"].ToString());
            }
        }

        public int skillEffect
        {
            get
            {
                return int.Parse(m_objData["skillEffect"].ToString());
            }
        }


        public int skillBuffSelf
        {
            get
            {
                return int.Parse(m_objData["skillBuffSelf"].ToString());
            }
        }

        public int skillBuffMainTarget
        {
            get
            {
                return int.Parse(m_objData["skillBuffMainTarget"].ToString());
            }
        }

        /// <summary>
        /// Each special buff column has its own TargetType column, read by a separate lookup; the
        /// getters never check the two together.
        /// </summary>
        public int skillSpecialBuff1
        {
            get
            {
                return int.Parse(m_objData["skillSpecialBuff1"].ToString());
            }
        }

        public int skillSpecialBuff1TargetType
        {
            get
            {
                return int.Parse(m_objData["skillSpecialBuff1TargetType"].ToString());
            }
        }

        public int skillSpecialBuff2
        {
            get
            {
                return int.Parse(m_objData["skillSpecialBuff2"].ToString());
            }
        }

        public int skillSpecialBuff2TargetType
        {
            get
            {
                return int.Parse(m_objData["skillSpecialBuff2TargetType"].ToString());
            }
        }
        
        public int skillExpendSp
        {
            get
            {
                return int.Parse(m_objData["skillExpendSp"].ToString());
            }
        }

        public int mainTargetType
        {
            get
            {
                return int.Parse(m_objData["mainTargetType"].ToString());
            }
        }

        public int subTargetType
        {
            get
            {
                return int.Parse(m_objData["subTargetType"].ToString());
            }
        }

        public int skillProduceSp
        {
            get
            {
                return int.Parse(m_objData["skillProduceSp"].ToString());
            }
        }



        /// <summary>
        /// The two passive IDs and the two passive values are four independent lookups; reading all
        /// four parses four separate values, and nothing here checks that an ID and its value are
        /// both set.
        /// </summary>
        public int skillPassiveID
        {
            get
            {
                return int.Parse(m_objData["skillPassiveID"].ToString());
            }
        }

        public int skillPassiveID2
        {
            get
            {
                return int.Parse(m_objData["skillPassiveID2"].ToString());
            }
        }

        public int skillPassiveValue
        {
            get
            {
                return int.Parse(m_objData["skillPassiveValue"].ToString());
            }
        }

        public int skillPassiveValue2
        {
            get
            {
                return int.Parse(m_objData["skillPassiveValue2"].ToString());
            }
        }

		public int  skillExpendMp
		{
		    get
		    {
		        return int.Parse(m_objData["skillExpendMp"].ToString());
		    }
		}
    }


    /// <summary>
    /// Record with 13 integer and 16 text columns; its getters work exactly like those of
    /// CSkillUpgradeVO.
    /// </summary>
    public class CSkillVO : ObjectVO
    {
        public CSkillVO()
        {

        }

        /// <summary>
        /// Parsed on every read like the other int columns, so using id as a dictionary key repeats
        /// the parse each time.
        /// </summary>
        public int id
        {
            get
            {
                return int.Parse(m_objData["id"].ToString());
            }
        }


        public int skillType
        {
            get
            {
                return int.Parse(m_objData["skillType"].ToString());
            }
        }


        /// <summary>
        /// isNormal is parsed as a plain int rather than a bool, so any whole number is accepted
        /// and callers decide which values count.
        /// </summary>
        public int isNormal
        {
            get
            {
                return int.Parse(m_objData["isNormal"].ToString());
            }
        }

		public int  skillActionType
		{
			get
			{
				return int.Parse(m_objData["skillActionType"].ToString());
			}
		}

		public int  skillProfession
		{
		    get
		    {
		        return int.Parse(m_objData["skillProfession"].ToString());
		    }
		}

        public string skillName
        {
            get
            {
                return m_objData["skillName"].ToString();
            }
        }

        public string description
        {
            get
            {
                return m_objData["description"].ToString();
            }
        }


        public string description_def
        {
            get
            {
                return m_objData["description_def"].ToString();
            }
        }


        public int skillActiveLevel
        {
            get
            {
                return int.Parse(m_objData["skillActiveLevel"].ToString());
            }
        }

        /// <summary>
        /// skillMinLevelId and skillMaxLevelId are read independently; nothing here checks that the
        /// minimum is not above the maximum.
        /// </summary>
        public int skillMinLevelId
        {
            get
            {
                return int.Parse(m_objData["skillMinLevelId"].ToString());
            }
        }

        public int skillMaxLevelId
        {
            get
            {
                return int.Parse(m_objData["skillMaxLevelId"].ToString());
            }
        }

        public string skillPackName
        {
            get
            {
                return m_objData["skillPackName"].ToString();
            }
        }

        public string skillIconName
        {
            get
            {
                return m_objData["skillIconName"].ToString();
            }
        }

        public string skillEffectsName
        {
            get
            {
                return m_objData["skillEffectsName"].ToString();
            }
        }

        /// <summary>
        /// A frame rate stored as whole-number text; a value such as "12.5" makes int.Parse throw.
        /// </summary>
        public int skillEffectsFPS
        {
            get
            {
                return int.Parse(m_objData["skillEffectsFPS"].ToString());
            }
        }
		public int  skillEffectsType
		{
			get
			{
				return int.Parse(m_objData["skillEffectsType"].ToString());
			}
		}

		public int  skillEffectsPosition
		{
			get
			{
				return int.Parse(m_objData["skillEffectsPosition"].ToString());
			}
		}

		/// <summary>
		/// The start, fly and hit effect names are three separate text columns returned unparsed.
		/// </summary>
		public string  skillEffectsStart
		{
			get
			{
				return m_objData["skillEffectsStart"].ToString();
			}
		}

		public string  skillEffectsFly
		{
			get
			{
				return m_objData["skillEffectsFly"].ToString();
			}
		}

		public string  skillEffectsHit
		{
			get
			{
				return m_objData["skillEffectsHit"].ToString();
			}
		}

		/// <summary>
		/// The offset and size columns come back as raw text; no number inside them is parsed or
		/// validated in this class.
		/// </summary>
		public string  startEffectOffset
		{
		    get
		    {
		        return m_objData["startEffectOffset"].ToString();
		    }
		}

		public string  flyEffectOffset
		{
			get
			{
				return m_objData["flyEffectOffset"].ToString();
			}
		}

		public string  hitEffectOffset
		{
			get
			{
				return m_objData["hitEffectOffset"].ToString();
			}
		}

		public string  startEffectSize
		{
			get
			{
				return m_objData["startEffectSize"].ToString();
			}
		}

		public string  flyEffectSize
		{
			get
			{
				return m_objData["flyEffectSize"].ToString();
			}
		}

		public string  hitEffectSize
		{
			get
			{
				return m_objData["hitEffectSize"].ToString();
			}
		}

		/// <summary>
		/// nextPhaseDelay is a bare int with no unit attached in this class.
		/// </summary>
		public int  nextPhaseDelay
		{
		    get
		    {
		        return int.Parse(m_objData["nextPhaseDelay"].ToString());
		    }
		}

		public int  skillHitEffectsPosition
		{
			get
			{
				return int.Parse(m_objData["skillHitEffectsPosition"].ToString());
			}
		}

		public string  hitDesc
		{
			get
			{
				return m_objData["hitDesc"].ToString();
			}
		}
    }

}
