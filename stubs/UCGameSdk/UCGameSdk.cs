// Stand-in for the UC platform SDK's Unity bridge (sign-in and payment). It answers as the device SDK
// does: a JSON message {callbackType, code, data} sent to the game's receiver object UCCallbackMessage.
// Sign-in always succeeds with a new session id; payment answers unpaid (code -500, cancelled) unless a
// test sets paidForTest.
using System;
using UnityEngine;

namespace game.modules.platform.model
{
	public static class UCGameSdk
	{
		public const string receiverName = "UCCallbackMessage";
		public static bool paidForTest;
		public static bool exitRequested;
		private static string m_sid;

		public static void initSDK(bool debugMode, int logLevel, int cpId, int gameId, int serverId, string serverName, bool enablePayHistory, bool enableLogout)
		{
			_callBack("OnInitResult", 0, "\"init succeeded\"");
		}

		public static void login(bool enableGameAccount, string gameAccountTitle)
		{
			m_sid = "uc-" + Guid.NewGuid().ToString("N");
			_callBack("OnLoginResult", 0, "\"login succeeded\"");
		}

		public static string getSid() { return m_sid; }

		public static void createFloatButton() { }

		public static void showFloatButton(int x, int y, bool visible) { }

		public static void exitSDK() { exitRequested = true; }

		public static void submitExtendData(string dataType, string json) { }

		public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName, string grade, string customInfo, string notifyUrl)
		{
			if (paidForTest)
				_callBack("OnPayCallback", 0, "{\"orderId\":\"" + Guid.NewGuid().ToString("N") + "\",\"orderAmount\":" + amount.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",\"payWayId\":1,\"payWayName\":\"stand-in\"}");
			else
				_callBack("OnPayCallback", -500, "\"cancelled\"");
		}

		private static void _callBack(string type, int code, string data)
		{
			GameObject receiver = GameObject.Find(receiverName);
			if (receiver != null)
				receiver.SendMessage("OnUCGameSdkCallback", "{\"callbackType\":\"" + type + "\",\"code\":" + code + ",\"data\":" + data + "}");
		}
	}
}
