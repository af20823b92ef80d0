/*
 * Reads one notice row: id is parsed with int.Parse and content is returned as the stored value's
 * text.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CNoticeVO: ObjectVO
	{
		public CNoticeVO() {}
		public int id { get { return int.Parse(m_objData["id"].ToString() ); } }
		public string content { get { return m_objData["content"].ToString(); } }
	}
}
