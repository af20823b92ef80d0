/*
 * Drives startup configuration. On init it registers socket commands that lock the screen and
 * restores the sound mute flags. loadInitConfig then fetches config.json, and _onInitConfigLoaded
 * fills the server lists and notice, sets the screen-lock switch and sends StartupCommand. For a
 * chosen server, loadDBConfig downloads total.bin; _onDBLoaded inflates it with zlib, decodes it
 * as UTF-8 JSON and hands it to InitDBListCommand. Results arrive through HTTPSevice callbacks, so
 * the list fields stay unset until the config reply is handled.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

using teltabex.mvc;

using ComponentAce.Compression.Libs.zlib;

using game.common.commands;
using game.service.http;
using game.modules.config.commands;

using game.service.socket;
using game.service.protocols;


namespace game.modules.config.models
{
	public class ConfigModel : WModel
	{
		public string host;
		public string port;
		public string version;
		/// <summary>
		/// Holds the test servers first, then the release servers, and is rebuilt on every
		/// config.json load.
		/// </summary>
		public ArrayList serverList;
		public ArrayList releaseServers;
		public ArrayList testServers;
        public string noticeContent;

		public ConfigModel ()
		{
		}

		protected override void _initModel ()
		{
			base._initModel ();
 
            _initLockCmds();

            // PlayerPrefs.GetInt yields 0 for a missing key, so a fresh install starts with both
            // channels unmuted; only a stored 1 mutes.
            int muteSE = PlayerPrefs.GetInt("muteSE");
            int muteBGM = PlayerPrefs.GetInt("muteBGM");
            game.common.consts.SE.muteBGM = (muteBGM == 1);
            game.common.consts.SE.muteSE = (muteSE == 1);
        }

        /// <summary>
        /// Registers socket command ids with addLockScreenCmd; isLockScreenByCmds, which is set
        /// later from config.json, is a separate switch.
        /// </summary>
        private void _initLockCmds()
        {
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.LOGIN);
            SocketSevice.Instance.addLockScreenCmd(6001);
            SocketSevice.Instance.addLockScreenCmd(6002);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.USE_ITEM);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.UNDRESS_EQUIP);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.STRENGTHEN_EQUIP);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.SET_GHOST_FIGHT);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.GHOST_EXTRACT);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.GHOST_RESOLVE);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.GHOST_COMPOSE_DATA);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.GHOST_CYUP_DATA);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.GET_GHOST_MATRIX);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.ROLE_CYUP_DATA);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.EQUIP_WISH);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.EQUIP_RONGHE);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.EQUIP_WISH);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.Get_SHOP_DATA);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.Get_SHOP_BUY_DATA);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.GET_ATHLETICINFO_DATA);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.ARENA_BUY_TIMES);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.GET_MAIL_DATA);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.DELETE_MAIL_DATA);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.GOD_INHERIT_DATA);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.EQUIP_QHCC_DATA);
            SocketSevice.Instance.addLockScreenCmd(SocketCommands.GOD_EAT_DATA);
            SocketSevice.Instance.addLockScreenCmd(131);
            SocketSevice.Instance.addLockScreenCmd(3030);
            SocketSevice.Instance.addLockScreenCmd(1010);        
        }

		/// <summary>
		/// Copies in 2000-byte chunks until Read returns 0, so 4500 bytes go as 2000, 2000 and 500,
		/// then flushes so buffered output reaches the target.
		/// </summary>
		public  void CopyStream (Stream input, Stream output)
		{
			byte[] buffer = new byte[2000];
			int len;             
			while ((len = input.Read (buffer, 0, 2000)) > 0) {
				output.Write (buffer, 0, len);
			}             
			output.Flush ();
		}

		public void loadInitConfig ()
		{
            HTTPSevice.Instance.loadData("http://" + _configHost("") + "/config.json", HTTPSevice.DataType.JSON, _onInitConfigLoaded, "cover");
            // The flag is stored before the request is sent, so the setup call goes out only once
            // while PlayerPrefs keeps it, whether or not the call succeeds.
            if (PlayerPrefs.GetInt("setup") != 1)
            {
                PlayerPrefs.SetInt("setup", 1);
                HTTPSevice.Instance.loadData("http://" + _configHost(":10001") + "/steupclient", HTTPSevice.DataType.TEXT, null, null);
            }
		}

		/// 配置服务器地址：环境变量GAME_CONFIG_HOST（host[:port]），未设置时为默认地址
		private static string _configHost (string defaultPort)
		{
			// For example, a value of h gives h:10001 for the setup call and plain h for
			// config.json, while h:80 is used as it stands for both.
			string host = Environment.GetEnvironmentVariable ("GAME_CONFIG_HOST");
			return string.IsNullOrEmpty (host) ? "203.0.113.10" + defaultPort : (host.Contains (":") ? host : host + defaultPort);
		}

		private void _onInitConfigLoaded (object objData)
		{
			// Expects releaseServers, testServers, notice and lockByCmds; if any of them is
			// missing, or lockByCmds is not an integer, this throws before StartupCommand is sent.
			Hashtable hash = (Hashtable)objData;
			releaseServers = (ArrayList)hash ["releaseServers"];
			testServers = (ArrayList)hash ["testServers"];
			serverList = new ArrayList (testServers);
			serverList.AddRange (releaseServers);
			noticeContent = hash ["notice"].ToString ();
            SocketSevice.Instance.isLockScreenByCmds = (int.Parse(hash["lockByCmds"].ToString()) == 1);
			this.sendCommand<StartupCommand> (null);
		}
 
        public void loadDBConfig(Hashtable objServer)
        {
            // objServer must carry ip and web_port keys, which form the total.bin address.
            string uri = "http://" + objServer["ip"] + ":" + objServer["web_port"] + "/total.bin";
            
            HTTPSevice.Instance.loadData(uri, HTTPSevice.DataType.BIN, _onDBLoaded, null);
            // Shows a loading cover while total.bin downloads; _onDBLoaded runs when the bytes
            // arrive.
            this.sendCommand<ShowLoadingCommand>(new teltabex.vo.LoadingVO(1f, 100f, "loadDBConfig", "loadDBConfig", "cover", null));
        }

		private void _onDBLoaded (object objData)
		{
            Byte[] bytes = (Byte[])objData;
            byte[] result = null;

            MemoryStream inputstream = new MemoryStream(bytes);
            MemoryStream outputstream = new MemoryStream();

            // A ZOutputStream built with only a target stream inflates whatever is written to it,
            // so copying the download through it leaves the decompressed bytes in outputstream.
            ZOutputStream outZStream = new ZOutputStream(outputstream);
            try
            {
                CopyStream(inputstream, outZStream);
                result = outputstream.ToArray();
            }
            finally
            {
                // The streams are closed in finally so they are released even if inflation throws;
                // the exception still propagates, and no command is sent.
                outZStream.Close();
                outputstream.Close();
                inputstream.Close();
            }

            string json = System.Text.Encoding.UTF8.GetString(result);
            object hash = WJson.jsonDecode(json);
            this.sendCommand<InitDBListCommand> (hash);
		}

    }

}
