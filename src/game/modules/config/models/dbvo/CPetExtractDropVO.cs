/*
 * Reads one pet extract drop row from the inherited m_objData store. All six columns, including
 * priority and extractTimesValueType, are int.Parse results computed on each access, with no
 * ordering or validation applied.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CPetExtractDropVO: ObjectVO
	{
		public CPetExtractDropVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public int extractGroup { get { return int.Parse(m_objData["extractGroup"].ToString() ); } }
		public int dropGroup { get { return int.Parse(m_objData["dropGroup"].ToString() ); } }
		public int extractTimesValue { get { return int.Parse(m_objData["extractTimesValue"].ToString() ); } }
		public int extractTimesValueType { get { return int.Parse(m_objData["extractTimesValueType"].ToString() ); } }
		public int priority { get { return int.Parse(m_objData["priority"].ToString() ); } }
	}
}
