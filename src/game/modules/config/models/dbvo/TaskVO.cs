/*
 * Exposes one config record from the inherited m_objData as 29 integer and two text properties.
 * Each getter indexes m_objData by a fixed key; int properties parse the value's text with
 * int.Parse and text properties return ToString as is. Nothing is kept in fields, so every read
 * repeats the lookup and the parse, and a malformed column fails only when its own property is
 * read.
 */
using game.common.vo;


namespace game.modules.config.models.dbvo
{
	public class CTaskSubVO : ObjectVO
	{
		public CTaskSubVO()
		{
		}

		public int  id
		{
		    get
		    {
		        return int.Parse(m_objData["id"].ToString());
		    }
		}

		/// <summary>
		/// Read under the same key name as CtaskVO.taskMainId, but neither class refers to the
		/// other and nothing here checks that taskSubId or taskStep fit with it.
		/// </summary>
		public int  taskMainId
		{
			get
			{
				return int.Parse(m_objData["taskMainId"].ToString());
			}
		}

		public int  taskSubId
		{
			get
			{
				return int.Parse(m_objData["taskSubId"].ToString());
			}
		}

		public int  taskStep
		{
			get
			{
				return int.Parse(m_objData["taskStep"].ToString());
			}
		}

		public int  category
		{
			get
			{
				return int.Parse(m_objData["category"].ToString());
			}
		}

		/// <summary>
		/// taskCompleteCondition, taskCompleteKey and taskCompleteValue are three raw ints; how
		/// they combine is not decided in this class.
		/// </summary>
		public int  taskCompleteCondition
		{
			get
			{
				return int.Parse(m_objData["taskCompleteCondition"].ToString());
			}
		}

		public int  taskCompleteKey
		{
			get
			{
				return int.Parse(m_objData["taskCompleteKey"].ToString());
			}
		}

		public int  taskCompleteValue
		{
			get
			{
				return int.Parse(m_objData["taskCompleteValue"].ToString());
			}
		}

		public int  taskAwardExp
		{
			get
			{
				return int.Parse(m_objData["taskAwardExp"].ToString());
			}
		}

		public int  taskAwardGuildCondition
		{
			get
			{
				return int.Parse(m_objData["taskAwardGuildCondition"].ToString());
			}
		}

		public int  taskAwardMoney
		{
			get
			{
				return int.Parse(m_objData["taskAwardMoney"].ToString());
			}
		}

		public int  taskAwardAreaPoint
		{
			get
			{
				return int.Parse(m_objData["taskAwardAreaPoint"].ToString());
			}
		}

		public int  taskAwardGold
		{
			get
			{
				return int.Parse(m_objData["taskAwardGold"].ToString());
			}
		}

		public int  taskAwardGuildExp
		{
			get
			{
				return int.Parse(m_objData["taskAwardGuildExp"].ToString());
			}
		}

		/// <summary>
		/// Award items come as four numbered slots, each made of ID, Quailty and Counts columns;
		/// the key strings have to match the data's column names exactly as written, Quailty
		/// included.
		/// </summary>
		public int  taskAwardItemID1
		{
			get
			{
				return int.Parse(m_objData["taskAwardItemID1"].ToString());
			}
		}

		public int  taskAwardItemQuailty1
		{
			get
			{
				return int.Parse(m_objData["taskAwardItemQuailty1"].ToString());
			}
		}

		public int  taskAwardItemCounts1
		{
			get
			{
				return int.Parse(m_objData["taskAwardItemCounts1"].ToString());
			}
		}

		public int  taskAwardItemID2
		{
			get
			{
				return int.Parse(m_objData["taskAwardItemID2"].ToString());
			}
		}

		public int  taskAwardItemQuailty2
		{
			get
			{
				return int.Parse(m_objData["taskAwardItemQuailty2"].ToString());
			}
		}

		public int  taskAwardItemCounts2
		{
			get
			{
				return int.Parse(m_objData["taskAwardItemCounts2"].ToString());
			}
		}

		public int  taskAwardItemID3
		{
			get
			{
				return int.Parse(m_objData["taskAwardItemID3"].ToString());
			}
		}

		public int  taskAwardItemQuailty3
		{
			get
			{
				return int.Parse(m_objData["taskAwardItemQuailty3"].ToString());
			}
		}

		public int  taskAwardItemCounts3
		{
			get
			{
				return int.Parse(m_objData["taskAwardItemCounts3"].ToString());
			}
		}

		public int  taskAwardItemID4
		{
			get
			{
				return int.Parse(m_objData["taskAwardItemID4"].ToString());
			}
		}

		public int  taskAwardItemQuailty4
		{
			get
			{
				return int.Parse(m_objData["taskAwardItemQuailty4"].ToString());
			}
		}

		public int  taskAwardItemCounts4
		{
			get
			{
				return int.Parse(m_objData["taskAwardItemCounts4"].ToString());
			}
		}

		public int  vipdoublelevel
		{
			get
			{
				return int.Parse(m_objData["vipdoublelevel"].ToString());
			}
		}

		public int  taskOpenWindow
		{
			get
			{
				return int.Parse(m_objData["taskOpenWindow"].ToString());
			}
		}

		/// <summary>
		/// taskName and taskRewardDesc are the only text columns and are returned unparsed.
		/// </summary>
		public string  taskName
		{
			get
			{
				return m_objData["taskName"].ToString();
			}
		}

		public string  taskRewardDesc
		{
			get
			{
				return m_objData["taskRewardDesc"].ToString();
			}
		}

		/// <summary>
		/// repeated is also a column of CtaskVO; here it is read from this record's own m_objData.
		/// </summary>
		public int  repeated
		{
		    get
		    {
		        return int.Parse(m_objData["repeated"].ToString());
		    }
		}
	}
}
