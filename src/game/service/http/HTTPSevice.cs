/*
 * Lazily created singleton that starts HTTP requests and tracks them until they finish. send
 * creates a real HTTPCell, or, when bTest is true (the default), a simulated cell from
 * SimulatedCellFactory. loadData always creates an HTTPCell for a plain URL. Both register the
 * cell and, for a non-null loadingType, raise a counter that shows the loading screen on its first
 * increment. Cells report back through onUrlCallBack or onError. _removeCell lowers the counter,
 * hides the loading screen at zero, drops the cell from both tables and disposes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using teltabex.vo;
using teltabex.mvc;
using teltabex.assistants.ui;
using teltabex.assistants.manager;
using game.common.service.data;
using game.service.data;

namespace game.service.http
{
	///<summary>
	/// https请求 
	/// 为了可做到跨平台,所以没有采用之前social;
	///</summary>
	public class HTTPSevice
	{
        /** 业务服务器地址 */
        public string httpHost;
		private MVCCharge m_mvcCharge;
		/** 加载计数器 */
		private int m_nCounts;
		/// <summary> HTTPCell：当前正在通讯中的单元列表获取 </summary>
		private Dictionary<ICommunicationCell,bool> m_dicCells;
        /// <summary> HTTPCell：当前等待重试的实例列表 </summary>
        private Dictionary<ICommunicationCell, bool> m_dicCellsForRetry;
		private static HTTPSevice m_instance;
		/// <summary>
		/// Set only inside Instance, around the constructor call, so a direct new HTTPSevice()
		/// throws.
		/// </summary>
		private static bool m_bBuildabled;

		/// <summary> 等待界面实例 </summary>
		private LoadingVO m_voWaitting;
		public HTTPSevice()
		{
			if(m_bBuildabled){
				m_instance = this;
				this._init();
			}else{
				throw new Exception("HTTPSevice是单例模式，请使用HTTPSevice.Instance获取该实例！");
			}
		}

		public static HTTPSevice Instance
		{
			get
			{
				if(m_instance == null){
					m_bBuildabled = true;
					m_instance = new HTTPSevice();
					m_bBuildabled = false;
				}
				return m_instance;
			}
		}
		
		private void _init()
		{
			m_mvcCharge = MVCCharge.Instance;
			m_dicCells = new Dictionary<ICommunicationCell,bool>();
            m_dicCellsForRetry = new Dictionary<ICommunicationCell, bool>();

            // One LoadingVO is reused for every request, and each send or loadData overwrites its
            // type.
            m_voWaitting = new LoadingVO(0, 1, "httpService", string.Empty, string.Empty, "waiting");
		}

		/**
		 * json http 请求请求
		 */
		public void send(string cmd, object param = null, HTTPCallBackDelegate funCallBack = null, string loadingType = "waiting", bool bTest = true, uint nTestDelay =1000)
		{
            ICommunicationCell cell = null;
            if (!bTest)
            {
                cell = new HTTPCell(cmd, param, DataType.JSON, funCallBack, httpHost, loadingType);
            }
            else
            {
                cell = SimulatedCellFactory.create(cmd, param, funCallBack, loadingType, nTestDelay);
            }
			m_dicCells[cell] = true;

            // Example: two sends with loading types bring the count to 2. The screen appears on
            // the first send and is hidden only when _removeCell brings the count back to 0.
            if (loadingType != null)
			{
				m_voWaitting.type = loadingType;
                ++m_nCounts;
				if (m_nCounts == 1) {
					// 显示等待界面
					m_mvcCharge.sendCommand<game.common.commands.ShowLoadingCommand>(m_voWaitting);
				}
			}
		}

		/**
		 * 读取data类型
		 */
		public void loadData(string url, DataType dataType, HTTPCallBackDelegate funCallBack = null, string loadingType= "waiting")
		{
            ICommunicationCell cell =new HTTPCell(null, null, dataType, funCallBack, url, loadingType);
            m_dicCells[cell] = true;

            if (loadingType != null)
			{
				m_voWaitting.type = loadingType;
                ++m_nCounts;
				if (m_nCounts == 1) {
					// 显示等待界面
					m_mvcCharge.sendCommand<game.common.commands.ShowLoadingCommand>(m_voWaitting);
				}
			}
		}

        /// <summary>
        /// 通讯失败回调
        /// </summary>
        /// <param name="cell">登录失败网络单元</param>
        public void onError(ICommunicationCell cell)
        {
            // The failed cell stays in m_dicCells and is also marked in the retry table.
            m_dicCellsForRetry[cell] = true;
            
            // 万一将来有不需要等待提示的类型，那么此处需要在确认其是需要等待提示类型后，再弹需等待提示框。
            if (!string.IsNullOrEmpty(cell.loadingType))
            {
                // The cell is passed as the dialog parameter so _decideRetry knows which request
                // to act on.
                MsgBox.ask("通信失败,是否重试？", "通信失败", _decideRetry, string.Empty, cell);
            }
            
        }

        private void _decideRetry(int button, object param = null)
        {
            ICommunicationCell cell = (ICommunicationCell)param;
            // Button 1 gives up: the cell is removed and disposed without its callback ever
            // running. Any other button retries the request.
            if (button == 1)
            {
                _removeCell(cell);
                return;
            }
            m_dicCellsForRetry[cell] = false;
            m_dicCellsForRetry.Remove(cell);
            cell.retry();
        }

		/**
		 * url调用结束回调
		 */
		public void onUrlCallBack(ICommunicationCell cell)
		{
            _removeCell(cell);
		}

		private void _removeCell(ICommunicationCell cell)
		{
			if (!string.IsNullOrEmpty(cell.loadingType)) {
				--m_nCounts;
				if (m_nCounts == 0) {
					// 移除等待界面
					m_mvcCharge.sendCommand<game.common.commands.ShowLoadingCommand>(null);
				}
			}
            // Removal from both tables is unconditional. A cell that was never marked for retry is
            // briefly added and then removed again.
            m_dicCellsForRetry[cell] = false;
            m_dicCellsForRetry.Remove(cell);
			m_dicCells[cell] = false;
			m_dicCells.Remove(cell);
			cell.dispose();
		}
        public void dispose()
        {
            // Clearing the instance lets the next Instance access build a fresh service.
            m_instance = null;
            m_mvcCharge = null;
            m_dicCells = null;
            m_dicCellsForRetry = null;
        }
		/**
		 * 返回数据的类型
		 */
		public enum DataType
		{
			/** 文本 */
			TEXT = 0,
			/** json */
			JSON,
			/** 二进制结构数据 */
			BIN
		}
		/**
		 * 回调call back类型
		 */
        public delegate void HTTPCallBackDelegate(object objData);

	}
}
