/*
 * Scrolls a tall texture vertically inside a fixed input rectangle, with flick momentum. Clicked
 * turns pointer y deltas into speed through a DelayCounter. Each post-build step adds speed to
 * VerticesOffsetY, lets it decay once the pointer is released, and clamps it to the texture's
 * range when IsOffsetLimitation is set. The collider is a rectangle built from the four InputField
 * edges.
 */
using UnityEngine;

public class GuideContentsPlane : SimpleTextureAPlane {
    private Mesh colliderMesh;
    /// <summary>
    /// Stores recent move deltas. Latest gives the live drag speed, and MaxAbsValue gives the speed
    /// taken at release.
    /// </summary>
    public Local.DelayCounter counter = new Local.DelayCounter(6, 3);


    public float InputFieldTop;
    public float InputFieldLeft;
    public float InputFieldBottom;
    public float InputFieldRight;

    public bool IsOffsetLimitation;
    private float OffsetMinLimitY;
    private float OffsetMaxLimitY;

    private bool isInitializedPosition;

    private float currentPoint;
    private float prevPoint;

    private float speed;
    private bool isTouching;

    public GuideContentsPlane() {
        // The default input field is a 480 by 640 rectangle centred on the origin.
        InputFieldTop = 320;
        InputFieldLeft = -240;
        InputFieldBottom = -320;
        InputFieldRight = 240;
    }
    public override void OnDestroy() {
        DestroySafety(colliderMesh);
        base.OnDestroy();
    }

    protected override Mesh CreateMeshForCollider() {
        // The collider mesh is created once and reused on later calls; OnDestroy destroys it.
        if (colliderMesh == null) colliderMesh = new Mesh();
        Mesh mesh = colliderMesh;
        Vector3[] vertices = new Vector3[] {
            new Vector3(InputFieldLeft, InputFieldBottom, 0),
            new Vector3(InputFieldRight, InputFieldBottom, 0),
            new Vector3(InputFieldLeft, InputFieldTop, 0),
            new Vector3(InputFieldRight, InputFieldTop, 0)
        };
        mesh.vertices = vertices;
        mesh.triangles = meshIndices;

        return mesh;
    }

    protected override void ModifyMeshOnPostBuild(Mesh mesh) {
        
        // For a texture 1000 high, min = -(500 - 320) = -180 and max = 500 - 320 = 180. The first
        // build then starts the offset at -180.
        OffsetMinLimitY = -(CurrentTexture.height / 2f - InputFieldTop);
        OffsetMaxLimitY = CurrentTexture.height / 2f + InputFieldBottom;

        if (!isInitializedPosition) {
            VerticesOffsetY = OffsetMinLimitY;
            isInitializedPosition = true;
        }

        if (!isTouching) {
            // The speed decays by 2.5% per build after release. A speed of 10 falls to about 4.9
            // after 28 builds.
            speed = speed * 0.975f;
        }

        VerticesOffsetY += speed;

        if (IsOffsetLimitation && VerticesOffsetY < OffsetMinLimitY) {
            VerticesOffsetY = OffsetMinLimitY;
            speed = 0;
        }

        if (IsOffsetLimitation && VerticesOffsetY > OffsetMaxLimitY) {
            VerticesOffsetY = OffsetMaxLimitY;
            speed = 0;
        }
        base.ModifyMeshOnPostBuild(mesh);
    }

    public void Clicked(int evt) {
        switch(evt) {
            case Local.SceneHelper.MOUSE_DOWN:
                currentPoint = Local.SceneHelper.MousePositionRay.origin.y;
                prevPoint = currentPoint;
                counter.Reset();
                speed = counter.Latest;
                isTouching = true;
                break;
            case Local.SceneHelper.MOUSE_MOVED:
                // A move without a preceding press on this plane is ignored.
                if (!isTouching) break;
                prevPoint = currentPoint;
                currentPoint = Local.SceneHelper.MousePositionRay.origin.y;
                counter.Save(currentPoint - prevPoint);
                speed = counter.Latest;
                break;
            case Local.SceneHelper.MOUSE_UP:
                // Using MaxAbsValue rather than the last delta keeps the flick's momentum even
                // when the final move was small.
                speed = counter.MaxAbsValue;
                isTouching = false;
                break;
        }
    }
}
