/*
 * List row for one StructMail that shows sender, content and time, summarises attached rewards,
 * and turns its button into either a delete or a claim action. onTargetClick switches on the
 * button's GameObject name, so _updateUI must run before a click for the right request to be sent.
 * Claiming first checks bag space for equipment items, then asks MailModel to read the mail, whose
 * reply shows the reward popup and updates the list.
 */
using System;
using System.Collections.Generic;
using game.common.utils;
using UnityEngine;
using teltabex.display;
using teltabex.assistants.ui;
using teltabex.assistants.ui.comps;
using teltabex.mvc;
using game.service.data;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.common.vo;
using game.modules.mail.model;
using game.modules.bag.model;
using game.service.protocols;

namespace game.modules.mail.views.comps
{
	public class mailCell : WListItem
	{
		private UILabel mTitleDes;
		private UILabel mContentDes;
		private UILabel mTimeDes;
		
		private UISprite mButton;
		
		public UILabel txtDes;
		
		public mailCell () : base ()
		{
		}
		
		protected override void Start ()
		{
			base.Start ();
			// Child labels are looked up by name once here, and _updateUI relies on them being
			// set.
			mTitleDes = this.getChildComponentByName<UILabel> ("Title_Label");
			mTitleDes.effectStyle = UILabel.Effect.Outline;
			
			mContentDes = this.getChildComponentByName<UILabel> ("Content_Label");
			mContentDes.effectStyle = UILabel.Effect.Outline;
			
			mTimeDes = this.getChildComponentByName<UILabel> ("time_Label");
			mTimeDes.effectStyle = UILabel.Effect.Outline;
			mButton = this.getChildComponentByName<UISprite> ("Button");
		}
		
		protected override void _updateUI (object objParam)
		{
			base._updateUI (objParam);
			if (objParam is StructMail)
			{
				StructMail data = objParam as StructMail;
			
				mTitleDes.text = data.Sender;
				
				txtDes.text = data.Content;
				
				mTimeDes.text = data.MailTime;
				
				StructMailContain mailContain = data.MailContain;
				
				/*邮件内容*/
				if (mailContain != null)
				{
					// The same reward summary MailModel shows on claim, wrapped in NGUI colour
					// markup; with no reward above zero, the label is cleared.
					string text = "可获奖励：\n";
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
						mContentDes.text = "[00baff]" + text + "[-]";
					else
						mContentDes.text = null; 
				}
				else
				{
					mContentDes.text = null;
				}
				
				// Mail with nothing to claim gets a delete button with its label recentred; mail
				// with rewards gets delete once read (IsRead 1) and claim while unread (IsRead 0).
				if (mailContain == null || (mailContain.Coin <= 0 && mailContain.Gold <= 0 && mailContain.AthleticPoint <= 0 && mailContain.MailItems.Count <= 0))
				{
					mContentDes.text = null;
					mButton.name = "shanchu";
					
					UILabel tempText = mButton.GetComponentInChildren<UILabel>();
					tempText.text = "删  除";
					tempText.transform.localPosition = Vector3.zero;
				}
				else
				{
					// Any other IsRead value leaves the button name and text from the last data
					// this row showed.
					if (data.IsRead == 1)
					{
						mButton.name = "shanchu";
						mButton.GetComponentInChildren<UILabel>().text = "删  除";
					}
					else if (data.IsRead == 0)
					{
						mButton.name = "lingqujiangli";
						mButton.GetComponentInChildren<UILabel>().text = "领取奖励";
					}
				}

			}
		}
		
		public override void onTargetClick (DisplayObject objTarget)
		{
			base.onTargetClick (objTarget);
			
			StructMail data = this.data as StructMail;
			MailModel MailModel = mvcCharge.fetchModel<MailModel>();
			
			switch(objTarget.name)
			{
				case "shanchu":
				{
					List<int> idList = new List<int>();
					idList.Add(data.Id);
					MailModel.request_MsgDeleteMailData(idList);
				} 
					break;
				case "lingqujiangli":
				{
					BagModel bagModel = mvcCharge.fetchModel<BagModel>();
					StructMailContain mailContain = data.MailContain;
					// Counts only items whose equipment type is 1, so other attachments never
					// block the claim.
					int itemCounts = 0;
					CEquipmentDBModel equipmentModel = mvcCharge.fetchModel<CEquipmentDBModel>();
					foreach (StructMailItem mailItem in mailContain.MailItems)
					{
						CEquipmentVO ceVO = equipmentModel.getCEquipmentVO(mailItem.ItemTempletId);
						if (ceVO.type == 1)
						{
							itemCounts = itemCounts + mailItem.Counts;
						}
					}
					// With at least one such item, checkBagFull receives the count minus one; a
					// true result shows the bag-full message and sends no request.
					if ((itemCounts > 0) && bagModel.checkBagFull(itemCounts - 1))
					{
						string TempPop = "你的背包空间不足！请先清理背包，再尝试领取！"; 
						PopUpTextManager.getInstance().add(TempPop);
					}
					else
					{
						// MailModel._MsgGetMailResult handles the reply.
						MailModel.request_MsgGetMailData(data.Id);
					}
				} 
					break;
			}
		}
	}
}
