/*
 * Scene component that marks a control for guide steps. Awake registers its ids with GuideModel,
 * and OnDestroy removes them. Offsets shift the overlay, takeOverWho can redirect the forwarded
 * click, and onlyCity limits its steps to the city view.
 */
using UnityEngine;

using teltabex.mvc;

using game.modules.guide.model;

namespace game.modules.guide.view
{
	public class GuideTrigger : MonoBehaviour
	{
		public float offsetX;
		public float offsetY;
		/// <summary>
		/// 触发者Id，可能返回多个
		/// </summary>
		public int[] ids;
		public GameObject takeOverWho;
		/// <summary>
		/// Defaults to true, so steps fire only when MainView is the sole open window unless this
		/// is cleared.
		/// </summary>
		public bool onlyCity = true;
		
		public GuideTrigger()
		{			
		}

		void Awake()
		{
			MVCCharge.Instance.fetchModel<GuideModel>().registerGuideTrigger(this);
		}

		void OnDestroy()
		{
			MVCCharge.Instance.fetchModel<GuideModel>().removeGuideTrigger(this);
		}
	}
}
