/*
 * Plain VIP state that MainModel fills from role data or VIP sync messages, plus the config row
 * for the level in cdata.
 */
using game.modules.config.models.dbvo;

namespace game.modules.mainModule.model.vo
{
    public class VIPVO
    {
        public int Exp;

        public int MaxExp;

        public int Level;

         public int FastFightTimes;
  
         public int BuyCoinTimes;

        public CvipVO cdata;
    }

}
