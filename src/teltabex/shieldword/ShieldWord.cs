/*
 * A node of a character tree. Each entry maps a next character to its child node, so a path of
 * nested dictionaries spells a sequence character by character.
 */
using System.Collections.Generic;

namespace  teltabex.shieldword
{
    class ShieldWord
    {
        public Dictionary<char, ShieldWord> shieldWordValue = new Dictionary<char, ShieldWord>();

        public ShieldWord()
        {

        }

        public Dictionary<char, ShieldWord> getShieldWordValue()
        {
            return shieldWordValue;
        }

        public void setShieldWordValue(Dictionary<char, ShieldWord> value)
        {
            this.shieldWordValue = value;
        }

    }
}
