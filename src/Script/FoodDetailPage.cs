/*
 * Shows one food's detail page. Each public setter looks up a named child component on every call
 * and writes its value into it, shown as text or as a star count. Start applies a
 * language-specific texture to the background and back button, which are searched for under the
 * parent transform rather than this one. Each frame it processes clicks and the back key, and both
 * paths end in OnModoruButton after a click sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FoodDetailPage : MonoBehaviour
{
		/// <summary>
		/// Defaults to a no-op, so the page can be dismissed with the back key even when nothing
		/// has subscribed.
		/// </summary>
		public Action OnModoruButton = () => {};

		private void procModoru ()
		{
				AppAudioMasterComponent.ButtonClick ();
				
				OnModoruButton ();
		}

		// Use this for initialization
		private void Start ()
		{
			Texture2D tabemonoDicDetailTexture;

			if (Application.systemLanguage == SystemLanguage.Japanese) {
					tabemonoDicDetailTexture = (LocalResourceManager.Load ("Drawable/Dictionary/dic_food01") as Texture2D);
			} else {
					tabemonoDicDetailTexture = (LocalResourceManager.Load ("Drawable/Dictionary/dic_food01_us") as Texture2D);
			}
			// Both lookups search recursively from transform.parent, so the objects they find can
			// sit anywhere beneath the parent, not only under this page.
			Local.TransformHelper.FindChildComponentRecursively<SimpleTexturePlane> (transform.parent, "MainBG").CurrentTexture = tabemonoDicDetailTexture;
			Local.TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane> (transform.parent, "TabemonoZukanDetailModoruButton").CurrentTexture = tabemonoDicDetailTexture;
		}

		// Update is called once per frame
		private void Update ()
		{
				// Runs every frame with no state check, so the page handles input for as long as
				// it is enabled.
				Local.SceneHelper.MouseProcess (this, "FoodDetailClicked");

				// check the back key (ESC) status
				if (LocalSceneBase.CheckBackKeyDownOnce ()) {
						procModoru ();
				}
		}

		public string FoodName {
				set {
						Local.TransformHelper.FindChildComponent<TextMesh> (transform, "FoodName").text = value;
				}
		}

		public string Description {
				set {
						Local.TransformHelper.FindChildComponent<TextMesh> (transform, "FoodDescription").text = value;
				}
		}

		public void SetFoodImagePath (string path)
		{
				Local.TransformHelper.FindChildComponent<SimpleTextureAPlane> (transform, "FoodGraphic").SetTexture2DFromResources (path);
		}

		/// <summary>
		/// Satisfaction and rarity are drawn as star counts; the parameters below are printed as
		/// plain numbers via ToString.
		/// </summary>
		public int FoodManzoku {
				set {
						Local.TransformHelper.FindChildComponent<AppUIStarPlane> (transform, "ParamStarsManzoku").StarAmount = value;
				}
		}

		public int FoodRare {
				set {
						Local.TransformHelper.FindChildComponent<AppUIStarPlane> (transform, "ParamStarsRare").StarAmount = value;
				}
		}

		public int Home {
				set {
						Local.TransformHelper.FindChildComponent<AppUIFontPlane> (transform, "ParamLabelHome").Text = value.ToString ();
				}
		}

		public int Stamina {
				set {
						Local.TransformHelper.FindChildComponent<AppUIFontPlane> (transform, "ParamLabelStamina").Text = value.ToString ();
				}
		}

		public int Spicy {
				set {
						Local.TransformHelper.FindChildComponent<AppUIFontPlane> (transform, "ParamLabelSpicy").Text = value.ToString ();
				}
		}

		public int Slim {
				set {
						Local.TransformHelper.FindChildComponent<AppUIFontPlane> (transform, "ParamLabelSlim").Text = value.ToString ();
				}
		}

		public int Sweet {
				set {
						Local.TransformHelper.FindChildComponent<AppUIFontPlane> (transform, "ParamLabelSweet").Text = value.ToString ();
				}
		}

		public int Rich {
				set {
						Local.TransformHelper.FindChildComponent<AppUIFontPlane> (transform, "ParamLabelRich").Text = value.ToString ();
				}
		}

		private void eventHandlerModoru (params object[] arg)
		{
				procModoru ();
		}
}
