/*
 * In Awake it reuses or adds a MeshFilter, a MeshRenderer and a MeshCollider, and gives them a new
 * Mesh and a Material of the subclass's shader. Start and every Update rebuild. A build runs the
 * subclass's buildCore, shifts the vertices by the offsets when buildCore rewrote them, and hands
 * the mesh to the collider. The mesh and material belong to this component and are destroyed in
 * OnDestroy.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// 平面表示の基底
/// MeshFilter / MeshRenderer にメッシュとマテリアルを持たせ、毎フレーム作り直す。
/// MeshCollider のメッシュも平面に合わせるので、クリックは見えている位置に当たる。
/// </summary>
public abstract class SimplePlaneBase : MonoBehaviour {
	// 頂点のスケールとオフセット
	public float VerticesScaleX = 1.0f;
	public float VerticesScaleY = 1.0f;
	public float VerticesOffsetX;
	public float VerticesOffsetY;

	protected Mesh currentMesh;
	protected Material currentMaterial;
	private MeshCollider meshCollider;

	// 中心を原点とした大きさ1の板 (左下, 右下, 左上, 右上)
	protected Vector3[] meshVertices = new Vector3[] {
		new Vector3(-0.5f, -0.5f, 0.0f),
		new Vector3( 0.5f, -0.5f, 0.0f),
		new Vector3(-0.5f,  0.5f, 0.0f),
		new Vector3( 0.5f,  0.5f, 0.0f),
	};

	// スケールを適用した頂点
	protected Vector3[] localVertices = new Vector3[4];

	protected int[] meshIndices = new int[] { 0, 2, 1, 2, 3, 1 };

	// シェーダ指定
	protected abstract string defaultShader { get; }

	void Awake() {
		// Runs before the components, mesh and material exist, so overrides must not use
		// currentMesh or currentMaterial.
		OnBeforeAwake();

		var filter = GetComponent<MeshFilter>();
		if (filter == null) filter = gameObject.AddComponent<MeshFilter>();
		var meshRenderer = GetComponent<MeshRenderer>();
		if (meshRenderer == null) meshRenderer = gameObject.AddComponent<MeshRenderer>();
		meshCollider = GetComponent<MeshCollider>();
		if (meshCollider == null) meshCollider = gameObject.AddComponent<MeshCollider>();

		currentMesh = new Mesh();
		currentMesh.name = name;
		filter.sharedMesh = currentMesh;

		currentMaterial = new Material(Shader.Find(defaultShader));
		meshRenderer.sharedMaterial = currentMaterial;

		reset();
	}

	void Start() {
		OnBeforeStart();
		build();
	}

	void Update() {
		build();
	}

	/// <summary>
	/// Overrides must call base to free the mesh and material made in Awake.
	/// </summary>
	public virtual void OnDestroy() {
		DestroySafety(currentMesh);
		DestroySafety(currentMaterial);
	}

	// 作り直す
	protected void build() {
		var prevVertices = currentMesh.vertices;
		buildCore();

		// 作り直されなかったとき（テクスチャが無いなど）はオフセットを重ねない。
		// 値で比べる（Unity の Mesh.vertices は毎回コピーを返す）。オフセットが 0 なら重ねても変わらないので毎回かける
		var vertices = currentMesh.vertices;
		// E.g. offset X 2: a frame whose buildCore left the vertices alone skips the shift, so the
		// quad stays at +2 rather than moving on to +4, +6.
		if (!vertices.SequenceEqual(prevVertices) || (vertices.Length > 0 && VerticesOffsetX == 0 && VerticesOffsetY == 0)) {
			ModifyMeshOnPostBuild(currentMesh);
		}

		meshCollider.sharedMesh = CreateMeshForCollider();
	}

	protected virtual void OnBeforeAwake() {
	}

	protected virtual void OnBeforeStart() {
	}

	protected virtual void reset() {
	}

	// メッシュを作る本体
	protected abstract void buildCore();

	// 頂点をメッシュに反映する
	protected virtual void setVerticesAndTrianglesToMesh() {
		for (int i = 0; i < 4; i++) {
			localVertices[i].x = meshVertices[i].x * VerticesScaleX;
			localVertices[i].y = meshVertices[i].y * VerticesScaleY;
		}

		// Only x and y are set; z stays 0 from the new array. E.g. scales 200 and 100 give corners
		// at ±100, ±50.
		currentMesh.vertices = localVertices;
		currentMesh.triangles = meshIndices;
	}

	// クリック判定用のメッシュ
	protected virtual Mesh CreateMeshForCollider() {
		return currentMesh;
	}

	// ビルド後にオフセットを適用する
	protected virtual void ModifyMeshOnPostBuild(Mesh mesh) {
		var vertices = mesh.vertices;
		var moved = new Vector3[vertices.Length];
		for (int i = 0; i < vertices.Length; i++) {
			moved[i] = new Vector3(vertices[i].x + VerticesOffsetX, vertices[i].y + VerticesOffsetY, vertices[i].z);
		}
		mesh.vertices = moved;
	}

	// フェードにかける秒数
	protected const float FadeSeconds = 0.5f;

	// value を target へ一フレームぶん動かす。着いたら true
	protected static bool StepFade(ref float value, float target) {
		// The step is a share of the whole 0 to 1 range: at 60 fps it is about 0.033, so 0 to 1
		// takes 30 frames and 0.5 to 1 takes 15; on arrival value snaps exactly to target.
		var step = Time.deltaTime / FadeSeconds;
		if (Mathf.Abs(target - value) <= step) {
			value = target;
			return true;
		}
		value += (target > value) ? step : -step;
		return false;
	}

	protected static void DestroySafety(Object o) {
		if (o != null) {
			Destroy(o);
		}
	}
}
