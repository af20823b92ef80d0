/*
 * Assigns UI depths to a container and its subtree as a unit. adjustDepth postpones the container
 * into the caller's standalone buckets when it has a positive standaloneDepth and the caller
 * collects buckets. Otherwise it numbers the container at once through _adjustDepth.
 */
using System;
using System.Collections.Generic;
using teltabex.display;
using UnityEngine;

namespace teltabex.mvc
{
	/// <summary>
	/// 独立容器，如WView，单独管理自身及子对象的深度
	/// </summary>
	public class WIndependentContainer : WComponent
    {
        public WIndependentContainer()
        {
		}

		public override int adjustDepth(int dp, int idx, Dictionary<int, List<DisplayObject>> standalones = null) {
			_index = idx;

			if (standalones != null && standaloneDepth > 0) {
				List<DisplayObject> listSAs = null;
				standalones.TryGetValue(standaloneDepth, out listSAs);
				if (listSAs == null) {
					listSAs = new List<DisplayObject>();
					standalones.Add(standaloneDepth, listSAs);
				}
				listSAs.Add(this);
				// For a deferred container, the depth counter is returned unchanged. The parent
				// numbers this container later, after its ordinary children.
				return dp;
			}
			dp = _adjustDepth(dp);
			return dp;
		}

		private static Comparison<KeyValuePair<Int32, List<DisplayObject>>> hq;
		private Int32 _adjustDepth(Int32 dp)
		{
			// The container takes its own depth first, and its children start one above it. Then
			// the standalone containers collected among the children are numbered in ascending
			// standaloneDepth order, each continuing the counter. For example, buckets 3 and 1 run
			// as 1 then 3, so a higher standaloneDepth gets higher depth values.
			_setDepth(dp);

			dp += 1;
			
			Dictionary<Int32, List<DisplayObject>> standalones = new Dictionary<Int32, List<DisplayObject>>();
			dp = _setChildrenDepth(dp, standalones);

			List<KeyValuePair<Int32, List<DisplayObject>>> sortedStandalones = new List<KeyValuePair<int, List<DisplayObject>>>(standalones);
			sortedStandalones.Sort(new Comparison<KeyValuePair<int, List<DisplayObject>>>(
				(first, next) =>
			{
				if (first.Key > next.Key) return 1;
				else if (first.Key == next.Key) return 0;
				else return -1;
			}));
			Int32 len = sortedStandalones.Count;
			for (Int32 i = 0; i < len; i++)
			{
				KeyValuePair<Int32, List<DisplayObject>> kvp = sortedStandalones[i];
				List<DisplayObject> list = kvp.Value;
				foreach (DisplayObject standalone in list)
				{
					dp = standalone.adjustDepthWithStandalone(dp);
				}
			}
			return dp;
		}
		public override Int32 adjustDepthWithStandalone(Int32 dp) {
			dp = base.adjustDepthWithStandalone(dp);
			dp = _adjustDepth(dp);
			return dp;
		}
	}
}
