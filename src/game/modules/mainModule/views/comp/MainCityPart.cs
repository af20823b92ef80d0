/*
 * Keeps a static list of city sprites and swaps them all between two atlases. A part registers in
 * Awake only if it has a UISprite, takes the current atlas if one is loaded, and leaves the list
 * in OnDestroy. stateType 0 means auto: checkState() picks state 2 from 6:00 until before 18:00
 * and state 1 otherwise, then stores 0 again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace game.modules.mainModule.views.comp{
	public class MainCityPart : MonoBehaviour {
		private static List<MainCityPart> m_listParts = new List<MainCityPart>();
		
		private UISprite m_ui;
		
		private static UIAtlas m_currentAtlas;
		
	    private static string m_currentAtlasUrl = "Atlas/uis/city";
		private static int m_stateType = 0;
		
		void Awake() {
			m_ui = GetComponent<UISprite>();
			if(m_ui != null)
				addPart(this);
		}
		
		public void setAtlas(UIAtlas atlas) {
			if(m_ui != null) {
				m_ui.atlas = atlas;
			}
		}
		
		void OnDestroy() {
			m_ui = null;
			removePart(this);
		}
		
		public static void addPart(MainCityPart p) {
			m_listParts.Add(p);
			if(m_currentAtlas != null)
				p.setAtlas(m_currentAtlas);
		}
		
		public static void removePart(MainCityPart p) {
			if(m_listParts.Contains(p)) {
				m_listParts.Remove(p);
			}
		}
		
		public static int stateType {
			get {return m_stateType;}
		}
		
		public static void setInitState(int n) {
			m_stateType = n;
		}
		
		public static void checkState() {
			DateTime d = DateTime.Now;
			if(d.Hour >= 6 && d.Hour < 18)
				checkState(2);
			else
				checkState(1);
			m_stateType = 0;
		}
		public static void checkState(int nState) {
			string url;
			if(nState == 1) 
				url = "Atlas/uis/city";
			else if(nState == 2)
				url = "Atlas/uis/city2";
			else 
				return;
			m_stateType = nState;
			// The initial url is the state 1 atlas, so a first switch to state 1 only records the
			// state; whenever the url is unchanged nothing is reloaded.
			if(url == m_currentAtlasUrl)
				return;
			
			m_currentAtlasUrl = url;
			
			UIAtlas atlas = Resources.Load<UIAtlas>(url);

			foreach(MainCityPart p in m_listParts) {
				p.setAtlas(atlas);
			}
			
			m_currentAtlas = atlas;
			
			// Once every part points at the new atlas, this unloads assets left unreferenced, such
			// as the replaced atlas if nothing else holds it.
			Resources.UnloadUnusedAssets();
		}

		public static void refreshIfAutoState() {
			if(m_stateType == 0)
				checkState();
		}
	}
}
