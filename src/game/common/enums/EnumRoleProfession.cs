namespace game.common.enums
{
	/// <summary>
	/// 角色职业（与CRole表profession一致）
	/// </summary>
	public enum EnumRoleProfession
	{
		/// <summary>
		/// Numbering starts at 1 to match the table column; no member is 0.
		/// </summary>
		Warrior = 1,	//战士
		Taoist = 2,		//道士
		Wizard = 3		//法师
	}
}
