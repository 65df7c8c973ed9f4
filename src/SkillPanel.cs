/*
 * Fades a panel's CanvasGroup between alphaMin and alphaMax and toggles raycast blocking;
 * SetActiveState sets the target, and Update eases alpha toward it unless the change was
 * immediate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SkillPanel : MonoBehaviour {
    [Range(0f, 1f)]
    public float alphaMin;
    [Range(0f, 1f)]
    public float alphaMax = 1f;

    private float alphaCur;
    private float alphaTarget;

    private CanvasGroup canvasGroup;

    void Awake() {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Start() {
        alphaCur = canvasGroup.alpha;
        alphaTarget = alphaCur;
    }

    void Update() {
        if (alphaTarget != alphaCur) {
            // Each frame closes 20% of the remaining gap, e.g. 0 toward 1 gives 0.2, then 0.36.
            alphaCur = Mathf.Lerp(alphaCur, alphaTarget, 0.2f);
            canvasGroup.alpha = alphaCur;
        }
    }

    public void SetActiveState(bool active, bool immediately) {
        if (canvasGroup != null) {
            bool preState = canvasGroup.blocksRaycasts;
            // blocksRaycasts doubles as the active flag, so a call matching the current state
            // returns early.
            if (preState == active) {
                return;
            }
            canvasGroup.blocksRaycasts = active;
            alphaTarget = active ? alphaMax : alphaMin;
            if (immediately) {
                alphaCur = alphaTarget;
                canvasGroup.alpha = alphaCur;
            }
        }
    }
}
