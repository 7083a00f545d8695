/*
 * Draws a Texture2D, or a rectangle cut from it, on a four-vertex plane. buildCore turns the
 * source rectangle into UV bounds, fills meshUvs, sizes the vertices through
 * setVerticesAndTrianglesToMesh by the chosen ScaleMode, optionally trims margins, and only then
 * writes the UVs to the mesh. processCutMargin must come after sizing because it reads the sized
 * vertices and fresh UVs and rewrites both.
 */
using UnityEngine;

//---------------------------------------------------------------------
/**
	@brief 画像を平面表示する
*/
//---------------------------------------------------------------------
[ AddComponentMenu("Talroto/Local/SimpleTexturePlane") ]
public class SimpleTexturePlane : SimplePlaneBase
{
    // スケール指定方法
    // UV的サイズ、それとも絶対的サイズか
    public enum ScaleMode
    {
        // UVをそのままサイズに反映する
        Multipler,

        // 絶対表示
        Absolute,
    }

    public ScaleMode TextureScaleMode;

    // マージンをカットするか
    public bool IsCutMargin;
    public int CutMarginTop;
    public int CutMarginLeft;
    public int CutMarginRight;
    public int CutMarginBottom;

    // テクスチャ
    public Texture2D CurrentTexture;

    // 現在のテクスチャを識別するためのID
    private int		currentTextureInstanceID;
    private int		prevTextureInstanceID;

    // リソースからテクスチャをセットする場合
    private string		prevResTexName;		// これまでのパス名
    private string		nextResTexName;		// 次のパス名

    // 絶対数値を使う場合はこれを封印する
    public bool IsSizeLocked;
	// ソースの画像の中の切り出し位置
    public int SourceImageLeft = -1;
    /// <summary>
    /// Values are texture pixels counted from the top-left corner; any negative value makes
    /// buildCore reset the rectangle to the whole texture.
    /// </summary>
    public int SourceImageTop = -1;
    public int SourceImageWidth = -1;
	public int SourceImageHeight = -1;

    // メッシュのサイズ
    public int MeshWidth = -1;
    public int MeshHeight = -1;

    // ローカルなUV座標とサイズ
    protected float minU;
    protected float minV;
    protected float maxU;
    protected float maxV;

    // メッシュのUV値
    protected Vector2[] meshUvs = new Vector2[]
    {
		new Vector2( 0.0f, 0.0f ),
		new Vector2( 0.0f, 0.0f ),
		new Vector2( 0.0f, 0.0f ),
		new Vector2( 0.0f, 0.0f ),
    };

    // シェーダ指定
    protected override string defaultShader { get { return "Framework/Texture"; } }

    protected override void reset()
    {
        var renderer = GetComponent<MeshRenderer>();
        renderer.castShadows = false;
        renderer.receiveShadows = false;

        prevResTexName = string.Empty;
        nextResTexName = string.Empty;
    }

    // 頂点をメッシュに反映する
    protected override void setVerticesAndTrianglesToMesh()
    {
        switch( TextureScaleMode )
        {
        case ScaleMode.Multipler:
            {
                // 画像サイズをスケールに使う
                var scaleX = VerticesScaleX * CurrentTexture.width * (maxU - minU);
                var scaleY = VerticesScaleY * CurrentTexture.height * (maxV - minV);

                // Example: a 256-pixel-wide texture showing its left half (maxU - minU = 0.5) with
                // VerticesScaleX 1 gives scaleX 128, so MeshWidth becomes 128, with the cast
                // dropping any fraction.
                MeshWidth = (int)scaleX;
                MeshHeight = (int)scaleY;

                for( int i = 0; i < 4; i++ )
                {
                    localVertices[i].x = meshVertices[ i ].x * scaleX;
                    localVertices[i].y = meshVertices[ i ].y * scaleY;
                }
            }
            break;

        case ScaleMode.Absolute:
            {
                // スケールはサイズから算出する
                VerticesScaleX = CurrentTexture.width * (maxU - minU) / MeshWidth;
                VerticesScaleY = CurrentTexture.height * (maxV - minV) / MeshHeight;

                for( int i = 0; i < 4; i++ )
                {
                    localVertices[i].x = meshVertices[ i ].x * MeshWidth;
                    localVertices[i].y = meshVertices[ i ].y * MeshHeight;
                }
            }
            break;
        }

        currentMesh.vertices = localVertices;
        currentMesh.triangles = meshIndices;
    }

    // ビルド本体
    protected override void buildCore()
    {
        if( CurrentTexture == null ) return;
        if( currentMaterial == null ) return;

        // Shifting the ID before reading the new one lets the test below see whether a different
        // texture arrived since the last build; with IsSizeLocked set, a new texture keeps the old
        // rectangle unless one of its values is negative.
        prevTextureInstanceID = currentTextureInstanceID;
        currentTextureInstanceID = CurrentTexture.GetInstanceID();

        // テクスチャが変更された場合
        if( SourceImageLeft < 0 || SourceImageTop < 0 || SourceImageHeight < 0 || SourceImageWidth < 0 ||
            (IsSizeLocked == false && prevTextureInstanceID != currentTextureInstanceID) )
        {
            // 全体を表示
            SourceImageLeft = 0;
            SourceImageTop = 0;
            SourceImageWidth = CurrentTexture.width;
            SourceImageHeight = CurrentTexture.height;
        }

        currentMaterial.mainTexture = CurrentTexture;

		// テクスチャ座標を計算する
		minU = (float)SourceImageLeft / CurrentTexture.width;
		// Example: a 256x256 texture with left 0, top 64, width 128, height 64 gives minU 0, maxU
		// 0.5, minV 1 - 128/256 = 0.5 and maxV 1 - 64/256 = 0.75; V is flipped because the
		// rectangle counts rows from the top.
		minV = 1.0f - ((float)(SourceImageTop + SourceImageHeight) / CurrentTexture.height);
		maxU = (float)(SourceImageLeft + SourceImageWidth) / CurrentTexture.width;
		maxV = 1.0f - (float)(SourceImageTop) / CurrentTexture.height;

		// メッシュに反映させる
		meshUvs[0].x = minU;
		// Corners go bottom-left, bottom-right, top-left, top-right, the order processCutMargin
		// relies on when it reads indices 0, 1 and 2.
		meshUvs[0].y = minV;
		meshUvs[1].x = maxU;
		meshUvs[1].y = minV;
		meshUvs[2].x = minU;
		meshUvs[2].y = maxV;
		meshUvs[3].x = maxU;
		meshUvs[3].y = maxV;

        // スケールを適用
        setVerticesAndTrianglesToMesh();

        // 画像のマージン（余白）をカットするかどうか
        if( IsCutMargin )
        {
            processCutMargin();
        }

        // 座標反映
        currentMesh.uv = meshUvs;
    }

    /// 右端をカットする
    /// 比率 0.0f から 1.0f まで
    /// 0f でカットしない
    public void CutRightMargin( float ratio )
    {
        // Example: with MeshWidth 128, a ratio of 0.25 cuts 32 units; zero or below clears the
        // margin but leaves IsCutMargin unchanged, and nothing shows until buildCore runs again.
        if( ratio <= 0.0f ) { CutMarginRight = 0; return; }

        IsCutMargin = true;
        if( ratio >= 1.0f )
        {
            // 100%カット
            CutMarginRight = MeshWidth;
            return;
        }

        // とにかく最大幅に対して比率をかける
        // スケールで表示幅が変わったら崩れるかもしんない
        CutMarginRight = (int)(MeshWidth * ratio);
    }

    /// 画像周囲のマージンを表示しない
    protected void processCutMargin()
    {
        var localWidth = localVertices[1].x - localVertices[0].x;
        var localHeight = localVertices[2].y - localVertices[0].y;

        // 平面のサイズ以上のマージンを指定したときは何も表示しない
        if( localWidth <= CutMarginLeft + CutMarginRight || localHeight <= CutMarginTop + CutMarginBottom )
        {
            // When the margins meet or exceed the plane, every vertex collapses to the origin so
            // nothing is drawn, and the UVs are left as computed.
            for( int i = 0; i < localVertices.Length; i++ ){localVertices[i] = Vector3.zero;}
            currentMesh.vertices = localVertices;

            return;
        }

        // 頂点座標に対するUVの比率
        var rateU = (meshUvs[1].x - meshUvs[0].x) / (localVertices[1].x - localVertices[0].x);
        // UV per local unit on each axis; margins are in local vertex units. Example: a
        // 128-unit-wide plane spanning u 0 to 0.5 gives rateU 0.5/128, so a left margin of 32
        // moves leftU to 0.125 and the left edge 32 units inward, keeping the image undistorted.
        var rateV = (meshUvs[2].y - meshUvs[0].y) / (localVertices[2].y - localVertices[0].y);

        // カット後のUV
        var leftU = meshUvs[0].x + rateU * CutMarginLeft;
        var rightU = meshUvs[1].x - rateU * CutMarginRight;
        var bottomV = meshUvs[0].y + rateV * CutMarginBottom;
        var topV = meshUvs[2].y - rateV * CutMarginTop;

        // カット後の頂点座標
        var left = localVertices[0].x + CutMarginLeft;
        var right = localVertices[1].x - CutMarginRight;
        var bottom = localVertices[0].y + CutMarginBottom;
        var top = localVertices[2].y - CutMarginTop;

        localVertices[0].x = left;
        localVertices[0].y = bottom;
        localVertices[1].x = right;
        localVertices[1].y = bottom;
        localVertices[2].x = left;
        localVertices[2].y = top;
        localVertices[3].x = right;
        localVertices[3].y = top;

        currentMesh.vertices = localVertices;
        meshUvs[0].x = leftU;
        meshUvs[0].y = bottomV;
        meshUvs[1].x = rightU;
        meshUvs[1].y = bottomV;
        meshUvs[2].x = leftU;
        meshUvs[2].y = topV;
        meshUvs[3].x = rightU;
        meshUvs[3].y = topV;
    }

    /// リソースから直接テクスチャを指定する
    public void SetTexture2DFromResources( string path )
    {
        // The stored name is replaced before the comparison, so the same path passed twice in a
        // row loads once; an asset that is not a Texture2D leaves CurrentTexture null, which makes
        // buildCore skip.
        prevResTexName = nextResTexName;
        nextResTexName = path;

        // 同じ名前の場合は何もしない
        if( nextResTexName == prevResTexName ) return;

        CurrentTexture = LocalResourceManager.Load( path ) as Texture2D;
    }
}
