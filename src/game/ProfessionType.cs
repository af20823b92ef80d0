namespace game.@enum
{
    /// <summary>
    /// 职业（与CRole表、装备professionRequire的职业id一致，0为通用）
    /// </summary>
    public enum ProfessionType
    {
        warrior = 1,    //战士
        priest = 2,     //道士
        /// <summary>
        /// The default value 0 has no named member here.
        /// </summary>
        wizard = 3      //法师
    }
}
