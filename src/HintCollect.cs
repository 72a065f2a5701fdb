/*
 * Flies a pooled hint icon along an arc to a target while spinning and pulsing it. It then plays a
 * sound, optionally credits a hint through GameManager.EatHint, spawns a pooled EffectCollect at
 * the target and returns itself to the pool.
 */
using System.Collections;
using UnityEngine;

public class HintCollect : MonoBehaviour {
    public void Fly(GameObject target, bool addHint = true) {
        StartCoroutine(FlyToTargetOneSide(target, true, addHint));
    }

    public IEnumerator FlyToTargetOneSide(GameObject target, bool rotate = true, bool addHint = true) {
        var start = this.gameObject.transform.position;
        var end = target.transform.position;
        end.z = 0;
        var mid = start + new Vector3(0, 0.5f, 0);
        var timeMove = 1f;
        // LeanTween's moveSpline uses the first and last points only as control points, so start
        // and end are repeated to make the curve pass through both; mid lifts the arc 0.5 units
        // above the start.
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

        SoundManager.Instance.PlaySoundFx(SoundName.StarCollect);

        if (addHint)
            GameManager.Instance.EatHint();

        SimplePool.Spawn("EffectCollect", target.transform.position, Quaternion.identity);
        SimplePool.Despawn(this.gameObject);
    }
}
