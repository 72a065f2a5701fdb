/*
 * Flies a pooled star along a downward arc to a target while spinning and pulsing it. It then
 * shows the target, plays the collect sound and returns itself to the pool.
 */
using System.Collections;
using UnityEngine;

public class StarCollect : MonoBehaviour {
    public void Fly(GameObject target) {
        StartCoroutine(FlyToTargetOneSide(target, true));
    }

    public IEnumerator FlyToTargetOneSide(GameObject target, bool rotate = true) {
        var start = this.gameObject.transform.position;
        var end = target.transform.position;
        end.z = 0;
        // The arc dips 0.5 units below the start. Start and end are repeated because moveSpline
        // uses the outer points only as control points.
        var mid = start + new Vector3(0, -0.5f, 0);
        var timeMove = 1f;
        var paths = new Vector3[] { start, start, mid, end, end };
        if (rotate)
            LeanTween.rotateAroundLocal(this.gameObject, Vector3.forward, 360 * 3, timeMove);

        var scales = new Vector3[] { new Vector3(1.5f, 1.5f, 1.5f), new Vector3(1, 1, 1) };
        transform.localScale = scales[1];
        LeanTween.scale(gameObject, scales[0], 0.3f).setOnComplete(() => {
            LeanTween.scale(gameObject, scales[1], 1f);
        });
        LeanTween.moveSpline(this.gameObject, paths, timeMove).setEase(LeanTweenType.easeInQuad);
        yield return Yielders.Get(timeMove);
        yield return Yielders.EndOfFrame;
        target.SetActive(true);
        SoundManager.Instance.PlaySoundFx(SoundName.StarCollect);
        SimplePool.Despawn(this.gameObject);
    }
}
