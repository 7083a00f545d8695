/*
 * Tests for the plane components: each test sets a plane's public fields, runs a frame through
 * Engine.Frame, then reads the mesh the plane built and raycasts from the main camera to see where
 * its collider lies. Field changes show up only after the next frame, so every check comes after a
 * Frame call. The helpers read the first four vertices and UVs of the shared mesh, with index 0
 * the bottom-left corner and index 3 the top-right one, as the asserted coordinates show. The
 * fader test loads the Fader prefab from resources instead of building a plane from code.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Planes: meshes, UVs and colliders follow their fields; the UI parts and the image font.</summary>
public class PlaneTests : EngineTest {
	/// <summary>
	/// The GameObject is named after the component type, and the new component is returned so its
	/// fields can be set directly.
	/// </summary>
	static T NewPlane<T>() where T : Component {
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	static Vector3[] Vertices(Component plane) {
		return plane.GetComponent<MeshFilter>().sharedMesh.vertices;
	}

	static Vector2[] Uvs(Component plane) {
		return plane.GetComponent<MeshFilter>().sharedMesh.uv;
	}

	/// <summary>
	/// The world point is projected to the screen and cast back as a ray, so a hit needs both the
	/// main camera created by CreateMainCamera and a collider that matches the mesh. The check only
	/// asks that some hit belongs to this plane, so other colliders on the ray do not matter.
	/// </summary>
	static bool Hits(Component plane, Vector3 world) {
		Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(world));
		return Physics.RaycastAll(ray).Any(h => h.transform == plane.transform);
	}

	[Fact]
	public void TexturePlaneShowsItsSourceRectangleWhereItIsClicked() {
		CreateMainCamera();
		var plane = NewPlane<SimpleTextureAPlane>();
		plane.CurrentTexture = new Texture2D(256, 128);
		plane.IsSizeLocked = true;
		plane.SourceImageLeft = 64;
		plane.SourceImageTop = 32;
		plane.SourceImageWidth = 64;
		plane.SourceImageHeight = 32;
		// With size locked, the quad is the source size (64 by 32) centred on the offset: x runs
		// from 100 - 32 = 68 to 132 and y from -16 to 16.
		plane.VerticesOffsetX = 100;
		Engine.Frame();

		Assert.Equal(new Vector3(68, -16, 0), Vertices(plane)[0]);
		Assert.Equal(new Vector3(132, 16, 0), Vertices(plane)[3]);
		// UVs come from the source rectangle over the 256 by 128 texture, with v counted from the
		// bottom: u = 64/256 = 0.25 to 128/256 = 0.5, v = 1 - 64/128 = 0.5 to 1 - 32/128 = 0.75.
		Assert.Equal(new Vector2(0.25f, 0.5f), Uvs(plane)[0]);
		Assert.Equal(new Vector2(0.5f, 0.75f), Uvs(plane)[3]);
		// x = 120 lies inside 68..132 and x = 20 lies left of it, so the collider was moved along
		// with the vertices.
		Assert.True(Hits(plane, new Vector3(120, 0, 0)));
		Assert.False(Hits(plane, new Vector3(20, 0, 0)));

		// 変えたフィールドは次のフレームで反映される
		plane.VerticesOffsetX = 0;
		plane.SourceImageTop = 0;
		Engine.Frame();
		// Now the quad spans -32..32, and with top 0 the upper v becomes 1 - 0/128 = 1.
		Assert.True(Hits(plane, new Vector3(20, 0, 0)));
		Assert.Equal(new Vector2(0.5f, 1f), Uvs(plane)[3]);
	}

	[Fact]
	public void AppUIPlaneShowsItsPartAndCutsTheGaugeFromTheRight() {
		CreateMainCamera();
		var gauge = NewPlane<AppUIPlane>();
		gauge.Parts = AppUIPlane.AppUIName.KenkouGauge;
		Engine.Frame();
		// The gauge is a 120 by 8 quad centred on the origin, with its UVs taken from a 512-pixel
		// atlas.
		Assert.Equal(new Vector3(-60, -4, 0), Vertices(gauge)[0]);
		Assert.Equal(new Vector3(60, 4, 0), Vertices(gauge)[3]);
		Assert.Equal(new Vector2(0f, 1f - 280f / 512f), Uvs(gauge)[0]);

		// StatusWindowComponent の使い方: 残り 3/4
		gauge.CutRightMargin(0.25f);
		Engine.Frame();
		// Cutting a quarter off the right keeps three quarters: the right edge moves to -60 + 0.75
		// * 120 = 30, and its u shrinks in step to 90/512, while the left edge stays.
		Assert.Equal(30f, Vertices(gauge)[3].x);
		Assert.Equal(90f / 512f, Uvs(gauge)[3].x, 5);
		Assert.True(Hits(gauge, new Vector3(20, 0, 0)));
		Assert.False(Hits(gauge, new Vector3(40, 0, 0)));

		gauge.CutRightMargin(1);
		Engine.Frame();
		// A full cut collapses every vertex to the origin.
		Assert.All(Vertices(gauge), v => Assert.Equal(Vector3.zero, v));

		// 追加したパーツ
		gauge.CutRightMargin(0);
		// The cut is reset before the parts change so the new part is checked at full size;
		// UnHealth is a 56 by 24 quad.
		gauge.Parts = AppUIPlane.AppUIName.UnHealth;
		Engine.Frame();
		Assert.Equal(new Vector3(28, 12, 0), Vertices(gauge)[3]);
		Assert.Equal(new Vector2(120f / 512f, 1f - 264f / 512f), Uvs(gauge)[0]);
	}

	[Fact]
	public void FontPlaneLaysOutDigitsAndTheMaxLabel() {
		var font = NewPlane<AppUIFontPlane>();
		font.FontType = AppUIFontPlane.AppUIFontType.Normal;
		font.Text = AppHelper.ToStatusString(17);
		Engine.Frame();
		Vector3[] v = Vertices(font);
		// Two glyphs for "17", each its own quad of four vertices and six triangle indices, laid
		// left to right from x = 0 and 12 wide by 16 high, unlike the centred planes above.
		Assert.Equal(8, v.Length);
		Assert.Equal(new Vector3(0, -8, 0), v[0]);
		Assert.Equal(new Vector3(12, 8, 0), v[3]);
		Assert.Equal(new Vector3(24, 8, 0), v[7]);
		Assert.Equal(new Vector2((162f + 16) / 512f, 1f - 160f / 512f), Uvs(font)[0]);
		Assert.Equal(12, font.GetComponent<MeshFilter>().sharedMesh.triangles.Length);

		// 20 以上は MAX、左へずらす
		font.FontType = AppUIFontPlane.AppUIFontType.Small;
		// For 20 the status string becomes a single 40-wide label quad, which the offset of -12
		// moves to span -12..28.
		font.Text = AppHelper.ToStatusString(20);
		font.VerticesOffsetX = -12;
		Engine.Frame();
		v = Vertices(font);
		Assert.Equal(4, v.Length);
		Assert.Equal(new Vector3(-12, -8, 0), v[0]);
		Assert.Equal(new Vector3(28, 8, 0), v[3]);
		Assert.Equal(new Vector2(320f / 512f, 1f - 80f / 512f), Uvs(font)[0]);
	}

	[Fact]
	public void FaderFadesToOpaqueAndReportsTheEndOnce() {
		var fader = (Object.Instantiate(LocalResourceManager.Load("Prefabs/Fader")) as GameObject).GetComponent<SimpleAlphaPlane>();
		int finished = 0;
		fader.OnFadingFinished = () => finished++;
		fader.StartFadeOut();
		Engine.Frame();
		Assert.True(fader.IsFading);
		// The fader quad is 320 by 480, centred on the origin.
		Assert.Equal(new Vector3(160, 240, 0), Vertices(fader)[3]);
		Assert.True(Engine.RunUntil(() => !fader.IsFading, 60));
		// The extra frames after the fade ends check that the finish callback is not raised again.
		Engine.RunFrames(3);
		Assert.Equal(1, finished);
		Assert.Equal(Color.black, fader.renderer.sharedMaterial.color);

		var text = NewPlane<SimpleAlphaTextureAPlane>();
		text.CurrentTexture = new Texture2D(64, 64);
		// The text fades in from alpha 0 to AlphaValue, and the end alpha is read from the
		// material's _TintColor.
		text.BaseColorAlpha = 0;
		text.AlphaValue = 0.5f;
		text.StartFadeIn();
		Assert.True(Engine.RunUntil(() => !text.IsFading, 60));
		Engine.Frame();
		Assert.Equal(0.5f, text.renderer.sharedMaterial.GetColor("_TintColor").a);
	}
}
