/*
 * Keeps one config table as ObjectVO records keyed by integer id: parse converts a hashtable of
 * rows through _objToVO, which subclasses override to create their own VO type, and getById or
 * getCollection read the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using teltabex.mvc;

using game.common.vo;

namespace game.modules.config.models
{
	public class DBModel : WModel
	{
		protected Dictionary<int,ObjectVO> m_dicRecords;
        private int m_nCounts;

		public DBModel ()
		{
		}

        public int counts
        {
            get { return m_nCounts; }
        }

		public void parse (object dbData)
		{
            _objToVO<ObjectVO>(dbData);
		}
		
		protected virtual void _objToVO<T>(object objData) where T : ObjectVO ,new()
		{
		            
			// Each parse replaces the map; keys go through int.Parse, so string keys 1 and 01
			// collide and Add throws.
			m_dicRecords = new Dictionary<int, ObjectVO>();
            
			Hashtable hash = (Hashtable)objData;
			foreach (DictionaryEntry kvp in hash) {
				T rVO = new T();
				rVO.data = (Hashtable)kvp.Value;
				m_dicRecords.Add (int.Parse (kvp.Key.ToString()), (ObjectVO)rVO);
			}
			
			m_nCounts = m_dicRecords.Count;
		}

		public Dictionary<int,ObjectVO> getCollection ()
		{
			return m_dicRecords;
		}


		/// <summary>
		/// Call parse first, because the map is null until then.
		/// </summary>
		public ObjectVO getById (int id)
		{
			ObjectVO temp = null;
			m_dicRecords.TryGetValue (id, out temp);
			return temp;
		}
	
	}
}
