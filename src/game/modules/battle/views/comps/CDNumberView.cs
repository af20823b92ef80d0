/*
 * Shows a countdown integer as up to three digit sprites (hundreds, tens, ones). It centres the
 * digits in use by moving their x positions and sets the unused sprites to the name "-1".
 */
using UnityEngine;
using teltabex.display;

namespace game.modules.battle.views.comps
{
    public class CDNumberView : DisplayObject
    {
        /// <summary>
        /// 47 * 2 = 94, the same step that setValue places between digit centres when three digits
        /// show.
        /// </summary>
        private const int WIDTH = 47 * 2;
        public CDNumberView()
            : base()
        {

        }
        public void setValue(int val)
        {
            UISprite sp1 = getChildComponentByName<UISprite>("sp_bai");
            UISprite sp2 = getChildComponentByName<UISprite>("sp_shi");
            UISprite sp3 = getChildComponentByName<UISprite>("sp_ge");
            // Three digits sit at -94, 0 and 94. For example, 125 gives hundreds 125 / 100 = 1,
            // then 125 % 100 = 25 splits into tens 2 and ones 5. Values of 1000 or more put a
            // two-digit quotient into the hundreds name, for example "cd12" for 1234.
            if (val > 99)
            {
                getChildByName("sp_bai").x = -94;
                getChildByName("sp_shi").x = 0;
                getChildByName("sp_ge").x = 94;
                sp1.spriteName = getNameByValue(val / 100);
                int temp = val % 100;
                sp2.spriteName = getNameByValue(temp / 10);
                sp3.spriteName = getNameByValue(temp % 10);
            }
            else if (val > 9)
            {
                getChildByName("sp_shi").x = -47;
                getChildByName("sp_ge").x = 47;
                sp1.spriteName = "-1";
                sp2.spriteName = getNameByValue(val / 10);
                sp3.spriteName = getNameByValue(val % 10);
            }
            else
            {
                // A single digit is centred at 0. Negative values also land here and produce names
                // such as "cd-3".
                getChildByName("sp_ge").x = 0;
                sp1.spriteName = "-1";
                sp2.spriteName = "-1";
                sp3.spriteName = getNameByValue(val);
            }
        }
        /// <summary>
        /// Builds the sprite name by putting "cd" before the number, so 7 gives "cd7".
        /// </summary>
        private string getNameByValue(int i)
        {
            return "cd" + i + "";
        }
    }
}
