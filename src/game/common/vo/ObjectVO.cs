/*
 * Wraps a Hashtable as a value object that the data property reads and replaces.
 */
using System.Collections;

namespace game.common.vo
{
	public class ObjectVO
	{
		protected Hashtable m_objData;

		public ObjectVO ()
		{
		}

		public Hashtable data{
			set{
				this.m_objData = value;
			}

			get{
				return this.m_objData;
			}
		}
	}
}
