/*
 * Settings window for the city's atlas state and sound muting. Awake sets the toggles from
 * MainCityPart.stateType: 0 selects cityTypeAuto, 1 selects cityTypeNight and 2 selects
 * cityTypeDay. It shows each sound flag while that sound is unmuted. The city choice is applied
 * and saved to PlayerPrefs only when Save is pressed, while each sound click flips its mute flag
 * and saves it at once.
 */
using UnityEngine;
using game.common.consts;
using teltabex.display;
using teltabex.mvc;
using teltabex.vo;
using teltabex.commands;
using game.modules.mainModule.views.comp;

namespace game.modules.mainModule.views
{
	public class SysSettingWindow : WWindow
	{
		public UIToggle cityTypeAuto;
		public UIToggle cityTypeNight;
		public UIToggle cityTypeDay;
		public UISprite bgmFlag, seFlag;
		
		protected override void Awake() {
			base.Awake();
			switch(MainCityPart.stateType) {
			case 0:
				cityTypeAuto.value = true;
				cityTypeDay.value = false;
				cityTypeNight.value = false;
				break;
			case 1:
				cityTypeAuto.value = false;
				cityTypeDay.value = false;
				cityTypeNight.value = true;
				break;
			case 2:
				cityTypeAuto.value = false;
				cityTypeDay.value = true;
				cityTypeNight.value = false;
				break;
			default:break;
			}
			seFlag.gameObject.SetActive(!SE.muteSE);
			bgmFlag.gameObject.SetActive(!SE.muteBGM);
		}
		//切换背景类型
		public void onCityType() {
				
		}
		
		private void _checkCityType() {
            
			// Toggles are read in the order auto, night, day, and the first one set wins; the
			// saved mainCity value uses the same numbers as MainCityPart's state.
			if(cityTypeAuto.value) {
				MainCityPart.checkState();
                PlayerPrefs.SetInt("mainCity", 0);
			}
			else if(cityTypeNight.value) {
				MainCityPart.checkState(1);
                PlayerPrefs.SetInt("mainCity", 1);
			}
			else if(cityTypeDay.value) {
				MainCityPart.checkState(2);
                PlayerPrefs.SetInt("mainCity", 2);
			}
				
		}
		
		public override void onTargetClick(DisplayObject objTarget) {
			base.onTargetClick(objTarget);
			switch(objTarget.name) {
			case "bnSave":
				_checkCityType();
				hide();
				break;
			case "sndBGM":
				_switchBGM();
				break;
			case "sndSE":
				_switchSE();
				break;
			case "bnNotice":
				sendCommand<OpenWindowCommand>(new WindowVO("SystemNoticeWindow"));
				break;
			}
		}

		private void _switchSE() {
			SE.muteSE = !SE.muteSE;
			seFlag.gameObject.SetActive(!SE.muteSE);
			// The flag is stored as 1 when muted and 0 otherwise, the same form _switchBGM uses.
			PlayerPrefs.SetInt("muteSE", SE.muteSE ? 1 : 0);
		}

		private void _switchBGM() {
			SE.muteBGM = !SE.muteBGM;
			bgmFlag.gameObject.SetActive(!SE.muteBGM);
			PlayerPrefs.SetInt("muteBGM", SE.muteBGM ? 1 : 0);
		}
	}
}
