/*
 * Integer ids for game functions, kept as const ints so they can be used as switch case labels.
 * MainModel.checkFunctionIsOpen switches on these ids to find the level each function unlocks at.
 * The class holds only these constants and an empty constructor.
 */
namespace game.modules.mainModule.consts
{
    public class FunctionType
    {
        public const int ZHUXIAN_FUBEN = 1;
        public const int ZHUXIAN_TASK = 2;
        public const int EXTEND_BAG = 3;
        public const int BASIC_HUODONG = 4;
        public const int WEAR_EQUIP = 5;
        public const int CAST = 6;
        public const int EQUIP_STRENGTH =7;
        public const int EQUIP_ZHUFU = 8;
        public const int ROLE_SKILL = 9;
        public const int MAIN_STORE = 10;
        /// <summary>
        /// No constant takes the value 11, so the numbering jumps from MAIN_STORE at 10 to BUY_COIN
        /// at 12.
        /// </summary>
        public const int BUY_COIN = 12;
        public const int GHOST = 13;
        public const int JINGJICHANG = 14;
        public const int GODMONSTER = 15;
        public const int SOCIATY = 16;
        public const int WORLDBOSS = 17;
        public const int ROLE_WING = 18;
        public const int GHOST_CY = 19;
        public const int GHOST_DECOMP = 20;
        public const int GHOST_SHOP = 21;
        public const int HERO_TOWER = 22;
        public const int GROUP_BATTLE = 23;
        public const int GET_GHOST = 24;
        public const int DIG_MINE = 25;
        public const int QIANG_HUN = 26;
        public const int SHEN_HUN = 27;

        public FunctionType()
        {
        }
    }
}
