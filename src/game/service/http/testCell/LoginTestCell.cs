/*
 * Simulated UserLogin reply. After the delay it reads name and password from the Hashtable
 * parameter. It answers with a Hashtable whose state is 0 plus fixed user fields for one
 * hard-coded pair, or state 1 for anything else.
 */
using game.common.service.data;
using teltabex.assistant.manager;
using teltabex.assistants.ui;
using teltabex.assistants.manager;
using System.Collections;

namespace game.service.http.testCell
{
    public class LoginTestCell : BaseSimulatedCell
    {
        public LoginTestCell(string cmd, object param, HTTPSevice.HTTPCallBackDelegate callBack, string loading, uint nTestDelay)
            : base(cmd, param, callBack, loading, nTestDelay)
        {
        }

        protected override void _scope(object param)
        {
            base._scope(param);

            // A null or non-Hashtable parameter throws here. A missing key reads as null, which
            // leads to state 1.
            Hashtable data = (Hashtable)param;
            string varName = (string)data["name"];
            string varPassword = (string)data["password"];

            Hashtable ht = new Hashtable();
            if (varName == "aa" && varPassword == "123456")
            {
                ht.Add("state", 0);
                ht.Add("userId", 0);
                ht.Add("sex", "男人");
                ht.Add("userName", "不知道谁");
            }
            else
            {
                ht.Add("state", 1);
            }
            _doCallBack(ht);
        }
    }
}
