/*
 * Exposes one equipment wish row: numbered costs, reset costs, items and value bounds, each with
 * its own key in m_objData and parsed to int on every access.
 */
using game.common.vo;

namespace game.modules.config.models.dbvo
{
	public class CEquipWishVO : ObjectVO
	{
		public CEquipWishVO ()
		{	
		}
	  
		public int id
		{
			get { return int.Parse(m_objData["id"].ToString()); }
		}
	  
		/// <summary>
		/// The suffix 1 to 4 is part of each key, and there is no indexed accessor, so a caller
		/// picks the property for a level by name.
		/// </summary>
		public int wishMoney1
		{
			get { return int.Parse(m_objData["wishMoney1"].ToString()); }
		}
	  
		public int wishMoney2
		{
			get { return int.Parse(m_objData["wishMoney2"].ToString()); }
		}
	  
		public int wishMoney3
		{
			get { return int.Parse(m_objData["wishMoney3"].ToString()); }
		}
	  
		public int wishMoney4
		{
			get { return int.Parse(m_objData["wishMoney4"].ToString()); }
		}
	  
		public int wishItem4
		{
			get { return int.Parse(m_objData["wishItem4"].ToString()); }
		}
	  
		public int wishResetMoney1
		{
			get { return int.Parse(m_objData["wishResetMoney1"].ToString()); }
		}
	  
		public int wishResetMoney2
		{
			get { return int.Parse(m_objData["wishResetMoney2"].ToString()); }
		}
	  
		public int wishResetMoney3
		{
			get { return int.Parse(m_objData["wishResetMoney3"].ToString()); }
		}
	  
		public int wishResetMoney4
		{
			get { return int.Parse(m_objData["wishResetMoney4"].ToString()); }
		}
	  
		public int wishRestItem4
		{
			get { return int.Parse(m_objData["wishRestItem4"].ToString()); }
		}
	  
		/// <summary>
		/// wishMinValueN and wishMaxValueN are returned as stored; nothing here keeps the minimum
		/// at or below the maximum.
		/// </summary>
		public int wishMinValue1
		{
			get { return int.Parse(m_objData["wishMinValue1"].ToString()); }
		}
	  
		public int wishMinValue2
		{
			get { return int.Parse(m_objData["wishMinValue2"].ToString()); }
		}
	  
		public int wishMinValue3
		{
			get { return int.Parse(m_objData["wishMinValue3"].ToString()); }
		}
	  
		public int wishMinValue4
		{
			get { return int.Parse(m_objData["wishMinValue4"].ToString()); }
		}
	  
		public int wishMaxValue1
		{
			get { return int.Parse(m_objData["wishMaxValue1"].ToString()); }
		}
	  
		public int wishMaxValue2
		{
			get { return int.Parse(m_objData["wishMaxValue2"].ToString()); }
		}
	  
		public int wishMaxValue3
		{
			get { return int.Parse(m_objData["wishMaxValue3"].ToString()); }
		}
	  
		public int wishMaxValue4
		{
			get { return int.Parse(m_objData["wishMaxValue4"].ToString()); }
		}
	  
	}
}
