/*
 * Holds the role's mailbox in mMailList and keeps it in step with the server. One mail-info
 * request loads the list, reading a mail claims it or marks it, deletes remove ids, and pushed
 * sync messages add new mail. Each successful reply rewrites mMailList and calls
 * updateBinding("mMailList"), which is how MailWindow refreshes. Whenever the full list is
 * rebuilt, unread mail comes first and read mail after, each group ordered by MailTime from oldest
 * to newest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using game.common.vo;
using game.common.model;
using teltabex.mvc;
using teltabex.assistants.ui;
using game.service.protocols;
using game.service.socket;
using game.service.data;
using game.modules.mainModule.model;
using game.modules.bag.model;
using game.common.commands;
using game.common.utils;
using game.modules.config.models;
using game.modules.config.models.dbvo;

namespace game.modules.mail.model
{
	public class MailModel : WGameModel
	{
		private MainModel mMainModel;
		
		/// <summary>
		/// GetMailSortList replaces this list rather than editing it, so holders of an earlier
		/// reference keep the old list.
		/// </summary>
		public List<StructMail> mMailList;
		
		/// <summary>
		/// Set after the first mail-info request; the shown code never clears it, so later calls
		/// send nothing.
		/// </summary>
		private bool Or_request_MsgGetMailInfoData = false;
		
		public MailModel () : base()
		{
		}
		
		
		protected override void _initModel ()
		{
			base._initModel ();
			
			mMainModel = mvcCharge.fetchModel<MainModel> ();
			
			mMailList = new List<StructMail>();
			addSocketCallBack(SocketCommands.GET_MAILINFO_DATA, _MsgGetMailInfoResult);
			addSocketCallBack(SocketCommands.GET_MAIL_DATA, _MsgGetMailResult);
			addSocketCallBack(SocketCommands.DELETE_MAIL_DATA, _MsgDeleteMailResult);
			addSocketCallBack(SocketCommands.SYNC_MAIL_DATA, _MsgSyncMailResult);
		}
		
		public void request_MsgGetMailInfoData()
		{
			if (!Or_request_MsgGetMailInfoData)
			{
				MsgGetMailInfoData mMsgGetMailInfoData = new MsgGetMailInfoData();
				mMsgGetMailInfoData.CharacterId = mMainModel.roleId;
				sendSocket(SocketCommands.GET_MAILINFO_DATA, mMsgGetMailInfoData);
				Or_request_MsgGetMailInfoData = true;
			}
		}
		
		private void _MsgGetMailInfoResult (SocketCommandCell cell)
		{
			MsgGetMailInfoResult mMsgGetMailInfoResult = cell.getData<MsgGetMailInfoResult> ();
			// Success here is the exact string "TRUE", unlike the login replies, which use "True".
			if (mMsgGetMailInfoResult.Result == "TRUE")
			{
				GetMailSortList(mMsgGetMailInfoResult.Mails);
				updateBinding("mMailList");
			}
			else
			{
				PopUpTextManager.getInstance().add("[FF2F2F]" + mMsgGetMailInfoResult.ResultMsg + "[-]");
			}
		}
		
		
		public void request_MsgGetMailData(int MailId)
		{
			MsgGetMailData mMsgGetMailData = new MsgGetMailData();
			mMsgGetMailData.CharacterId = mMainModel.roleId;
			mMsgGetMailData.MailId = MailId;
			sendSocket(SocketCommands.GET_MAIL_DATA, mMsgGetMailData);
		}
		
		private void _MsgGetMailResult (SocketCommandCell cell)
		{
			MsgGetMailResult mMsgGetMailResult = cell.getData<MsgGetMailResult> ();
			if (mMsgGetMailResult.Result == "TRUE")
			{
				// The copy only fixes the loop bound; the matching mail is read and removed by
				// index in mMailList, and the loop stops right after.
				List<StructMail> templist = new List<StructMail>(mMailList);
				for (int i =0; i < templist.Count; i ++)
				{
					if (mMailList[i].Id == mMsgGetMailResult.MailId)
					{
						StructMailContain mailContain = mMailList[i].MailContain;
						if (mailContain != null)
						{
							// Lists each reward above zero, then each item by equipment name and
							// count, coloured by quality; the popup appears only if at least one
							// reward exists.
							string text = "获得奖励：\n";
							if (mailContain.Coin > 0)
								text = text + "银币：" + mailContain.Coin + "  ";
							
							if (mailContain.Gold > 0)
								text = text + "元宝：" + mailContain.Gold + "  ";
							
							if (mailContain.AthleticPoint > 0)
								text = text + "竞技点：" + mailContain.AthleticPoint + "  ";
							
							if (mailContain.MailItems.Count > 0)
							{
								CEquipmentDBModel equipmentModel = mvcCharge.fetchModel<CEquipmentDBModel>();
								foreach (StructMailItem item in mailContain.MailItems)
								{
									CEquipmentVO ceVO = equipmentModel.getCEquipmentVO(item.ItemTempletId);
									text = text + Utils.getRichColorTextByQuality(ceVO.name + ":" + item.Counts, item.Quailty);
								}
							}
							
							if (mailContain.Coin > 0 || mailContain.Gold > 0 || mailContain.AthleticPoint > 0 || mailContain.MailItems.Count > 0)
								PopUpTextManager.getInstance().add(text);
						}
						// IsDelete 0 keeps the mail and copies the server's read flag; any other
						// value drops the mail from the list.
						if (mMsgGetMailResult.IsDelete == 0)
						{
							mMailList[i].IsRead = mMsgGetMailResult.IsRead;
						}
						else
						{
							mMailList.RemoveAt(i);
						}
						break;
					}
				}
				updateBinding("mMailList");
			}
			else
			{
				PopUpTextManager.getInstance().add("[FF2F2F]" + mMsgGetMailResult.ResultMsg + "[-]");
			}
		}
		
		public void request_MsgDeleteMailData(List<int> MailIdList)
		{
			MsgDeleteMailData mMsgDeleteMailData = new MsgDeleteMailData();
			mMsgDeleteMailData.CharacterId = mMainModel.roleId;
			mMsgDeleteMailData.MailId.AddRange(MailIdList);
			sendSocket(SocketCommands.DELETE_MAIL_DATA, mMsgDeleteMailData);
		}
		
		private void _MsgDeleteMailResult (SocketCommandCell cell)
		{
			MsgDeleteMailResult mMsgDeleteMailResult = cell.getData<MsgDeleteMailResult> ();
			if (mMsgDeleteMailResult.Result == "TRUE")
			{
				// Iterating a copy lets mail be removed from mMailList inside the loop; every mail
				// whose id appears in the reply is removed.
				List<StructMail> templist = new List<StructMail>(mMailList);
				foreach (StructMail mail in templist)
				{
					foreach (int tempid in mMsgDeleteMailResult.MailId)
					{
						if (mail.Id == tempid)
						{
							mMailList.Remove(mail);
						}
					}
				}
				updateBinding("mMailList");
			}
			else
			{
				PopUpTextManager.getInstance().add("[FF2F2F]" + mMsgDeleteMailResult.ResultMsg + "[-]");
			}
		}
		
		private void _MsgSyncMailResult (SocketCommandCell cell)
		{
			MsgSyncMailResult mMsgSyncMailResult = cell.getData<MsgSyncMailResult> ();
			if (mMsgSyncMailResult.Result == "TRUE")
			{
				// The pushed mail is appended and the whole list re-sorted, so it lands in its
				// unread or read group by time.
				mMailList.Add(mMsgSyncMailResult.Mails);
				GetMailSortList(mMailList);
				updateBinding("mMailList");
			}
		}
		
		public void DeleteAllMail()
		{
			List<int> idList = new List<int>();
			foreach (StructMail info in mMailList)
			{
				// Only read mail (IsRead 1) is collected; if none is read, no request is sent.
				if (info.IsRead == 1)
					idList.Add(info.Id);
			}
			if (idList.Count > 0)
				request_MsgDeleteMailData(idList);
		}
		
		/// <summary>
		/// Example: unread mail at 10:00 and 09:00 plus read mail at 08:00 come out as 09:00,
		/// 10:00, 08:00.
		/// </summary>
		private void GetMailSortList(List<StructMail> mList)
		{
			
			List<StructMail> p1List = new List<StructMail>();
			List<StructMail> p0List = new List<StructMail>();
			foreach (StructMail info in mList)
			{
				if (info.IsRead == 1)
				{
					p1List.Add(info);
				}
				else
				{
					p0List.Add(info);
				}
				
			}
			p1List.Sort(_SortMailList);
			p0List.Sort(_SortMailList);
			p0List.AddRange(p1List);
			mMailList = p0List;
		}
		
		private int _SortMailList (StructMail MailId0, StructMail MailId1)
		{
			// MailTime is parsed with Convert.ToDateTime on each comparison, so an unparsable
			// string throws during the sort.
			DateTime MailTime0 = Convert.ToDateTime(MailId0.MailTime);
			DateTime MailTime1 = Convert.ToDateTime(MailId1.MailTime);
			
			if (MailTime0 < MailTime1)
			{
				return -1;
			}
			else if (MailTime0 > MailTime1)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
	}
}
