using System;
using UnityEngine;
using teltabex.mvc;
using teltabex.display;
using game.modules.loginModule.models;
using game.modules.config.models;
using game.modules.config.models.dbvo;

namespace game.modules.loginModule.views
{
	//create roleWindow
	public class CreateRoleWindow:WWindow
	{
		//male 1 female 2
		private int m_nSex;

		//turn left button
		public DisplayObject bnLeft;
		//turn right button
		public DisplayObject bnRight;
		//role name
		public UILabel txtName;
		//male toggle
		public UIToggle sex1;
		//female toggle
		public UIToggle sex2;


		//control roles move
		public UIScrollView rolesView;
		//roles
		public DisplayObject roles;

		public CreateRoleWindow ():base()  {  }
		
		protected override void Start ()
		{
			base.Start ();

			// Sets the default sex before the toggle listener is attached. Only sex1 is listened
			// to, because turning sex2 on turns sex1 off.
			setSex(1);
			//toggle change
			EventDelegate.Add(sex1.onChange,Toggle);
			//roles move stoped
			rolesView.onStoppedMoving = _onStoppedMoveing;
			// Runs once so the arrow buttons match the starting position before any scroll
			// happens.
			_onStoppedMoveing();
		}

		//roles move stoped
		private void _onStoppedMoveing()
		{
			//not move
			if(roles.x > -100)
			{
				bnLeft.visible = false;
				bnRight.visible = true;
			}//move to last
			else if(roles.x< - 800)
			{
				bnLeft.visible = true;
				bnRight.visible = false;
			}//move
			else
			{
				bnLeft.visible = true;
				bnRight.visible = true;
			}
		}
		//click target
		public override void onTargetClick (DisplayObject objTarget)
		{
			base.onTargetClick (objTarget);
			switch(objTarget.name)
			{
				//create role
				case "BnStart":
					string strName = txtName.text;
					mvcCharge.fetchModel<LoginModel>().requestCreateRole(getCurrentIndex(),strName,m_nSex);
					break;
				//random name
				case "BnRandom":
					_reandomName();
					break;
			}
		}

		//reandom name
		private void _reandomName()
		{
			CRandomNameDBModel randomModel = mvcCharge.fetchModel<CRandomNameDBModel>();
			// Random.Range with int bounds excludes the upper bound, giving 0..counts-1. The
			// family name and the given name come from two independent picks.
			int idx = UnityEngine.Random.Range(0,randomModel.counts);
			CRandomNameVO vo = randomModel.getCRandomNameVO(idx);
			idx = UnityEngine.Random.Range(0,randomModel.counts);
			CRandomNameVO vo2 = randomModel.getCRandomNameVO(idx);

			txtName.text = vo.familyName+vo2.name;


		}

		//get roles cur index
		private int getCurrentIndex()
		{
			int ret;
			// Maps the scroll position to profession 1..3. For example, x = -500 gives 2.
			if(roles.x > -100)
			{
				ret = 1;
			}else if(roles.x < -800)
			{
				ret = 3;
			}else {
				ret = 2;
			}
			return ret;
		}

		private void Toggle()
		{
			bool result = UIToggle.current.value;
			if(result)
			{
				//male
				setSex(1);
			}else{
				//female
				setSex(2);
			}
		}

		private void setSex(int sex)
		{
			m_nSex = sex;
			//find roles
			for(int i=0;i<3;i++)
			{
				// Looks up the scene objects "item0".."item2" by name. A missing one makes Find
				// return null and throws here.
				CreateRoleItem item = GameObject.Find("item"+i).GetComponent<CreateRoleItem>();
				//set sex
				item.setSex(sex);
			}
		}



	}



}
