namespace game.common.enums
{
	/// <summary>
	/// 角色性别（与CRole表sex一致）
	/// </summary>
	public enum EnumRoleSex
	{
		/// <summary>
		/// Values 1 and 2 must match the table's sex column.
		/// </summary>
		Man = 1,	//男
		Women = 2	//女
	}
}
