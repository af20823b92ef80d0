/*
 * Builds the arena reward table from the CArenaAwardDBModel rows of one arena type. It clones a
 * hidden template label for each rank band, highlights the band that holds the player's rank and
 * scrolls it into view. show reads an AwardWindowDataVO and fills mRank. It then lets AddContent
 * create the rows, which records the matching row's position in mRankPosition, and only after that
 * scrolls, so these steps must stay in this order. A row whose rank range is 0 to 0 is kept apart
 * and appended last under a kill-reward heading.
 */
using UnityEngine;
using teltabex.mvc;
using teltabex.display;
using game.modules.roleModule.model;
using game.service.data;
using game.common.utils;
using teltabex;
using teltabex.commands;
using game.modules.palaistra.views.comp;
using game.modules.palaistra.model;
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.loginModule.commands;
using game.common.vo;
using game.modules.mainModule.model;
using teltabex.assistants.ui;
using game.modules.bag.model;
using game.modules.config.models;
using System.Collections.Generic;
using teltabex.assistants.ui.comps;
using game.modules.bag.model.vo;
using game.modules.bag.model;
using game.modules.roleModule.commands;
using game.common.enums;
using game.modules.bag.model.vo;
namespace game.modules.palaistra.views {
	public class PalaistraAwardWindow : WWindow
	{
	    public DisplayObject mLabel;
		public UIScrollView mList;
		public UILabel mAwardSendTime;
		public UILabel txtTitle;

		public PalaistraAwardWindow ()
		{
		}
        /// <summary>
        /// mRankPosition is written only when a row matches mRank; otherwise it keeps its earlier
        /// value, Vector3.zero on the first show.
        /// </summary>
        Vector3 mCenterPosition = Vector3.zero;
        int mRank ;
        Vector3 mRankPosition;
		public override void show(object param = null)
        {
            base.show(param);
            // dataFromShow must be an AwardWindowDataVO; any other value makes the as-cast give
            // null, and the next line throws.
            AwardWindowDataVO data = dataFromShow as AwardWindowDataVO;
			mRank = data.myRank;
            AddContent(data.type);
            // A rank of 0 or less skips the scrolling, and the list stays at its default position.
            if (mRank > 0)
            {
                // The panel moves up by the row's y while the clip is offset by the same amount,
                // so the content scrolls and the clip area stays in place. RestrictWithinBounds
                // then pulls the content back if this overshoots. Example: a matched row at y =
                // -120 gives localPosition y 120 and clipOffset y -120.
                mList.transform.localPosition = new Vector3(0, -mRankPosition.y, 0);
                mList.GetComponent<UIPanel>().clipOffset = new Vector2(0, mRankPosition.y);

                mList.RestrictWithinBounds(true);
            }
            
			if (data.type == 2)
			{
				mAwardSendTime.text = string.Empty;
				txtTitle.text = "伤害奖励";
			}
			else
			{
				CWorldEventsDBModel model = mvcCharge.fetchModel<CWorldEventsDBModel>();
				// Takes the first event with eventMainType 2, parses its endTime as a TimeSpan and
				// shows only the hour part, so "21:30:00" shows 21. With no such event the label
				// keeps its previous text.
				foreach(var item in model.getCollection ())
				{
					CWorldEventsVO vo = item.Value as CWorldEventsVO;
					if(vo.eventMainType == 2)
					{
						mAwardSendTime.text = "每日" + System.TimeSpan.Parse(vo.endTime).Hours + "点发放奖励";
						break;
					}
				}
			}
        }

        void AddContent(int type)
        {
            CArenaAwardDBModel temoModel = mvcCharge.fetchModel<CArenaAwardDBModel>();
            Dictionary<int, ObjectVO> collection = temoModel.getCollection();

            List<CArenaAwardVO> tempList = new List<CArenaAwardVO>();
            CArenaAwardVO specialVO = null;
			
            // Keeps only rows for the requested arena type. A 0–0 range marks the special row, and
            // if there are several, the last one enumerated wins.
            foreach(var item in collection){
                 CArenaAwardVO vo = item.Value as CArenaAwardVO;
                if (vo.arenaType == type)
                {
                    if (vo.rankingLow == 0 && vo.rankingMax == 0)
                    {
                        specialVO = vo;
                    }
                    else
                    {
                        tempList.Add(vo);
                    }
                }
            }
            // Sorted ascending by rankingLow so the bands run from the best rank down.
            tempList.Sort(_sortFun);
            Vector3 localPos = mLabel.transform.localPosition;
            // The template stays hidden; only its clones are shown, each added under the
            // template's parent.
            mLabel.visible = false;
            GameObject parent = mLabel.parent;
            for(int i =0; i < tempList.Count; i ++)
            {
                CArenaAwardVO itemVo = tempList[i];
                string desc = string.Empty ;
                 // A band matches when rankingLow <= mRank <= rankingMax. The matching band leaves
                 // its colour tag open, so its reward text takes that colour too; other bands
                 // close the colour after the rank. A 4–10 band prints 第4-10名:, and a 1–1 band
                 // prints 第1名:.
                 if(mRank >= itemVo.rankingLow && mRank <= itemVo.rankingMax)
                 {
                     desc = "[3cc800]第" + ( itemVo.rankingLow == itemVo.rankingMax ? itemVo.rankingLow.ToString() : itemVo.rankingLow + "-" + itemVo.rankingMax)  +"名:";
                 }
                 else
                 {
                     desc = "[00baff]第" + (itemVo.rankingLow == itemVo.rankingMax ? itemVo.rankingLow.ToString() : itemVo.rankingLow + "-" + itemVo.rankingMax) + "名:[-]";
                 }

                if(itemVo !=null )
                {
                    // Each reward part is added only when its amount is positive. An item part
                    // also needs an equipment template for itemTempletId, or it is left out.
                    if(itemVo.money > 0)
                    {
                        desc += "银币:" + itemVo.money;
                    }
                    if(itemVo.gold > 0)
                    {
                        desc += " 元宝:" + itemVo.gold;
                    }
                    if (itemVo.athleticPoint > 0)
                    {
                        desc += " 竞技点:" + itemVo.athleticPoint;
                    }
                    if (itemVo.itemCounts > 0)
                    {

                        CEquipmentVO eVo = mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(itemVo.itemTempletId);
                        if (eVo != null)
                        {
                            desc += " " + eVo.name + "：" + itemVo.itemCounts;
                        }
                    }
                }
                DisplayObject Item = Instantiate(mLabel) as DisplayObject;
                Item.GetComponent<UILabel>().text = desc;
                parent.GetComponent<DisplayObject>().addChild(Item);
                // Rows sit 40 units apart going down from the template, so the row at i = 2 is 80
                // below it.
                Item.transform.localPosition = new Vector3(localPos.x, localPos.y - i * 40, localPos.z);
                Item.visible = true;
                if(mRank >= itemVo.rankingLow && mRank <= itemVo.rankingMax)
                {
                    mRankPosition = Item.transform.localPosition;
                }
            }
            if (specialVO != null)
            {
               string desc = _getSpecialDesc(specialVO);
               DisplayObject Item = Instantiate(mLabel) as DisplayObject;
               Item.GetComponent<UILabel>().text = desc;
               parent.GetComponent<DisplayObject>().addChild(Item);
               // The special row takes the slot after the last regular row, tempList.Count * 40
               // below the template.
               Item.transform.localPosition = new Vector3(localPos.x, localPos.y - tempList.Count * 40, localPos.z);
               Item.visible = true;
            }
          
        }

        /// <summary>
        /// Builds the kill-reward line with the same positive-amount rules as the rank rows.
        /// </summary>
        private string _getSpecialDesc(CArenaAwardVO mdata)
        {
                string desc = string.Empty;
                desc = "[00baff]击杀奖励：[-]";
                if (mdata != null)
                {
                    if (mdata.money > 0)
                    {
                        desc += "银币:" + mdata.money;
                    }
                    if (mdata.gold > 0)
                    {
                        desc += " 元宝:" + mdata.gold;
                    }
                    if (mdata.athleticPoint > 0)
                    {
                        desc += " 竞技点:" + mdata.athleticPoint;
                    }
                    if (mdata.itemCounts > 0)
                    {

                        CEquipmentVO eVo = mvcCharge.fetchModel<CEquipmentDBModel>().getCEquipmentVO(mdata.itemTempletId);
                        if (eVo != null)
                        {
                            desc += " " + eVo.name + "：" + mdata.itemCounts;
                        }
                    }
                }
                return desc;
        }
        /// <summary>
        /// Compares by rankingLow only; equal values return 0, and List.Sort does not keep their
        /// relative order.
        /// </summary>
        private int _sortFun(CArenaAwardVO v1,CArenaAwardVO v2)
        {
            if(v1.rankingLow < v2.rankingLow)
            {
                return -1;
            }
            else if(v1.rankingLow > v2.rankingLow)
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
