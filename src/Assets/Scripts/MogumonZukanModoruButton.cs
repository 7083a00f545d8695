/*
 * Adds a MogumonDetailClicked handler that passes every event type on to the inherited one-shot
 * click.
 */
using UnityEngine;

/// <summary>
/// モグモン図鑑のモドルボタンに付与
/// </summary>
public class MogumonZukanModoruButton : GameTreeModoruButton {

    private void MogumonDetailClicked(int evt) {
        MogumonZukanClicked(evt);
    }
}
