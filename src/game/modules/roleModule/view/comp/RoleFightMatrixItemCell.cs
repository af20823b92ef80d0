/*
 * Represents one slot in RoleFightMatrixWindow's formation grid. While the slot is empty, clicking
 * the cell or its change button reports MatrixPosition and FightIndex to the window. Either
 * setData overload fills the slot from a role or a pet flag. Filling it swaps the root click
 * listener for a press listener. Pressing then starts a per-frame drag that follows the mouse, and
 * releasing hands the cell to matrixWindow.onEndDrag. toTargetPosition tweens the cell to a given
 * point, and setOtherView removes all interaction.
 */
using UnityEngine;
using game.modules.mainModule.model;
using game.modules.roleModule.model.vo;
using game.service.data;
using game.modules.config.models;
using game.modules.config.models.dbvo;

namespace game.modules.roleModule.view.comp
{
	
	using teltabex.assistants.ui;
	using teltabex.mvc;
	using teltabex.components;
	using teltabex.display;
	using teltabex.assistants.manager;
	
	public class RoleFightMatrixItemCell : DisplayObject
	{
		private float posX;
		
		private float posY;
		
		//临时缓动
		private TweenPosition postween;
		
		public RoleFightMatrixWindow matrixWindow;
		
		public UISprite icon;
		public UISprite star;
		public UISprite spType;
		public UISprite quality;
		
		/// <summary>
		/// MatrixPosition is not assigned in this class.
		/// </summary>
		public int MatrixPosition;
		public int FightIndex;
		
		public int roleID;
		public int templateID;
		public bool isEmpty = true;
		
		public RoleFightMatrixItemCell()
		{
		}
		
		protected override void Awake ()
		{
			base.Awake ();
			
			addClickListener(this.gameObject, _onClick);
			addClickListener(getChildObjectByName("spAvatar/bnChange"), _onClick);
			
			icon = this.getChildComponentByName<UISprite>("spAvatar/spIcon");
			
			star = this.getChildComponentByName<UISprite>("spAvatar/spStar");
			
			spType = this.getChildComponentByName<UISprite>("spAvatar/spType");
			
			quality = this.getChildComponentByName<UISprite>("spAvatar");
		}
		
		public override void dispose ()
		{
			// The press listener is removed even if setData never added it.
			removeClickListener(this.gameObject, _onClick);
			removeClickListener(getChildObjectByName("spAvatar/bnChange"), _onClick);
			removePressListener(this.gameObject , _onPress);
			
			base.dispose ();
		}
		
		public void setData(RoleListVO role)
		{
			if(role != null)
			{
				// The root click is removed so a press-and-drag on a filled slot doesn't also
				// count as a click. The change button keeps its own click listener.
				removeClickListener(this.gameObject, _onClick);
				addPressListener(this.gameObject , _onPress);
				getChildByName("spAvatar").visible = true;

				getChildByName("bnAdd").visible = false;

				isEmpty = false;
				MainModel mainModel = MVCCharge.Instance.fetchModel<MainModel>() as MainModel;
				// A type 1 role uses the player's profession and sex icon, a fixed quality-5 frame
				// and a 155-wide star bar, and its change button is hidden.
				if(role.type == 1)
				{
					icon.spriteName = mainModel.getRoleIcon(role.Profession , role.sex);
					star.width = 155;
					
					getChildByName("spAvatar/bnChange").visible = false;
					quality.spriteName = "iconQuality5" ;
				}else{
					CPetTemplateVO templateVO = role.cpet;
					
					templateID = role.petTemplateId;
					icon.spriteName = templateVO.icon;
					quality.spriteName = "iconQuality"+templateVO.quality ;
					// The star bar is 31 units wide per quality level. For example, quality 4
					// gives a width of 124.
					star.width = 31 * templateVO.quality;
				}
				
				spType.spriteName = "prof_flag_" + role.Profession;
				
				roleID = role.RoleId;
				FightIndex = role.FightIndex;
			}
		}
		
		
		public void setData(StructPetFightFlg role)
		{
			
			if(role != null)
			{
				removeClickListener(this.gameObject, _onClick);
				addPressListener(this.gameObject , _onPress);
				getChildByName("bnAdd").visible = false;
				getChildByName("spAvatar").visible = true;
				isEmpty = false;
				CPetTemplateDBModel cPetTemplateDBModel = MVCCharge.Instance.fetchModel<CPetTemplateDBModel>();
				CPetTemplateVO templateVO = cPetTemplateDBModel.getCPetTemplateVO(role.PetTemletId);
				templateID = role.PetTemletId;
				spType.spriteName = "prof_flag_" + templateVO.profession;
				quality.spriteName = "iconQuality"+templateVO.quality ;
		
				roleID = role.PetId;
				FightIndex = role.FightIndex;
				
				icon.spriteName = templateVO.icon;
				star.width = 31 * templateVO.quality;
			}
			
		}
		
		
		private void _onClick(GameObject go)
		{
			// A FightIndex of 0 or less is reported to the window as 0.
			if(FightIndex > 0)
				matrixWindow.onClickItem(MatrixPosition , FightIndex); 
			else
				matrixWindow.onClickItem(MatrixPosition , 0);
		}
		
		public void disableClick()
		{
			removeClickListener(this.gameObject, _onClick);
			// This stops an empty slot from accepting clicks and changes its add label to show
			// that the fight limit is reached.
			getChildComponentByName<UILabel>("bnAdd/Label").text = "出战人数已达上限";
		}
		
		public void setOtherView()
		{
			removeClickListener(this.gameObject, _onClick);
			removePressListener(this.gameObject , _onPress);
			removeClickListener(getChildObjectByName("spAvatar/bnChange"), _onClick);
			getChildByName("spAvatar/bnChange").visible = false;
		}
		
		
		private void _onPress (GameObject go, bool state )
		{
			if( state)
			{
				_startDrag();
			}else{
				_endDrag();
			}
		}
		
		private void _startDrag()
		{
			parent.GetComponent<DisplayObject>().addChild(this);
			
			// EnterFrame calls _Draging every frame until _endDrag removes it.
			EnterFrame.Instance.add(_Draging, null);
		}
		
		private void _Draging(object objParam)
		{
		
			
		Vector3 mPos = Input.mousePosition;
		Camera cam = UICamera.currentCamera;
			// The mouse's screen position is converted through the current UI camera, so the cell
			// follows the cursor in world space.
			this.gameObject.transform.position = cam.ScreenToWorldPoint(mPos);
		}
		
		
		private void _endDrag()
		{
			EnterFrame.Instance.remove(_Draging);
			matrixWindow.onEndDrag(this);
		}
		
		private void _getMousePosition()
		{
			Vector3 mPos = Input.mousePosition;
			Camera cam = UICamera.currentCamera;
			posX = mPos.x - this.x ;
			posY = mPos.y - this.y ;
		}
		
		public void toTargetPosition(Vector3 v3)
		{
			// Any previous tween is destroyed first, so two tweens never move the cell at the same
			// time.
			if(postween != null)
				Destroy(postween);
			postween = gameObject.AddComponent<TweenPosition>();
			// The tween starts from the cell's current x and y with z set to 0. It moves once to
			// the target over 0.3 seconds with ease-out.
			Vector3 vi = new Vector3(this.x, this.y,0);
			postween.from = vi;
			postween.to = v3;
			postween.duration = 0.3f;
			postween.method = UITweener.Method.EaseOut;
			postween.style = UITweener.Style.Once;
			postween.PlayForward();
		}
	}
}
