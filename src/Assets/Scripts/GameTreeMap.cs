/*
 * Drives a horizontally paged tree map with four paging dots; the map's x position decides the
 * current page. Dragging with the pointer moves it by the pointer's x delta, and on each build
 * updatePageAndScroll runs before the base build. That method recomputes the page and lights its
 * dot, then takes one of several paths. If auto focus is armed, it runs a fixed eight-step scroll
 * coroutine. Otherwise it snaps toward the nearest page when the map is released, or clamps it to
 * [rightLimit, 480] while it is held. Last, unless the event is unlocked, it keeps x at or above
 * -160. SetAutoFocusMode must be given a non-zero page to arm auto focus, and while auto focus is
 * armed, pointer input is ignored.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// モグモン図鑑の進化ツリーのMap
/// アイコン配置済み
/// </summary>
public class GameTreeMap : SimpleTextureAPlane {

    /// <summary>
    /// This is the lowest x allowed while dragging. SetLimitFlag sets it to -480 (page 3) when the
    /// event is unlocked and to -160 (page 2) otherwise. It stays 0 until that call is made.
    /// </summary>
    private float rightLimit;
    private SimpleTextureAPlane pd01;
    private SimpleTextureAPlane pd02;
    private SimpleTextureAPlane pd03;
    private SimpleTextureAPlane pd04;

    /// <summary>
    /// Entries are indexed by page number 0 to 3 and are filled in OnBeforeStart.
    /// </summary>
    private SimpleTextureAPlane[] dots = null;

    private UserData ud;

    /// <summary>
    /// These hold the pointer x from the previous and the latest mouse event. Their difference is
    /// the distance the map is translated.
    /// </summary>
    private float prevX;
    private float currentX;
    public bool IsAutoAdjustEnable;

    private bool isAutoFocus;
    private bool isAutoScrolling;
    private float autoScrollStepAmount;

    private int currentPage;

    private bool isTouching;
    public void CutBGImage() {
        // The cut margin grows as the map moves left. At x = 480 it is 0, and at x = -160 it is
        // 640.
        CutMarginLeft = (int)(480 - transform.position.x);
    }

    public void SetLimitFlag(UserData ud) {
        if (ud.IsEventFirstUnlocked()) {
            rightLimit = -160 * 3;
        } else {
            rightLimit = -160;
        }
    }

    protected override void OnBeforeStart() {
        base.OnBeforeStart();

        pd01 = Local.TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane>(transform.parent.transform, "PagingDot01");
        pd02 = Local.TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane>(transform.parent.transform, "PagingDot02");
        pd03 = Local.TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane>(transform.parent.transform, "PagingDot03");
        pd04 = Local.TransformHelper.FindChildComponentRecursively<SimpleTextureAPlane>(transform.parent.transform, "PagingDot04");
        dots = new SimpleTextureAPlane[] { pd01, pd02, pd03, pd04 };
        ud = AppHelper.GetUserData();

        isTouching = false;
        IsAutoAdjustEnable = false;

        currentPage = 0;
    }

    public int CurrentPage {
        get {
            return currentPage;
        }
    }

    /// <summary>
    /// When page is 0, the method returns after storing the page, so isAutoFocus keeps its earlier
    /// value. The step is computed in integers: page 2 gives 640 / 8 = 80 per step, and eight steps
    /// move the map 640, which is two pages left.
    /// </summary>
    public void SetAutoFocusMode(bool autoFocus, int page) {
        currentPage = page;
        if (page == 0) {
            return;
        }
        autoScrollStepAmount = page * 320 / 8;
        isAutoFocus = autoFocus;
        isAutoScrolling = false;
    }

    /// <summary>
    /// The coroutine waits half a second, then moves one step per frame for eight frames. Clearing
    /// both flags at the end lets the next update fall back to snapping and clamping.
    /// </summary>
    IEnumerator scrollProc() {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 8; ++i) {
            transform.Translate(-autoScrollStepAmount, 0, 0);
            yield return null;
        }
        isAutoScrolling = false;
        isAutoFocus = false;

        yield break;
    }

    private void updatePageAndScroll() {
        // Page centres sit at x = 480 - 320 * page, and the boundaries lie halfway between them.
        // For example, x = 160 gives 480 / 320 = 1.5, which becomes page 1, and x = -480 gives
        // 1120 / 320 = 3.5, which becomes page 3. A page outside 0 to 3 leaves every dot on the
        // 416 sprite.
        currentPage = (int)((160 + (480 - transform.position.x)) / 320);
        for (int i = 0; i < 4; ++i) {
            if (i == currentPage) {
                dots[i].SourceImageLeft = 432;
            }
            else {
                dots[i].SourceImageLeft = 416;
            }
        }

        if (isAutoFocus) {
            // The running flag stops a second coroutine from starting while one is still moving
            // the map. The early return also skips snapping, clamping and the -160 check until the
            // scroll is done.
            if (isAutoScrolling) {
                return;
            }
            isAutoScrolling = true;
            StartCoroutine(scrollProc());
            return;
        }

        //タッチ中でないならX座標を調整する
        if (IsAutoAdjustEnable && !isTouching) {
            // Adding 320 * 10 keeps the value positive for x down to -3360, so % gives a
            // non-negative remainder; the +160 makes each page centre a multiple of 320. Each call
            // closes about half the remaining gap, and the +1 keeps it moving when half is 0. For
            // example, x = 400 gives a remainder of 240, so it moves +41 to 441, then on to 461,
            // 471, 476, 479 and 480.
            int current = (int)transform.position.x + 320 * 10 + 160;
            int mod = current % 320;
            if (mod != 0) {
                if (mod < 160) {
                    transform.Translate(-(mod / 2 + 1), 0, 0);
                }
                else {
                    transform.Translate((320 - mod) / 2 + 1, 0, 0);
                }
            }
        }

        //タッチ中は限界位置に留まるように調整する
        if (IsAutoAdjustEnable && isTouching) {
            Vector3 pos = transform.position;
            // While the pointer is held, the map cannot be dragged past rightLimit on the left or
            // past 480 (page 0) on the right.
            if (transform.position.x < rightLimit) {
                pos.x = rightLimit;
                transform.position = pos;
            }
            else if (transform.position.x > 480) {
                pos.x = 480;
                transform.position = pos;
            }
        }

        //条件を満たさない場合、0の条件を上書いておく
        if (!ud.IsEventFirstUnlocked()) {
            // This runs after snapping, so a snap cannot carry the map beyond page 2 before the
            // event is unlocked.
            if (transform.position.x < -160) {
                transform.Translate(-160 - transform.position.x, 0, 0);
            }
        }
    }

    protected override void buildCore() {
        // The page, the dots and the position are updated before the base build runs.
        updatePageAndScroll();
        base.buildCore();
    }

    private void mouseProc(int evt) {
        // While auto focus is armed, every pointer event is dropped.
        if (isAutoFocus) {
            return;
        }

        // Any pointer event turns on snapping and clamping, which stay off from OnBeforeStart
        // until the first event.
        IsAutoAdjustEnable = true;
        switch (evt) {
            case Local.SceneHelper.MOUSE_DOWN:
                // A press only records the starting x, without moving the map.
                currentX = Local.SceneHelper.MousePositionRay.origin.x;
                prevX = currentX;
                isTouching = true;
                break;
            case Local.SceneHelper.MOUSE_MOVED:
                prevX = currentX;
                currentX = Local.SceneHelper.MousePositionRay.origin.x;
                transform.Translate(currentX - prevX, 0, 0);
                break;
            case Local.SceneHelper.MOUSE_UP:
                // The release applies the last delta and then clears isTouching, so the next
                // update snaps to a page instead of clamping.
                prevX = currentX;
                currentX = Local.SceneHelper.MousePositionRay.origin.x;
                transform.Translate(currentX - prevX, 0, 0);
                isTouching = false;
                break;
        }
    }
}
