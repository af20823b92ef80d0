/*
 * Shows one of two soul bonuses for a role as text: the current tier's attributes and what the
 * next tier requires and gives. A type of QIANG_HUN is based on the role's equipment enhancement
 * level. Any other type is based on the summed levels of four god beasts taken from
 * GodMonsterModel.infoForShow. show stores the type from its parameter, so it must run before
 * setData, which stores the role and builds the text. Each description method looks up a config
 * row by level and fills Currentjie and Nextjie. It returns true only when the current tier has an
 * attribute group. On false, only the next-tier requirement is shown, in mWeiJihuo.
 */
using game.modules.config.models;
using game.modules.config.models.dbvo;
using game.modules.godMonster.model;
using game.modules.roleModule.model;
using game.modules.roleModule.model.vo;
using game.service.data;

namespace game.modules.roleModule.view
{
	using System.Collections.Generic;
	using teltabex.assistants.ui.comps;
	using teltabex.mvc;
	using teltabex.display;
	using teltabex.vo;
	using teltabex.assistants.ui;

	
	public class SoulView : WWindow
	{
		//神魂
		public static int SHEN_HUN = 1;
		//强魂
		public static int QIANG_HUN = 2;
		
		public UILabel mTitle;
		public UILabel mCurrent;
		public UILabel mNext;
		public UILabel mCurrentDes;
		public UILabel mNextDes;
		public UILabel mWeiJihuo;
		
		
		private GodMonsterModel mGodMonsterModel;
		private RoleModel mRoleModel;

		
		/// <summary>
		/// The default of 0 is not QIANG_HUN, so setData shows the god beast soul if show never set
		/// a type.
		/// </summary>
		private int type;
		
		//是否初始化
		private bool orInit = false;
		
		/// <summary>
		/// Currentjie and Nextjie are stage numbers set by the description methods and read by the
		/// display methods right after those methods return.
		/// </summary>
		private int Currentjie;
		
		private int Nextjie;
		
		RoleListVO m_currentRole;
		
		public SoulView()
		{
		}
		
		protected override void Awake ()
		{
			base.Awake ();
			mGodMonsterModel = mvcCharge.fetchModel<GodMonsterModel>() as GodMonsterModel;
			mRoleModel = mvcCharge.fetchModel<RoleModel>() as RoleModel;
		}
		
		public override void show (object param = null)
		{
			base.show (param);
			// The param is unboxed directly to int, so a null or non-int param throws here.
			type = (int)param;
		}
		
		private void _showShenHun()
		{
			string curDes ;
			string nexDes;
			
			// On false, the current and next labels are hidden. mWeiJihuo then shows the next-tier
			// text, or the top-tier message when no next group exists.
			if( GetShenhunDes(out curDes , out nexDes) )
			{
				mWeiJihuo.gameObject.SetActive( false);
				mCurrent.gameObject.SetActive(true);
				mNext.gameObject.SetActive(true);
				mCurrent.text = "当前神魂(" + Currentjie + "阶)" ;
				mNext.text = "下阶神魂(" + Nextjie + "阶)"  ;
				mTitle.text = "神魂";
				mCurrentDes.text = curDes;
				mNextDes.text = nexDes;
			}else{
				mWeiJihuo.text = nexDes;
				mWeiJihuo.gameObject.SetActive( true);
				mCurrent.gameObject.SetActive(false);
				mNext.gameObject.SetActive(false);
			}
			
		}
		private void _showQiangHun()
		{
			mTitle.text = "强魂";
			string curDes ;
			string nexDes;
			
			if( GetQianghunDes(out curDes , out nexDes) )
			{
				mWeiJihuo.gameObject.SetActive( false);
				mCurrent.gameObject.SetActive(true);
				mNext.gameObject.SetActive(true);
				mCurrent.text = "当前强魂(" + Currentjie + "阶)" ;
				mNext.text = "下阶强魂(" + Nextjie + "阶)"  ;
				mCurrentDes.text = curDes;
				mNextDes.text = nexDes;
			}else{
				mWeiJihuo.text = nexDes;
				mWeiJihuo.gameObject.SetActive( true);
				mCurrent.gameObject.SetActive(false);
				mNext.gameObject.SetActive(false);
			}
			
		}
		
		
		//获取强魂描述
		private bool GetQianghunDes(out string mCurDes , out string mNexDes)
		{
			bool isHave = false;
			mCurDes = null;
			
			mNexDes = null;
			// The lookup level comes from the role model, which derives it from the role's
			// equipment list.
			int level = mRoleModel.getQiangHunLevel(m_currentRole.roleEquips);
			string curDes = string.Empty;
			CQiangHunDBModel cQiangHunDBModel = mvcCharge.fetchModel<CQiangHunDBModel>() as CQiangHunDBModel;
			CQiangHunVO cQiangHunVO = cQiangHunDBModel.getCQiangHunVO(level);
			int curgroupId = cQiangHunVO.groupId;
			Currentjie = cQiangHunVO.stage;
			// A group id above 0 means this tier grants attributes. Each attribute in the group
			// adds one line under the requirement line.
			if( curgroupId > 0 )
			{
				curDes = "[3cc800]全身装备强化等级达到"+cQiangHunVO.minLevel;
				List<CAddAttibuteGroupVO> cAddAttibuteGroupVOList = mRoleModel.GetAddAttibuteGroupList(curgroupId);
				foreach(CAddAttibuteGroupVO vo in cAddAttibuteGroupVOList)
				{
					curDes = curDes + "\n" + mGodMonsterModel._getGodSoulProp( vo.attributeType
					                                                         , vo.orNumber 
					                                                         , vo.haveTwoValue
					                                                         , vo.attMinValue
					                                                         , vo.attMaxValue);
				}
				isHave = true;
			}else{
				isHave = false;
			}
			// "[-]" closes the colour tag opened above. When no group applies, curDes is still
			// empty, so the result is only "[-]".
			mCurDes = curDes + "[-]";
			
			string nexDes = string.Empty;
			// Nextjie first holds the next group id. When that id is 0, Nextjie stays 0 and the
			// top-tier text is used. Otherwise it is overwritten with the stage of the row found
			// at the next group's minimum level.
			int nextgId = Nextjie = cQiangHunVO.nextGroup;
			if( nextgId == 0 )
			{
				nexDes = "强魂阶级已达最高";
			}else{
				int nextlevel = mRoleModel.GetNextJieMinLevel(cQiangHunVO.nextGroup);
				nexDes = "[ff0000]全身装备强化等级达到"+nextlevel+"[-][ffd200]";
				Nextjie = cQiangHunDBModel.getCQiangHunVO(nextlevel).stage ;
				List<CAddAttibuteGroupVO> cAddAttibuteGroupVOList = mRoleModel.GetAddAttibuteGroupList(nextgId);
				foreach(CAddAttibuteGroupVO vo in cAddAttibuteGroupVOList)
				{
					nexDes = nexDes + "\n" + mGodMonsterModel._getGodSoulProp( vo.attributeType
					                                                         , vo.orNumber 
					                                                         , vo.haveTwoValue
					                                                         , vo.attMinValue
					                                                         , vo.attMaxValue);
				}
			}
			mNexDes = nexDes + "[-]";
			return isHave;
		}
		
		//获取神魂描述
		private bool GetShenhunDes(out string mCurDes , out string mNexDes)
		{

            StructRoleGodBeast structRoleGodBeast = mGodMonsterModel.infoForShow;
			bool isHave = false;
			// The lookup level is the sum of the four beasts' levels. For example, beast levels 3,
			// 5, 2 and 0 look up the row for level 10.
			List<StructGodBeast> mStructGodBeastList = new List<StructGodBeast>();
			mStructGodBeastList.Add(structRoleGodBeast.AzureDragon);//青龙
			mStructGodBeastList.Add(structRoleGodBeast.WhiteTiger);//白虎
			mStructGodBeastList.Add(structRoleGodBeast.VermilionBird);//朱雀
			mStructGodBeastList.Add(structRoleGodBeast.BlackTortoise);//玄武
			// curDes starts as null here. C# concatenation treats null as empty, so a missing
			// group still yields "[-]".
			string curDes = null;
			int curLv = 0;
			foreach( StructGodBeast mStructGodBeast in mStructGodBeastList)
			{
				curLv += mStructGodBeast.Level;
			}
			CShenHunDBModel cShenHunDBModel = mvcCharge.fetchModel<CShenHunDBModel>();
			CShenHunVO cShenHunVO = cShenHunDBModel.getCShenHunVO(curLv);
			int curgroupId = cShenHunVO.groupId;
			Currentjie = cShenHunVO.stage;
			if( curgroupId > 0 )
			{
				curDes = "[3cc800]兽培养总等级达到"+cShenHunVO.minLevel;
				List<CAddAttibuteGroupVO> cAddAttibuteGroupVOList = mGodMonsterModel.GetAddAttibuteGroupList(curgroupId);
				foreach(CAddAttibuteGroupVO vo in cAddAttibuteGroupVOList)
				{
					curDes = curDes + "\n" + mGodMonsterModel._getGodSoulProp( vo.attributeType
					    , vo.orNumber 
					    , vo.haveTwoValue
					    , vo.attMinValue
					    , vo.attMaxValue);
				}
				isHave = true;
			}else{
				isHave = false;
			}
			mCurDes = curDes + "[-]";
			
			string nexDes = string.Empty;
			int nextgId = cShenHunVO.nextGroup;
			Nextjie = nextgId;
			if( nextgId == 0 )
			{
				nexDes = "神魂阶级已达最高";
			}else{
				// Unlike the equipment branch, the next tier's minimum level comes straight from
				// this row's nextMinLevel. That level is also used to find the next stage.
				nexDes = "[ff0000]神兽培养总等级达到"+cShenHunVO.nextMinLevel+"[-][ffd200]";
				Nextjie = cShenHunDBModel.getCShenHunVO(cShenHunVO.nextMinLevel).stage;
				List<CAddAttibuteGroupVO> cAddAttibuteGroupVOList = mGodMonsterModel.GetAddAttibuteGroupList(nextgId);
				foreach(CAddAttibuteGroupVO vo in cAddAttibuteGroupVOList)
				{
					nexDes = nexDes + "\n" + mGodMonsterModel._getGodSoulProp( vo.attributeType
					                                                         , vo.orNumber 
					                                                         , vo.haveTwoValue
					                                                         , vo.attMinValue
					                                                         , vo.attMaxValue);
				}
			}
			mNexDes = nexDes + "[-]";
			return isHave;
		}
		
		
		public void setData(RoleListVO vo)
		{
			m_currentRole = vo;
			// Only QIANG_HUN picks the equipment version; any other stored type falls through to
			// the god beast version.
			if(type == QIANG_HUN)
			{
				_showQiangHun();
			}else{
				_showShenHun();
			}
			
		}
		
		public override void dispose ()
		{
			m_currentRole = null;
			base.dispose ();
		}
	}
}
