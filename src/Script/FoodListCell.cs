/*
 * One row of the food list: a thumbnail cut from a shared sprite sheet, a name shortened to fit,
 * and an arrow. ClearContents blanks all three, and ShowContents restores them unless the cell is
 * marked empty.
 */
using UnityEngine;

public class FoodListCell : MonoBehaviour
{
		private SimpleTextureAPlane foodIcon;
		private string foodName;
		private Texture2D iconTex;
		public bool EmptyFlag=false;
		public bool ActiveFlag=false;

		public static FoodListCell GetListCell(Transform t)
		{
			return t.GetComponent<FoodListCell>();
		}

		// Use this for initialization
		private void Awake ()
		{
				iconTex = LocalResourceManager.Load ("Drawable/FoodThumbnails/food_thumbnails") as Texture2D;

				foodIcon = Local.TransformHelper.FindChildComponent<SimpleTextureAPlane> (transform, "TabemonoIcon");
				foodIcon.CurrentTexture = iconTex;
				// Each thumbnail is a 64 by 40 region of the sheet, and SetFoodIconIndex picks
				// which one.
				foodIcon.SourceImageHeight = 40;
				foodIcon.SourceImageWidth = 64;
				
		}
		
		// Use this for initialization
		private void Start ()
		{

				
		}

		public void ClearContents ()
		{
				Local.TransformHelper.FindChildComponent<TextMesh> (transform, "TabemonoFoodName").text = string.Empty;
				foodIcon.CurrentTexture = null;
				Local.TransformHelper.FindChildComponent<TextMesh> (transform, "TabemonoArrow").text = string.Empty;

		}

		public void ShowContents ()
		{
				if (EmptyFlag == true) {
						return;
				}
				foodIcon.CurrentTexture = iconTex;
				FoodName = foodName;
				Local.TransformHelper.FindChildComponent<TextMesh> (transform, "TabemonoArrow").text = ">";
		}

		public string FoodName {
				set {
						this.foodName = value;
						TextMesh foodNameMesh = Local.TransformHelper.FindChildComponent<TextMesh> (transform, "TabemonoFoodName");
						foodNameMesh.text = value;

						string txt = value;
						// Drops one character per pass and appends an ellipsis until the rendered
						// width is at most 220 units; foodName still keeps the full string.
						while (foodNameMesh.renderer.bounds.size.x > 220) {
								txt = txt.Substring (0, txt.Length - 1);
								foodNameMesh.text = txt + "...";
						}

				}
		}

		/// <summary>
		/// The index is 1-based over an 8-column grid. For i = 10, Top = (9 / 8) * 40 = 40 and Left
		/// = (9 % 8) * 64 = 64, which is the second row, second column.
		/// </summary>
		public void SetFoodIconIndex (int i)
		{
				this.foodIcon.SourceImageTop = ((i - 1) / 8) * 40;
				this.foodIcon.SourceImageLeft = ((i - 1) % 8) * 64;
		}
}
